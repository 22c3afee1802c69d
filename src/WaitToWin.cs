/*
 * Each time it is enabled, waits three seconds and then sets GameManager.Level_Complete to true.
 */
using UnityEngine;
using System.Collections;

public class WaitToWin : MonoBehaviour {
	void OnEnable(){
		StartCoroutine ("Wait");
	}
	void Update(){
	}

	public IEnumerator Wait(){
		yield return new WaitForSeconds (3);
					GameManager.Level_Complete = true;
	}
}
