/*
 * Reacts when a collider whose tag equals Tag enters this trigger: it completes or fails the
 * level, runs the shared fade with its object lists, or toggles those objects directly, then
 * applies the optional destroy, reparent, movement and weapon actions.
 */
using UnityEngine;

public class TriggerSystem : MonoBehaviour {

    public GameObject[] ObjectsToActivate;
    public GameObject[] ObjectsToDeactivate;
    public string Tag;
    public bool ToDestroy;
    public bool WinTrigger;
    public bool LooseTrigger;
    public bool MakeChild;
    public bool RemoveChild;
    public bool StopPlayerMovement;
    public bool Use_Fade;
    public bool Activate_Gun;
    public bool Activate_Punch;

    void Start () {
	
	}

    void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == Tag)
        {
            // Only the first set flag among WinTrigger, LooseTrigger and Use_Fade acts; with none
            // set, the lists are toggled without a fade.
            if (WinTrigger)
            {
                GameManager.Level_Complete = true;
            }

            else if (LooseTrigger)
            {

                GameManager.LevelFailed_Cause = "You are being too suspicious.";
                GameManager.Level_Failed = true;
            }

            else if (Use_Fade)
            {
                GameManager.Fade_Script.Fade_Func(ObjectsToActivate, ObjectsToDeactivate);
            }

            else
            {
                for (int i = 0; i < ObjectsToActivate.Length; i++)
                {
                    ObjectsToActivate[i].SetActive(true);
                }
                for (int i = 0; i < ObjectsToDeactivate.Length; i++)
                {
                    ObjectsToDeactivate[i].SetActive(false);
                }
            }

            // Destroy takes effect after the current frame, so the steps below still run.
            if (ToDestroy)
                Destroy(gameObject);

            if (MakeChild)
            {
                col.gameObject.transform.parent = gameObject.transform;
            }
            else if (RemoveChild)
            {
                col.gameObject.transform.parent = null;
            }
            // Assigned on every matching entry, so a trigger with StopPlayerMovement off
            // re-enables movement.
            GameManager.AllowMovement = !StopPlayerMovement;

            if (Activate_Gun)
            {
                GameManager.Activate_Gun();
            }
            if (Activate_Punch)
            {
                GameManager.Activate_Punch();
            }
        }
    }

}
