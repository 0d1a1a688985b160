/*
 * Keeps a built object's health, which starts at its durability and is lowered by ApplyDamage;
 * once health reaches zero or less, Update removes the object and spawns its broken version at a
 * set transform.
 */
using UnityEngine;

public class BuildObjectPrefab : MonoBehaviour {

	public int price = 0;
	public float durability = 100f;
	public float health = 0f;
	public GameObject brokenObject;
	public Transform brokenObjectPosition;
	
	private Collider[] colliders;
	
	void Awake() {
		health = durability;
		// Collected once here, so SetColliders toggles only the colliders that existed at Awake.
		colliders = GetComponentsInChildren<Collider>();
	}
	
	public void SetColliders(bool state) {
		foreach(Collider c in colliders) {
			c.enabled = state;
		}
	}
	
	public void SetHalo(bool state) {
		Behaviour halo = (Behaviour)GetComponent("Halo"); // dynamically retrieve component
       	halo.enabled = state;
	}
	
	public void ApplyDamage(float damage) {
		health -= damage;
	}
	
	public void AddExplosiveForce(Vector3 pos) {
		Rigidbody[] bodies = transform.GetComponentsInChildren<Rigidbody>();
		for(int i=0; i < bodies.Length; i++) {
        	bodies[i].AddExplosionForce(1f, pos, 4.0f, 0f, ForceMode.Impulse);
    	}
	}
	
	void Update() {
		// If either broken-object field is unset, an object at zero health stays in the scene.
		if(health <= 0 && brokenObjectPosition && brokenObject) {
			Destroy(gameObject);
			Instantiate(brokenObject, brokenObjectPosition.position, brokenObjectPosition.rotation);
		}
	}
}
