/*
 * Runs the shop and placement flow for buildable objects, and holds the player's points in
 * gameCache. SetActiveObject fills the info window from a BuildObject entry and selects its
 * prefab. BuyObject spends points, spawns that prefab at the spawn point and enters placement
 * mode, during which Update keeps dropping it onto the surface below the spawn point. PlaceObject
 * ends placement; MoveObject, DeleteSelectedObject and RotateObj act on the object picked by
 * clicking while menu 2 is open. Other scripts read the public placingObject flag to pause aiming,
 * firing and menu switching.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildMenuManager : MonoBehaviour {

	/// <summary>
	/// Points available for buying; shown in UpdateDisplays and refunded in full by
	/// DeleteSelectedObject.
	/// </summary>
	public int gameCache;
	public GameObject[] buildObjectList;
	/// <summary>
	/// Indexed by action: 0 place, 1 rotate, 2 buy, 3 delete, so at least four clips are needed.
	/// </summary>
	public AudioClip[] sounds;
	[HideInInspector]
	public GameObject ActiveBuildObject;
	public RawImage objectDisplay;
	public Text[] objectInfoDisplay;
	public GameObject ObjectInfoWindow;
	public GameObject objectSpawnPoint;
	public Button placeButton;
	public Text cacheDisplay;
	public Text inGameCacheDisplay;
	public AudioSource audio;

	/// <summary>
	/// The object being placed, or a placed object chosen by clicking; null when nothing is
	/// selected.
	/// </summary>
	GameObject tempBoughtObj;
	[HideInInspector]
	public bool placingObject;


	public void	SetActiveObject(int id){
	
		ObjectInfoWindow.SetActive(false);


		BuildObject _object=buildObjectList[id].GetComponent<BuildObject>();
		objectDisplay.texture = _object.weapnTexture;
		objectInfoDisplay [0].text = _object.name;
		objectInfoDisplay [1].text = "Price : " + _object.price;
		objectInfoDisplay [2].text = "Offense : " + _object.offense;
		objectInfoDisplay [3].text = "Defense : " + _object.defense;
		objectInfoDisplay [4].text = "Durability : " + _object.durability;

		ActiveBuildObject = _object.objectPrefab;
		// Writes the price onto the prefab's BuildObjectPrefab, so BuyObject's check and each
		// spawned copy carry it.
		ActiveBuildObject.GetComponent<BuildObjectPrefab> ().price = _object.price;
		ObjectInfoWindow.SetActive(true);
	
	
	}


	public void DisableInfoWindow(){
	
		ObjectInfoWindow.SetActive(false);
	
	}

	public void BuyObject(){
		// Needs SetActiveObject to have run first so ActiveBuildObject is set. If points are
		// short, nothing is bought; the points text is enlarged and turned red, and UpdateDisplays
		// then eases it back.
		if(gameCache >=ActiveBuildObject.GetComponent<BuildObjectPrefab>().price){
			audio.PlayOneShot(sounds[2]);
			gameCache-= ActiveBuildObject.GetComponent<BuildObjectPrefab>().price;
			// Every buildable prefab needs a Halo component, which marks the copy as selected.
			// Colliders and any NavMeshObstacle are switched off so the copy neither collides nor
			// carves the navigation mesh while it moves.
			tempBoughtObj=Instantiate(ActiveBuildObject,objectSpawnPoint.transform.position,objectSpawnPoint.transform.rotation) as GameObject;
			(tempBoughtObj.GetComponent ("Halo") as Behaviour).enabled = true;
			// SwitchMenu(0) runs before placingObject is set, because MenuManager ignores switches
			// during placement; ShowMenu(2) then opens menu 2 as well.
			FindObjectOfType<MenuManager> ().SwitchMenu (0);
			FindObjectOfType<MenuManager> ().ShowMenu (2);
			tempBoughtObj.GetComponent<BuildObjectPrefab> ().SetColliders (false);
			if(tempBoughtObj.GetComponent<NavMeshObstacle>())tempBoughtObj.GetComponent<NavMeshObstacle> ().enabled=false;
			placeButton.gameObject.SetActive (true);
			placingObject = true;
		}else{
			cacheDisplay.transform.localScale = new Vector3 (2.4f, 2.4f, 2.4f);
			cacheDisplay.color = Color.red;
		}
	}


	public void MoveObject(){
	
		if (tempBoughtObj) {
			if(tempBoughtObj.GetComponent<NavMeshObstacle>())tempBoughtObj.GetComponent<NavMeshObstacle> ().enabled=false;
			tempBoughtObj.GetComponent<BuildObjectPrefab> ().SetColliders (false);
			FindObjectOfType<MenuManager> ().ShowMenu (2);
			placeButton.gameObject.SetActive (true);
			placingObject = true;
		}
	}

	public void DeleteSelectedObject(){
	
		if (tempBoughtObj) {
			audio.PlayOneShot(sounds[3]);
			// Refunds the stored price in full, whether the object was just bought or placed
			// earlier.
			gameCache+=tempBoughtObj.GetComponent<BuildObjectPrefab>().price;
			Destroy (tempBoughtObj);
			// The assignment clears placingObject, and its false result also hides the place
			// button.
			placeButton.gameObject.SetActive (placingObject = false);
		}
	}

	public void	PlaceObject(){
	
		tempBoughtObj.GetComponent<BuildObjectPrefab> ().SetColliders (true);
		placingObject = false;
		tempBoughtObj.transform.parent = null;
		placeButton.gameObject.SetActive (false);
		if(tempBoughtObj.GetComponent<NavMeshObstacle>())tempBoughtObj.GetComponent<NavMeshObstacle> ().enabled=true;
		(tempBoughtObj.GetComponent ("Halo")as Behaviour).enabled = false;
		// Clearing the selection ends work on this object; it can be picked again by clicking it
		// while menu 2 is open.
		tempBoughtObj = null;
		audio.PlayOneShot(sounds[0]);
	}

	void UpdateTempBoughtObj(){
	
			if (placingObject && tempBoughtObj) {
			
		// The ray starts 10 units above the spawn point and reaches 20 units down, finding
		// surfaces from 10 above to 10 below it; a hit whose root is the object itself leaves its
		// position unchanged.
		Ray tempRay = new Ray (objectSpawnPoint.transform.position+new Vector3(0,10,0), Vector3.down);

RaycastHit tmpHit;


		if (Physics.Raycast (tempRay, out tmpHit, 20) && tmpHit.transform.root != tempBoughtObj.transform) {
					tempBoughtObj.transform.position = tmpHit.point;
			}
		}
	}

	/// <summary>
	/// Removes the highlight and restores navigation blocking, but keeps tempBoughtObj selected.
	/// </summary>
	public void DisableMenu(){
	
		if(tempBoughtObj){
			(tempBoughtObj.GetComponent ("Halo")as Behaviour).enabled = false;
			if(tempBoughtObj.GetComponent<NavMeshObstacle>())tempBoughtObj.GetComponent<NavMeshObstacle> ().enabled=true;
		}
	}

	public void	RotateObj(int angle){
		if (tempBoughtObj) {
			audio.PlayOneShot(sounds[1]);
			tempBoughtObj.transform.Rotate(Vector3.up,angle);
			}
	}



	void Update(){
		UpdateTempBoughtObj ();
		UpdateDisplays ();
		ObjectSelectionInput ();
	}


	void UpdateDisplays(){
	
		cacheDisplay.text = "Points : " + gameCache;
		// Scale and colour ease 10% per frame back toward normal size and black, undoing the red
		// pulse from a failed purchase.
		cacheDisplay.transform.localScale = Vector3.Lerp (cacheDisplay.transform.localScale, new Vector3 (1f,1f,1f),0.1f);

		if(cacheDisplay.color!=Color.black){

		cacheDisplay.color=Color.Lerp(cacheDisplay.color,Color.black,0.1f);
		}

		if (inGameCacheDisplay) {
			inGameCacheDisplay.text = gameCache.ToString ();	
		}
	}



	void ObjectSelectionInput(){
	
		// Clicks select objects only while menu 2 is open and nothing is being placed.
		if (FindObjectOfType<MenuManager> ().menus [2].activeInHierarchy && !placingObject) {
		
		
			bool mousePressed=Input.GetKeyDown(KeyCode.Mouse0);

		
			if(Input.touchCount>0 && Input.GetTouch(0).phase==TouchPhase.Began){
			mousePressed=true;
			}

			if(mousePressed){
			
				Ray tempRay;
			
				// Mobile builds take the ray from the first touch; other platforms take it from
				// the mouse.
				if(Application.isMobilePlatform){
				
					tempRay= Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				
				}else{
				
					tempRay=Camera.main.ScreenPointToRay(Input.mousePosition);
				}
			
			RaycastHit tempHit;
			
			if (Physics.Raycast(tempRay,out tempHit)) {

				// Only objects whose root carries BuildObjectPrefab can be picked; the previous
				// selection first loses its highlight and regains navigation blocking.
				if (tempHit.transform.root&&tempHit.transform.root.GetComponent<BuildObjectPrefab>()) {

					if(tempBoughtObj){
							(tempBoughtObj.GetComponent ("Halo")as Behaviour).enabled = false;
							if(tempBoughtObj.GetComponent<NavMeshObstacle>())tempBoughtObj.GetComponent<NavMeshObstacle> ().enabled=true;
					}

					// Clicking a new object selects and highlights it; clicking the selected one
					// again deselects it.
					if(tempBoughtObj!=tempHit.transform.root.gameObject){
						tempBoughtObj=tempHit.transform.root.gameObject;
						FindObjectOfType<MenuManager> ().SwitchMenu (0);
						FindObjectOfType<MenuManager> ().ShowMenu (2);
						if(tempBoughtObj.GetComponent<NavMeshObstacle>())tempBoughtObj.GetComponent<NavMeshObstacle> ().enabled=false;
						(tempBoughtObj.GetComponent ("Halo") as Behaviour).enabled = true;
					}else{
						tempBoughtObj=null;
					}
				}
			}
			
			}
		
		}
	}
}
