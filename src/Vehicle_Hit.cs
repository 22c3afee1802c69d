/*
 * When enabled, lets the Rigidbody respond to physics and moves the object to layer 23. Five
 * seconds later it turns off the collider and removes the Rigidbody.
 */
using UnityEngine;
using System.Collections;

public class Vehicle_Hit : MonoBehaviour {
	void OnEnable(){
		AddForce();
	}

	void Update () {

	}
	void AddForce () {
		GetComponent<Rigidbody>().isKinematic = false;
		StartCoroutine ("WaitToDeactivate", this.gameObject);
		this.gameObject.layer = 23;
	}

	IEnumerator WaitToDeactivate (GameObject HitObject){
		yield return new WaitForSeconds (5);
		HitObject.GetComponent<Collider>().enabled = false;
		Destroy (HitObject.GetComponent<Rigidbody>());
	}

}
