using UnityEngine;

/// <summary>
/// Forwards trigger events from this child collider to the parent, which must have a Gang_Firing
/// component.
/// </summary>
public class Gang_Firing_Vision : MonoBehaviour
{
    GameObject Parent;

    // Use this for initialization
    void Start ()
    {
        Parent = transform.parent.gameObject;	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnTriggerEnter(Collider col)
    {
        Parent.GetComponent<Gang_Firing>().PlayerEnter(col);
    }
    void OnTriggerExit(Collider col)
    {
        Parent.GetComponent<Gang_Firing>().PlayerExit(col);
    }
}
