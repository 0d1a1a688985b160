/*
 * Closes the build menu whenever this object or component is disabled.
 */
using UnityEngine;

public class DisableEditHalo : MonoBehaviour {

	void OnDisable() {
		FindObjectOfType<BuildMenuManager>().DisableMenu();
	}

}
