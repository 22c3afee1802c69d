/*
 * Knocks down cars touching this trigger: a Car-tagged object leaves kinematic mode so physics
 * moves it, and five seconds later loses its collider and rigidbody.
 */
using UnityEngine;
using System.Collections;

public class Street_Light : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Car")
        {
            col.gameObject.GetComponent<Rigidbody>().isKinematic = false;

            // Untagging keeps a later contact from starting a second timer.
            col.gameObject.tag = "Untagged";
            StartCoroutine("WaitToDeactivate", col.gameObject);
        }
    }

    IEnumerator WaitToDeactivate(GameObject HitObject)
    {
        yield return new WaitForSeconds(5f);
        HitObject.GetComponent<Collider>().enabled = false;
        Destroy(HitObject.GetComponent<Rigidbody>());
    }
}
