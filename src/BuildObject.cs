using UnityEngine;

public class BuildObject : MonoBehaviour {
	
	public int price;
	public string name;
	public int offense;
	public int defense;
	public float durability;
	public Texture weapnTexture;
	public GameObject objectPrefab;
	// Use this for initialization
	void Start () {
	
		BuildObjectPrefab _prefab = objectPrefab.GetComponent<BuildObjectPrefab> ();
		// Values from the prefab override whatever was set on this component.
		price = _prefab.price;
		durability = _prefab.durability;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
