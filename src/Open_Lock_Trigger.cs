/*
 * When the player enters, fades between the two object sets through GameManager's fade script and
 * can block player movement. After two seconds it activates DoorObj and destroys this trigger.
 */
using UnityEngine;
using System.Collections;
using LHToolkit;

public class Open_Lock_Trigger : MonoBehaviour
{
    public GameObject[] ObjectsToActivate, ObjectsToDeactivate;
    public LHContainer DoorObj;
    public bool StopPlayerMovement;
    // Use this for initialization
    void Start ()
    {	
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            GameManager.Fade_Script.Fade_Func(ObjectsToActivate, ObjectsToDeactivate);
            // With StopPlayerMovement false, this sets AllowMovement to true rather than leaving
            // it unchanged.
            GameManager.AllowMovement = !StopPlayerMovement;
            StartCoroutine("WaitToFade");
        }
    }
    IEnumerator WaitToFade()
    {
        yield return new WaitForSeconds(2f);
        DoorObj.Activate();
        Destroy(this.gameObject);
    }
}
