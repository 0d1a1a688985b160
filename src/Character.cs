/*
 * Drives the player. The Mouse X axis turns the body, the movement axes steer a NavMeshAgent
 * toward the ground just ahead, and auto-aim locks onto a live zombie the player is roughly
 * facing. While canInteract is set, Update runs turning, tap-to-purchase, the ground check and
 * auto-aim, then refreshes the health bar and blood overlay. ApplyDamage clamps Health at zero and
 * disables interaction. Update then starts Die, which ragdolls the body, hides the weapons, calls
 * AdNetworks.ShowInterstitial after 5 seconds and reloads scene 0.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;


public  class Character : MonoBehaviour {


public 	GameObject[] limbs;

   public Transform floorPosition;
	public Animator animator;
	Rigidbody rigidBody;
	public NavMeshAgent agent;

	/// <summary>
	/// Toggled by SetRunning; it only switches the animator Speed parameter between 1.0 and 1.56.
	/// </summary>
	public bool
		running;

	public AudioClip[] clips;

	public AudioSource footSteps;

	Vector3 oldPosition;
	public Image bloodEffect;
	public Image healthDisplay;
	public float autoAimRadius;
	public float autoAimSpeed;
	public bool reAim;

	bool dying;
	public bool canInteract=true;
	GameObject target;
	ZombieAI[] targets;
	/// <summary>
	/// Treated as 0 to 100: the health bar and blood overlay divide it by 100, and exactly 0
	/// triggers Die; IncreaseHealth does not cap it at 100.
	/// </summary>
	public float Health;
	WeaponManager weapons;
	bool isStepping;


	// Use this for initialization
	void Start () {
	
		rigidBody = GetComponent<Rigidbody> ();
		oldPosition = transform.position;
		weapons = FindObjectOfType<WeaponManager>();
		GameObject tempRespawnPoint=GameObject.FindGameObjectWithTag("Respawn");

		// Without a Respawn-tagged object, the player stays where the scene placed it.
		if(tempRespawnPoint)transform.position=tempRespawnPoint.transform.position;
		// Rigidbodies start kinematic with the animator running; Die reverses this to ragdoll the
		// body.
		SetRigibodys (true);

		// The agent is added at runtime with zero angular speed, so it only moves the body while
		// turning is left to the mouse and auto-aim.
		agent = gameObject.AddComponent<NavMeshAgent> ();
		agent.angularSpeed = 0;
		agent.speed = 5;
	}

	
	// Update is called once per frame
	void Update () {
	if (canInteract) {
		// Turn rate is 140 degrees per second per unit of axis, scaled by the saved Sens
		// preference; e.g. axis 0.5 with Sens 2 turns 140 degrees per second.
		transform.Rotate (Vector3.up, CrossPlatformInputManager.GetAxis ("Mouse X") * 140 * Time.deltaTime*PlayerPrefs.GetFloat("Sens"));

				CheckUserInteraction();

				UpdateGroundPhysics ();
				AutoAim();

		
	}

		if(healthDisplay){healthDisplay.fillAmount=Health/100;}
		// The dying flag keeps Die from starting again on later frames while it waits.
		if (Health == 0 && !dying) {
			StartCoroutine("Die");
		}

		// Overlay alpha rises as health falls: 100 health is transparent, 25 gives 0.75 and 0 is
		// opaque.
		bloodEffect.color = new Color (1, 1, 1, 1 - (Health / 100));

	}

	IEnumerator Die(){
	
		dying = true;
		animator.enabled = false;
		Collider[] colls = GetComponents<Collider> ();
		Rigidbody[] parts = GetComponentsInChildren<Rigidbody> ();

		foreach (GameObject g in limbs) {
			g.SetActive (false);
		}

		// Disables the whole WeaponManager object, hiding every weapon.
		FindObjectOfType<WeaponManager> ().gameObject.SetActive (false);

		// Colliders on this object are switched off by index alongside the rigidbodies, up to the
		// number of colliders that exist, while every rigidbody becomes physical.
		for (int i = 0; i < parts.Length; i++) {
			if (i < colls.Length) {
			colls [i].enabled = false;
			}
			parts [i].isKinematic = false;
		}
		// GetComponentsInChildren includes the root body, so it is set back to kinematic and only
		// the limbs ragdoll.
		GetComponent<Rigidbody> ().isKinematic = true;
		yield return new WaitForSeconds (5);
	
		FindObjectOfType<AdNetworks> ().ShowInterstitial ();

		Application.LoadLevel (0);
		dying = false;
	}

	void	SetRigibodys(bool state){
		Rigidbody[] tempArray=transform.GetComponentsInChildren<Rigidbody> ();
		for (int i = 0; i < tempArray.Length; i++) {
			
			tempArray[i].isKinematic=state;
		}
		animator.enabled = state;
	}

	public void	ReAim(){
		reAim = true;
	}

	/// <summary>
	/// Picks a new target only when there is none or ReAim asked for one, then turns toward it only
	/// while the Mouse X axis is below 0.1, so manual turning takes priority.
	/// </summary>
	void AutoAim(){
	
		float currentDot=0;

		int i = 0;
		targets = FindObjectsOfType<ZombieAI> ();

		if (!target||reAim) {
			reAim=false;
			for (; i < targets.Length; i++) {
				if (targets [i].alive) {
					// Candidates must be alive and within 1 unit of the player's height in either
					// direction.
					if (targets [i].transform.position.y < transform.position.y + 1f) {
						if (targets [i].transform.position.y > transform.position.y - 1f) {



							// Aims at a point a quarter unit to the target's right. The absolute
							// quaternion dot shows how closely the player faces that point, since
							// q and -q are the same rotation; above 0.85, about 63 degrees off at
							// most, counts as in front, and the highest such dot wins.
							Vector3 direction = (targets [i].transform.position + targets [i].transform.right / 4) - transform.position;
							Quaternion lookRotation = Quaternion.LookRotation (direction);
							float dot = Quaternion.Dot (transform.rotation, lookRotation);

							if (dot < 0) {
						dot = -dot;
			}
								if (dot > 0.85f && dot > currentDot) {

									Vector3 weaponPos = FindObjectOfType<Weapon> ().transform.position;

		// A ray from the weapon toward a point 1 unit above the candidate must hit something whose
		// root is tagged Zombie within 100 units, and the candidate must also lie within
		// autoAimRadius.
		Ray temRay = new Ray (weaponPos, ((targets [i].transform.position + Vector3.up) - weaponPos).normalized);

		RaycastHit tmpHit;
									if (Physics.Raycast (temRay, out tmpHit, 100)) {
		if (tmpHit.transform.root && tmpHit.transform.root.tag == "Zombie") {

			if (Mathf.Abs(Vector3.Distance (transform.position, targets [i].transform.position)) <= autoAimRadius) {

												currentDot = dot;

												target = targets [i].gameObject;
											}
										}
									}
								}
						}
					}
				}
			}
		}


		// A chosen target is kept until it dies or ReAim is called; turning is skipped while an
		// object is being placed or while the player faces more than about 63 degrees away.
		if (target && target.GetComponent<ZombieAI>().alive && Mathf.Abs (CrossPlatformInputManager.GetAxis ("Mouse X")) < 0.1f) {

			Vector3 direction = (target.transform.position + target.transform.right / 4) - transform.position;
			Quaternion lookRotation = Quaternion.LookRotation (direction);
			float dot = Quaternion.Dot (transform.rotation, lookRotation);

			if (dot < 0) {
				dot = -dot;
			}

				if (dot >= 0.85 && !FindObjectOfType<BuildMenuManager>().placingObject) {
				transform.localRotation = Quaternion.Lerp (transform.rotation, lookRotation, autoAimSpeed * Time.deltaTime);
				// Pitch and roll are zeroed after the Lerp, so the body only yaws.
				transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
			}


		}
	}


	/// <summary>
	/// The isStepping flag lets only one FootStepCheck run at a time.
	/// </summary>
	void	UpdateFootsSteps(){
		if (!isStepping) {

			StartCoroutine("FootStepCheck");
		}
	}

	IEnumerator FootStepCheck(){
		// A step sound plays only when the summed absolute movement axes exceed 0.8; the next
		// check then waits a quarter of the footSteps clip's length.
		if(Mathf.Abs(CrossPlatformInputManager.GetAxis("Horizontal"))+Mathf.Abs(CrossPlatformInputManager.GetAxis("Vertical"))>0.8f){
		footSteps.PlayOneShot(clips[0]);
		}
		isStepping = true;
		float length=0;
		while (length<footSteps.clip.length/4) {
		
			length+=Time.deltaTime;
			yield return new WaitForEndOfFrame();
		
		
		}
		isStepping = false;
	
	}

	void	UserInput(){


		animator.SetFloat ("X", CrossPlatformInputManager.GetAxis ("Horizontal"));
		animator.SetFloat ("Y", CrossPlatformInputManager.GetAxis ("Vertical"));
		animator.SetBool ("InAir", false);
		animator.SetFloat ("Speed", running ? 1.56f : 1.0f);

		// Probes 4 units down from 2.4 units up, offset a quarter unit along the input direction,
		// and makes the hit the agent's destination; with no input, the destination is the ground
		// under the player.
		Ray tempRay = new Ray ((transform.position+transform.forward*CrossPlatformInputManager.GetAxis ("Vertical")*0.25f)+(transform.right*CrossPlatformInputManager.GetAxis ("Horizontal")*0.25f)+ Vector3.up * 2.4f, Vector3.down);

		RaycastHit tmpHit;

		if (Physics.Raycast (tempRay, out tmpHit, 4)) {
			Debug.DrawLine(tempRay.origin,tmpHit.point);
			agent.SetDestination(tmpHit.point);
		}

		UpdateFootsSteps ();


	}

	public void SetRunning(){
		running = !running;
	}

	void	UpdateGroundPhysics(){

		// Ground within 0.75 units below floorPosition counts as standing; only then is movement
		// read, otherwise the animator gets zero axes and InAir.
		Ray tempRay = new Ray (floorPosition.position, Vector3.down);

		RaycastHit tmpHit;

		if (Physics.Raycast (tempRay, out tmpHit, 0.75f)) {
			UserInput ();
		} else {
			animator.SetFloat ("X", 0);
			animator.SetFloat ("Y", 0);
			animator.SetBool ("InAir", true);
		}
	}

	public void IncreaseHealth(float amount){
	
		Health += amount;
	}

	/// <summary>
	/// Damage is clamped so Health stops at exactly 0, the value Update checks; e.g. 10 health and
	/// 25 damage give 0. clips[1] plays on every hit.
	/// </summary>
	void	ApplyDamage(float amount){
	
		Health-=amount;

		if (Health < 0) {
			Health = 0;
		}

		footSteps.PlayOneShot(clips[1]);

		if (Health == 0) {
			canInteract=false;
		}

	}




	void	CheckUserInteraction(){
	
		bool mousePressed=Input.GetKeyDown(KeyCode.Mouse0);

		
		// Taps use the most recent touch rather than the first.
		if(Input.touchCount>0 && Input.GetTouch(Input.touchCount-1).phase==TouchPhase.Began){
			mousePressed=true;
		}
		
	
		
		if(mousePressed){
		
		
		Ray tempRay;
	
			if(Application.isMobilePlatform){
			
			tempRay= Camera.main.ScreenPointToRay(Input.GetTouch(Input.touchCount-1).position);
			
			}else{
			
			tempRay=Camera.main.ScreenPointToRay(Input.mousePosition);
			}
		
		RaycastHit tempHit;
		

		
		if (Physics.Raycast(tempRay,out tempHit)) {

				// Only the transform hit directly is checked for PurchaseAble, not its root.
				if (tempHit.transform&&tempHit.transform.GetComponent<PurchaseAble>()) {
				PurchaseAble tempPurchase=tempHit.transform.GetComponent<PurchaseAble>();
				tempPurchase.AttempPurchase();
				}
				
				
			}
		}
	}
}
