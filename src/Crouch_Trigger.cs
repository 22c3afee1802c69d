/*
 * Shows the crouch prompt while an uncrouched player is inside this trigger and hides it once they
 * crouch, based on the parent's v_AIController. On the first level, the first such entry also
 * stops movement and focuses the crouch button, only once.
 */
using UnityEngine;

public class Crouch_Trigger : MonoBehaviour {
	private  Invector.v_AIController AIController;
	public bool isFirstLevel;
	void Start () {
		AIController = transform.parent.GetComponent <Invector.v_AIController> ();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerStay(Collider col){
		// A chasing AI hides the prompt whatever collider is inside.
		if (AIController.currentState == Invector.v_AIMotor.AIStates.Chase) {
			GameManager.Txt_Crouch (false);
		} else if (col.gameObject.tag == "Player") {
			if (!GameManager.IsCrouch) {
				if (isFirstLevel) {
					GameManager.AllowMovement = false;
					GameManager.ChangeFocus (GameManager.UC.Btn_Crouch);
					isFirstLevel = false;
				}
				GameManager.Txt_Crouch (true);
			}
			if (GameManager.IsCrouch) {
				GameManager.Txt_Crouch (false);
			}
		}
	}

	void OnTriggerExit(Collider col){
		if (col.gameObject.tag == "Player") {
			GameManager.Txt_Crouch (false);
		}
	}
}
