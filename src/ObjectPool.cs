/*
 * Reuses inactive copies of a prefab: Recycle deactivates an object, parents it under the pool and
 * queues it, and Instanciate returns the oldest queued object or creates a new one when the queue
 * is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour 
{
	private GameObject prefab;
	public GameObject Prefab
	{
		get { return prefab; }
		set { prefab = value; }
	}
	
	private Queue<GameObject> pool;
	public int Count
	{
		get{ return pool.Count; }
	}
	
	public void Awake()
	{
		pool = new Queue<GameObject>();
	}
	
	public GameObject Instanciate(Vector3 position, Quaternion rotation)
	{
		GameObject obj;
		if(pool.Count < 1)
		{
			obj = Instantiate(prefab, position, rotation) as GameObject;
		}
		else
		{
			obj = pool.Dequeue();
			obj.transform.parent=null;
			obj.transform.position = position;
			obj.transform.rotation = rotation;
			obj.SetActiveRecursively(true);
			// A reused object gets Start sent again so its components rerun their setup.
			obj.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
		}
		
		return obj;
	}
	
	public void Recycle(GameObject obj)
	{
		obj.active = false;
		obj.transform.parent = gameObject.transform;
		pool.Enqueue(obj);
	}
}
