using UnityEngine;

/// <summary>
/// AnimEnd is called by an animation event. Activation happens before deactivation, so an object in
/// both arrays ends up inactive.
/// </summary>
public class CutSceneAnim : MonoBehaviour {

    //Array of gameobbt that needs to be activated after anim finishes
    public GameObject[] ObjectToactivate;

    //Array of gameobbt that needs to be deactivated after anim finishes
    public GameObject[] ObjectToDeactivate;

	// Use this for initialization
	void Start () {
      
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    //Excecuted at anim event call
    public void AnimEnd()
    {
        //Activate
        for (int i = 0; i < ObjectToactivate.Length; i++)
        {
            ObjectToactivate[i].SetActive(true);
        }

        //Deactivate
        for (int i = 0; i < ObjectToDeactivate.Length; i++)
        {
            ObjectToDeactivate[i].SetActive(false);
        }
    }
}
