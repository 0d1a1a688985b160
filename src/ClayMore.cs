using UnityEngine;

public class ClayMore : MonoBehaviour {
	public float radius = 1f;
	public float damage = 100f;
	public float fallOff = 1f;
	
	public GameObject particles;
	public Collider explosiveRange;
	public Transform explosionCenter;
	
	public AudioSource audio;
	bool exploded;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider coll){
		// Destroy takes effect at the end of the frame, so a second zombie entering in the same
		// step must not set the mine off again.
		if(coll.transform.tag == "Zombie" && !exploded){
			exploded = true;
			Collider[] Zombies = Physics.OverlapSphere(explosionCenter.position, radius);
			for(int i=0; i < Zombies.Length; i++) {
				// Only living zombies are hit; the root must carry a ZombieAI or this throws.
				if(Zombies[i].transform.tag == "Zombie" && Zombies[i].transform.root.GetComponent<ZombieAI>().alive) {
					// Damage drops by distance divided by fallOff, e.g. 100 - 2/1 = 98 at two
					// units; fallOff must not be zero.
					float dmg = damage - Mathf.Abs(Vector3.Distance(Zombies[i].transform.position, transform.position))/fallOff;
					if(dmg < 0) {
						dmg = 0;
					}
					Zombies[i].SendMessageUpwards("ApplyDamage", dmg, SendMessageOptions.DontRequireReceiver);
					Zombies[i].SendMessageUpwards("AddExplosiveForce", explosionCenter.transform.position, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			Instantiate(particles, transform.position, Quaternion.identity);
			// Plays just before the mine is destroyed, so an audio source on the mine itself is
			// cut off at once.
			audio.Play();
			// Zombies near explode, this + zombie = boom!
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
