using UnityEngine;

/// <summary>
/// AnimStop hands playback from this Animator over to the ones in AnimToPlay.
/// </summary>
public class CutSceneAnimator : MonoBehaviour {

    #region Variables
    public Animator[] AnimToPlay;
    public bool InitialAnim;
    /// <summary>
    /// A speed of 0 freezes the Animator. This field is applied in Start.
    /// </summary>
    public float AnimSpeed;
    #endregion

    // Use this for initialization
    void Start () {
        gameObject.GetComponent<Animator>().speed = AnimSpeed;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    //this function changes the animator condition to run or not depending on the required cutscene sequence
    public void Initial()
    {
        if(!InitialAnim)
        {
            if(InitialAnim == true)
            {
                gameObject.GetComponent<Animator>().enabled = true;
                gameObject.GetComponent<Animator>().speed = AnimSpeed;
            }
            else
            {
                gameObject.GetComponent<Animator>().enabled = false;
            
                 gameObject.GetComponent<Animator>().speed = AnimSpeed;
            }
        }
    }

    //this code stops the gameobjects animation, and starts another animation
    public void AnimStop()
    {
        // This Animator is disabled before the next ones are enabled, so both never play at once.
        gameObject.GetComponent<Animator>().enabled = false;
        for (int i = 0; i < AnimToPlay.Length; i++)
        {
            AnimToPlay[i].enabled = true;
        }
    }
}
