using UnityEngine;

/// <summary>
/// Sells the weapon weaponId for price points (BuildMenuManager.gameCache) when the player taps it.
/// </summary>
public class PurchaseAble : MonoBehaviour {

	public int price;
	public int weaponId;

	public void AttempPurchase(){
		BuildMenuManager buildManager = FindObjectOfType<BuildMenuManager> ();
		if (buildManager.gameCache >= price) {
			buildManager.gameCache -= price;
			WeaponManager weapons = FindObjectOfType<WeaponManager> ();
			weapons.RecieveWeapon (weaponId);
			weapons.PlayAmmoSound ();
		}
	}
}
