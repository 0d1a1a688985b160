/*
 * Manages the player's weapons: weaponData marks each owned slot with 1, at the same index as its
 * object in weapons. SetWeaponActive shows one weapon, hides the rest and updates its picture and
 * name, and SwitchWeapon cycles through owned slots. SetFireState forwards firing to the current
 * Weapon unless an object is being placed, and Update shows that weapon's bullet count.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponManager : MonoBehaviour {

	public AudioSource audio;
	/// <summary>
	/// Indexed by use: 0 ammo, 1 weapon switch, 2 blank fire.
	/// </summary>
	public AudioClip[] clips;
	public GameObject[] weapons;
	public int[] weaponData;

	public GameObject currentWeapon;
	public ParticleSystem smokeParticles;

	public RawImage weaponDisplayImage;
	public Text weaponName;
	public Text weaponAmmoAmount;
	int currentWeaponId;

	public void PlayBlankFire(){
		audio.PlayOneShot (clips [2]);
	}

	public	void	SetFireState(bool state){
		
		
		// The single & evaluates both sides, so the BuildMenuManager lookup runs even with no
		// current weapon; the smoke below follows state whether or not firing was forwarded.
		if(currentWeapon&!FindObjectOfType<BuildMenuManager>().placingObject)
		currentWeapon.GetComponent<Weapon>().SetFiring(state);
		
		if (state) {
			if(smokeParticles)smokeParticles.Play ();
		} else {
			if(smokeParticles)smokeParticles.Stop ();
		}
		
	}

	public void	SetWeapon(string name){
	
		for (int i= 0; i<weapons.Length; i++) {
			if(weapons[i].name==name){
				weaponData[i]=1;
				weapons[i].SetActive(true);
				currentWeapon=weapons[i];
				currentWeaponId=i;
			}else{
				weapons[i].SetActive(false);
			}
		}
	}

	public void SwitchWeapon(int dir){
	
		// Steps by dir and wraps at both ends; e.g. with 4 weapons, id 3 and dir 1 gives 0.
		// Unowned slots are skipped by stepping again, so dir must be 1 or -1 and at least one
		// slot must be owned for the loop to end.
		currentWeaponId += dir;
		
		if (currentWeaponId < 0) {
			currentWeaponId =weapons.Length-1;
		}

		if (currentWeaponId == weapons.Length) {
						currentWeaponId = 0;
				}

		if (weaponData [currentWeaponId] == 1) {
			SetWeaponActive (currentWeaponId, true);
		} else {
		bool switched=false;
		while(switched==false){
		currentWeaponId += dir;
		
		if (currentWeaponId < 0) {
			currentWeaponId =weapons.Length-1;
		}
				
				if (currentWeaponId == weapons.Length) {
					currentWeaponId = 0;
				}

				if (weaponData [currentWeaponId] == 1) {
					SetWeaponActive (currentWeaponId, true);
					switched=true;
				}
		}

		}

	}

	public void PlayAmmoSound(){
		audio.PlayOneShot (clips [0]);
	}

	/// <summary>
	/// Marks the given id as owned, sets its active state, plays the switch sound and hides every
	/// other weapon.
	/// </summary>
	public	void	SetWeaponActive(int id,bool active){
		for (int i= 0; i<weapons.Length; i++) {
			if(i==id){
				
				audio.PlayOneShot(clips[1]);
				weaponData[i]=1;
				weapons[i].SetActive(active);
				currentWeapon=weapons[i];
				currentWeaponId=i;
				weaponDisplayImage.texture=currentWeapon.GetComponent<Weapon>().weaponImage.texture;
				weaponName.text=currentWeapon.GetComponent<Weapon>().weaponName;
			}else{
				weapons[i].SetActive(false);
			}
		}
		
	}

	// Use this for initialization
	void Start () {
		smokeParticles.Stop ();
		// Each call hides the others, so the owned weapon with the highest index ends up active.
		for (int i=0; i<weaponData.Length; i++) {
			if(weaponData[i]>0){
				SetWeaponActive(i,true);
			}
		}

	}

	/// <summary>
	/// Only marks the slot as owned; the weapon appears once it is switched to.
	/// </summary>
	public	void	RecieveWeapon(int weaponId){
	
		weaponData [weaponId] = 1;

	}
	
	// Update is called once per frame
	void Update () {
		if (weaponAmmoAmount && currentWeapon) {

			weaponAmmoAmount.text =    "Ammo :"+ currentWeapon.GetComponent<Weapon>().Bullet_Count.ToString();	
		}
	}
}
