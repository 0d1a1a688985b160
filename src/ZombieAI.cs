using UnityEngine;

/// <summary>
/// Walks toward the player while alive. A placed blockade (colliders on) or the player within reach
/// stops it, and it hits that object every attackRate seconds.
/// </summary>
public class ZombieAI : MonoBehaviour {

	public float health = 100f;
	public float reach = 1.2f;
	public float attackDamage = 10f;
	public float attackRate = 1f;
	[HideInInspector]
	public bool alive = true;

	NavMeshAgent agent;
	Character player;
	float nextAttack;

	void Start () {
		agent = GetComponent<NavMeshAgent> ();
		player = FindObjectOfType<Character> ();
	}

	void ApplyDamage(float damage){
		health -= damage;
		if (health <= 0 && alive) {
			alive = false;
			agent.SetDestination (transform.position);
		}
	}

	void Update () {
		if (!alive || !player) {
			return;
		}

		GameObject victim = null;
		if (Vector3.Distance (transform.position, player.transform.position) <= reach) {
			victim = player.gameObject;
		}
		foreach (Collider c in Physics.OverlapSphere (transform.position, reach)) {
			if (!c.isTrigger && c.transform.root.GetComponent<BuildObjectPrefab> ()) {
				victim = c.transform.root.gameObject;
			}
		}

		if (victim) {
			agent.SetDestination (transform.position);
			if (Time.time >= nextAttack) {
				nextAttack = Time.time + attackRate;
				victim.SendMessage ("ApplyDamage", attackDamage, SendMessageOptions.DontRequireReceiver);
			}
		} else {
			agent.SetDestination (player.transform.position);
		}
	}
}
