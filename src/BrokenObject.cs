/*
 * Makes every child rigidbody physical on start so the pieces fall, then destroys the whole object
 * after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BrokenObject : MonoBehaviour {

	Rigidbody[] rigidBodys;

	// Use this for initialization
	void Start () {
		rigidBodys = GetComponentsInChildren<Rigidbody> ();
		EnableEffects ();
	}

	public void	EnableEffects(){
		for (int i=0; i<rigidBodys.Length; i++) {

			rigidBodys[i].isKinematic=false;
		}

		StartCoroutine ("WaitAndDelete");
	}


	IEnumerator WaitAndDelete(){
		// Integer Random.Range excludes its maximum, so the delay is 10 to 14 whole seconds.
		yield return new WaitForSeconds(10+Random.Range(0,5));
		Destroy (gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
