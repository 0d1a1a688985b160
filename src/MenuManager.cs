/*
 * Switches between the panels in menus, loads scene 0 and toggles the quit menu.
 */
using UnityEngine;


public class MenuManager : MonoBehaviour {

	public GameObject[] menus;
	public GameObject quitMenu;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Does nothing while an object is being placed; otherwise hides every panel and then shows the
	/// chosen one, whereas ShowMenu adds a panel without hiding the others.
	/// </summary>
	public	void	SwitchMenu(int i){
		if (!FindObjectOfType<BuildMenuManager> ().placingObject) {
			foreach (GameObject g in menus) {
				g.SetActive (false);
			}
            
            menus[i].SetActive (true);
		}
	}

	public void ShowMenu(int i) {
		menus[i].SetActive(true);
	}

	public	void	LoadMainMenu(){
	
		Application.LoadLevel (0);
	}

	public void SetQuitMenu(bool state){
		quitMenu.SetActive (state);
	}

}
