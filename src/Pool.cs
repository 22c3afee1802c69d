/*
 * Holds a fixed array of inactive copies of one prefab. CreatePool fills it and must run before
 * GetObject, which activates and returns the first idle copy, or null.
 */
using UnityEngine;

public class Pool : MonoBehaviour 
{
	GameObject[] ObjectPool;
	GameObject ObjectToPool;

	public void CreatePool (GameObject ObjectToPool, int numberOfObjects)
	{
		ObjectPool = new GameObject[numberOfObjects];
		this.ObjectToPool = ObjectToPool;

		for (int i = 0; i < ObjectPool.Length; i++) 
		{
			ObjectPool [i] = Instantiate (ObjectToPool);
			ObjectPool [i].SetActive (false);
		}
	}

	public GameObject GetObject ()
	{
		for (int i = 0; i < ObjectPool.Length; i++) 
		{
			if(ObjectPool[i])
			{
				if (!ObjectPool [i].activeSelf) 
				{
					ObjectPool [i].SetActive (true);
					return ObjectPool [i];
				}
			}
			else
			{
				// An empty or destroyed slot gets a new inactive copy. This call skips it and
				// keeps searching, so it is handed out later.
				ObjectPool [i] = Instantiate (ObjectToPool);
				ObjectPool [i].SetActive (false);
			}
		}

		return null;
	}
}
