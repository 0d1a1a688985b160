using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While firing and loaded, shoots along its own forward at fireRate shots a second, one bullet a
/// shot; a hit sends ApplyDamage up the hit object's hierarchy.
/// </summary>
public class Weapon : MonoBehaviour {

	public string weaponName;
	public RawImage weaponImage;
	public int Bullet_Count;
	public float fireRate = 4f;
	public float damage = 25f;
	public float range = 100f;

	bool firing;
	float nextShot;

	public void SetFiring(bool state){
		firing = state;
	}

	void Update () {
		if (firing && Bullet_Count > 0 && Time.time >= nextShot) {
			nextShot = Time.time + 1f / (fireRate * MagicModifier.bulletFireRate);
			Bullet_Count--;
			RaycastHit tmpHit;
			if (Physics.Raycast (new Ray (transform.position, transform.forward), out tmpHit, range)) {
				tmpHit.collider.SendMessageUpwards ("ApplyDamage", damage * MagicModifier.bulletDamage, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
