/*
 * Tells GameManager when the player reaches or leaves this car's gate, and records this gate and
 * its parent car while the player is inside. A CarExit-tagged collider calls EnterCarGate the same
 * way but leaves the recorded car unchanged.
 */
using UnityEngine;

public class Player_Car_Trigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Player") {
			GameManager.Current_Car_Gate = gameObject;
			GameManager.Current_Car = transform.parent.gameObject;
			GameManager.EnterCarGate(true);
		} else if (col.gameObject.tag == "CarExit") {
			GameManager.EnterCarGate (true);
		}

	}
	public void OnTriggerExit(Collider col){
		if (col.gameObject.tag == "Player") {
			GameManager.Current_Car_Gate = null;
			GameManager.Current_Car = null;
			GameManager.EnterCarGate(false);
		} else if (col.gameObject.tag == "CarExit"){
			GameManager.EnterCarGate(false);
		}
	}
}
