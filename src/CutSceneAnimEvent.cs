using UnityEngine;
using System.Collections;

/// <summary>
/// After WaitTime seconds, sets one Animator float once. The name must match a parameter.
/// </summary>
public class CutSceneAnimEvent : MonoBehaviour {

    #region Variables

    public string EventName;

    public float Value, WaitTime;

    #endregion

    // Use this for initialization
    void Start () {
        StartCoroutine("ChangeEvent");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //Change anim float to change to other anims
    public IEnumerator ChangeEvent()
    {
        yield return new WaitForSeconds(WaitTime);
        gameObject.GetComponent<Animator>().SetFloat(EventName, Value);
    }
}
