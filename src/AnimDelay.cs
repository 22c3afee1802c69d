using UnityEngine;
using System.Collections;

public class AnimDelay : MonoBehaviour {

    public float delay;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public IEnumerator StartAnim()
    {
        yield return new WaitForSeconds(delay);
        // Needs an EasyTween on this object; StartAnim must be started by another script.
        GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }
}
