using UnityEngine;
using System.Collections;

public class CutSceneStopAnim : MonoBehaviour {

    //Variables
    #region Variables

    public float TimeToStop;

    #endregion  

    // Use this for initialization
    void Start () {
        StartCoroutine("StopAnim");
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    //stop animation after wait time
    public IEnumerator StopAnim()
    {
        yield return new WaitForSeconds(TimeToStop);
        gameObject.GetComponent<Animator>().speed = 0;
    }
}
