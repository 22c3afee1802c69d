using UnityEngine;

/// <summary>
/// A trigger on a child object that feeds "Enemy" tagged colliders to the CompanionFire on its
/// parent.
/// </summary>
public class CompanionVision : MonoBehaviour {

    #region Variables

    private CompanionFire CompanionLook;

    #endregion

    // Use this for initialization
    void Start () {
        CompanionLook = transform.parent.GetComponent<CompanionFire>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}


    #region VisionControl


    //We are detecting the enemies only
    public void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Enemy")
        {
            CompanionLook.EnemiesInRange.Add(col.gameObject);
        }
    }

    //Enemy has left the detection range
    public void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            CompanionLook.EnemiesInRange.Remove(col.gameObject);
        }
    }
    #endregion
}
