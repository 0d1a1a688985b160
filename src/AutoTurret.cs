/*
 * Aims a turret at tagged objects that enter its trigger, and fires its weapon while the muzzle
 * ray hits one of them. Trigger enter and exit callbacks keep a list of the root objects whose tag
 * matches targetTagNane. A coroutine started in Start re-aims toward the nearest living one every
 * 0.1 seconds. Update toggles firing each frame, and both aiming and firing pause while the build
 * menu is placing an object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AutoTurret : MonoBehaviour {

	public string targetTagNane;

    private GameObject immediateTarget;
	
	public Transform muzzlePoint;
	public Weapon thisWeapon;
	public Transform targetDirection;
	public float rotationSpeed;
    BuildMenuManager buildManager;
    

	/// <summary>
	/// Roots of colliders now inside the trigger; the Contains check keeps each root listed once
	/// even if it has several colliders.
	/// </summary>
	List<GameObject> targets= new List<GameObject> ();
	
	
	void OnTriggerEnter(Collider coll){
		
	if (coll.transform.root && coll.transform.root.tag == targetTagNane&&!targets.Contains(coll.transform.root.gameObject)) {
			targets.Add(coll.transform.root.gameObject);

            // The newest arrival becomes the target at once; the coroutine may swap it for a
            // nearer one on its next pass.
            immediateTarget = coll.transform.root.gameObject;

			}
		
	}
	
	void OnTriggerExit(Collider coll){
		if (coll.transform.root && coll.transform.root.tag == targetTagNane&&targets.Contains(coll.transform.root.gameObject)) {
			targets.Remove(coll.transform.root.gameObject);
			// Clearing the target here stops the turret rotating toward an object that has left
			// range.
			if (immediateTarget == coll.transform.root.gameObject) immediateTarget = null;
		}

	}



    IEnumerator SearchForTarget()
    {
        // The loop ends once the weapon's bullet count reaches zero, and nothing restarts it, so
        // the turret stops retargeting after that.
        while (thisWeapon.Bullet_Count > 0)
        {
	
            if (!buildManager.placingObject)
            {
        if (immediateTarget)
				{
				 targetDirection.LookAt(immediateTarget.transform.position, Vector3.up);

    // A fixed Lerp fraction covers a share of the remaining angle per 0.1 s tick, so turning slows
    // as it closes in; e.g. rotationSpeed 0.2 closes 20% of the gap each tick.
    transform.rotation = Quaternion.Lerp(transform.rotation,targetDirection.rotation,rotationSpeed);

				}
            // The collider's width is the starting cut-off: each target closer than the cut-off
            // becomes the target and lowers it, so the nearest one within range wins; if none is
            // closer, the current target stays.
            float dist = GetComponent<Collider>().bounds.size.x;


                    // Iterates backwards so removing a dead entry does not skip the next one;
                    // every tracked object needs a ZombieAI component for the alive check.
                    for (int i = targets.Count-1; i >=0 ; i--)
                    {
                        if (!targets[i].GetComponent<ZombieAI>().alive)
                        {
                            if (targets[i] == immediateTarget) immediateTarget = null;
                            targets.Remove(targets[i]);
                        }
                        else
                        {

                            float thisDist = Mathf.Abs(Vector3.Distance(targets[i].transform.position, transform.position));
                            if (thisDist < dist)
                            {
                                dist = thisDist;
                                immediateTarget = targets[i];
                            }
                        }

                    }
               
            }

            yield return new WaitForSeconds(0.1f);
        }
    }
    



void	Update(){
	
      if (!buildManager.placingObject)
        {
        Ray tempRay = new Ray (muzzlePoint.position, muzzlePoint.forward);
        RaycastHit tmpHit;

        // The hit object must itself be a listed root; a hit on anything else, or no hit within 12
        // units, stops firing.
        if (Physics.Raycast (tempRay, out tmpHit, 12) && targets.Contains (tmpHit.transform.gameObject)) {

            thisWeapon.SetFiring (true);
        } else {
            thisWeapon.SetFiring (false);
        }

    }
   


	}
	
void		Start(){

        // buildManager must be found before the coroutine starts, since both the coroutine and
        // Update read placingObject.
        buildManager = FindObjectOfType<BuildMenuManager>();
        StartCoroutine("SearchForTarget");
	}
	
}
