/*
 * Holds global multipliers for bullet fire rate and damage, both starting at 1.
 */
using UnityEngine;

public static class 	MagicModifier{

public static float bulletFireRate=1;
	public static float bulletDamage = 1;
}
