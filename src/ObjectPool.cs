/*
 * Keeps copies of a template object split between a free list and an active list, so objects are
 * reused instead of created each time. The constructor makes the given number of inactive copies
 * under the template's parent. GetObject moves the first free copy to the active list and
 * activates it; when none is free, it makes a new active copy or, if the pool cannot grow, returns
 * null. Returning moves objects back to the free list and deactivates them.
 */
using UnityEngine;
using System.Collections.Generic;


// obsluga przechowywania obiektow w poolach
public class ObjectPool  {
		
	public GameObject wzor;	
	public List<GameObject> freeObjects;
	public List<GameObject> activeObjects;
	public bool rozszerzalny;

	
	public ObjectPool( GameObject wzor , int ile , bool rozszerzalny = true)
	{
		this.wzor = wzor;
		this.rozszerzalny = rozszerzalny;
		freeObjects = new List<GameObject>();
		activeObjects = new List<GameObject>();
		
		
		for(int i=0; i<ile; i++)
		{			
			
			GameObject go = MonoBehaviour.Instantiate(wzor);
			freeObjects.Add(go);
			// Passing false keeps local values, then world position and local scale are copied
			// from the template.
			go.transform.SetParent(wzor.transform.parent, false);
			go.transform.position = wzor.transform.position;
			go.transform.localScale = wzor.transform.localScale;				
			go.SetActive(false);
			go.name = go.name+" "+i;
						
		}
	}
	
	/// <summary>
	/// Taking object from pool.
	/// </summary>
	/// <returns>object</returns>
	public GameObject GetObject()
	{
		GameObject go=null;
		
		if(freeObjects.Count==0 )   // Zabraklo obiektow,trzeba cos pozmieniac
		{
			if(rozszerzalny)   // tyle ze jest mozliwosc rozszerzania puli
			{
				go = GameObject.Instantiate(wzor);
				go.transform.parent = wzor.transform.parent;
				go.transform.position = wzor.transform.position;
				go.transform.localScale = wzor.transform.localScale;
				activeObjects.Add(go);
				go.SetActive(true);
				Debug.LogWarning("Zabraklo Obiektow w ObjectPooling, dodalem nowy.", go);
			}else
			{
				Debug.LogWarning("Skonczyly się obiekty w ObjectPooling",wzor);
			}
		}else			// objects available 
		{
			go = freeObjects[0];
			activeObjects.Add(go);
			freeObjects.RemoveAt(0);
			go.SetActive(true);
		}
		
		return go;

		
	}
	
	public List<GameObject> GetAllFreeObjects()
	{
		List<GameObject> list = new List<GameObject>();
		
		foreach( GameObject g in freeObjects)
		{
			list.Add(g);
			activeObjects.Add(g);
			g.SetActive(true);
		}

		freeObjects.Clear(); // clear all free objects
		
		return list;
		
	}
	
	public void ReturnObject(GameObject o)
	{
		// Only objects listed as active are taken back, so a repeated or foreign return does
		// nothing.
		if(activeObjects.Remove(o))
		{
			
			freeObjects.Add(o);
			o.SetActive(false);
			
		}
		
	}
	
	public void ReturnAllObjects()
	{
		
		try{
			
			
			foreach(GameObject o in activeObjects)
			{
				freeObjects.Add(o);
				o.SetActive(false);
			}
			activeObjects.Clear();
			
			
		}catch
		{
			Debug.LogWarning("Cought some error in ReturnAllObjects()");
		}
	}
	
}
