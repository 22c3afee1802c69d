/*
 * Sends the parent AI into chase when an uncrouched player or a companion stays inside this
 * trigger. The first uncrouched player detection also hides the sneak prompts and ends all further
 * checks.
 */
using UnityEngine;
using Invector;

public class Backward_Vision : MonoBehaviour
{
    v_AIController AIController;
    public bool Check_State;
    bool Check_Player = true;

    void Start ()
    {
        AIController = this.transform.parent.GetComponent<v_AIController>();
    }
	
	void Update ()
    {
        
    }
    void FixedUpdate()
    {
       
    }

    void OnTriggerStay(Collider col)
    {
        if (Check_Player)
        {
            if (col.gameObject.tag == "Player")
            {
                if (!GameManager.IsCrouch)
                {
                    GameManager.Txt_Sneak(false);
                    GameManager.StealthButton(false);
                    AIController.currentState = v_AIMotor.AIStates.Chase;
                    // Nothing here sets this back to true, so from now on the trigger ignores both
                    // the player and companions.
                    Check_Player = false;
                }
            }
            else  if (col.gameObject.tag == "CompanionAI")
            {
                AIController.currentState = v_AIMotor.AIStates.Chase;
            }
        }
    }
}
