/*
 * Shows the Prompt object when a body tagged Player collides with this one; an already active
 * prompt is left as it is.
 */
using UnityEngine;

public class OnCollision : MonoBehaviour {

    public GameObject Prompt;
	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnCollisionEnter( Collision col)
    {
        if(col.gameObject.tag == "Player")
        {
            if (!Prompt.activeInHierarchy)
            {
                Prompt.SetActive(true);
            }
        }
    }
}
