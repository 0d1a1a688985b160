/*
 * Plays the particle system on start and stops it 0.75 seconds later.
 */
using UnityEngine;
using System.Collections;

public class BloodEffect : MonoBehaviour {

	public ParticleSystem particles;

	void Start () {
		particles.Play ();
		StartCoroutine ("RunEffect");


	}

	IEnumerator RunEffect(){
		yield return new WaitForSeconds(0.75f);
		particles.Stop ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
