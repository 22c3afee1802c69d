/*
 * Each time this object is enabled, the assigned tween is triggered at the end of that frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateOnEnable : MonoBehaviour {

	 public EasyTween EasyTweenStart;
	
	void OnEnable () {
		StartCoroutine("StartAnim");
	}

	IEnumerator StartAnim(){
		yield return new WaitForEndOfFrame ();
		EasyTweenStart.OpenCloseObjectAnimation ();
		
	}
}
