/*
 * Keeps the parent's Attack_System.EnemiesInRange matched to the Enemy-tagged colliders inside
 * this trigger.
 */
using UnityEngine;
using System.Collections.Generic;




public class PlayerTrigger: MonoBehaviour {
	private Attack_System PlayerLook;
	// Use this for initialization
	void Start () {
		PlayerLook = transform.parent.GetComponent <Attack_System>();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnTriggerEnter (Collider col){
		// If an enemy's tag changes before it leaves, it stays listed until GetNearestEnemy prunes
		// it, which only happens for Untagged.
		if(col.gameObject.tag == "Enemy"){
			PlayerLook.EnemiesInRange.Add(col.gameObject);
		}
	}

	public void OnTriggerExit(Collider col){
		if(col.gameObject.tag == "Enemy"){
			PlayerLook.EnemiesInRange.Remove(col.gameObject);
		}
	}
}
