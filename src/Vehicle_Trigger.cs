/*
 * When a collider with the configured Tag enters, starts the CarToTopDown coroutine on GM. Two
 * seconds later it activates ObjectsToActivate and deactivates ObjectsToDeactivate.
 */
using UnityEngine;
using System.Collections;

public class Vehicle_Trigger : MonoBehaviour
{
    public GameObject[] ObjectsToActivate, ObjectsToDeactivate;
    public string Tag;
    public GameManager GM;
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
        if (col.gameObject.tag == Tag)
        {
            // The coroutine runs on GM, so it keeps running even if this trigger is disabled.
            GM.StartCoroutine("CarToTopDown");
            StartCoroutine("Wait");
        }
    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(2);
        for (int i = 0; i < ObjectsToActivate.Length; i++)
        {
            ObjectsToActivate[i].SetActive(true);
        }

        for (int i = 0; i < ObjectsToDeactivate.Length; i++)
        {
            ObjectsToDeactivate[i].SetActive(false);
        }
    }
}
