/*
 * Each time the object is enabled, waits Time seconds, then switches Object on or off according to
 * Active and DeActivate, and optionally disables its own GameObject so the next enable runs the
 * sequence again.
 */
using UnityEngine;
using System.Collections;

public class AutoObject : MonoBehaviour {

	public float Time;
	public GameObject Object;
	public bool Deactivate_This;
    public bool Active;
    public bool DeActivate;
    

    void OnEnable()
	{
		StartCoroutine("Deactivate");
	}

	void Update () {
	}
	public IEnumerator Deactivate()
	{
		yield return new WaitForSeconds(Time);

		if (Object != null) {
            // Active on always switches Object on; otherwise DeActivate set switches it off.
            if (Active) {
                Object.SetActive(Active);
            }
            else if (DeActivate) {
                Object.SetActive(false);
            }
		}

        if (Deactivate_This) { gameObject.SetActive(false); }
    }
}
