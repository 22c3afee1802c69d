using UnityEngine;

public class BloodSplash : MonoBehaviour {
	public GameObject BloodSplash_Obj;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Fires on every disable, including when the object is destroyed.
	/// </summary>
	void OnDisable(){
		Instantiate (BloodSplash_Obj, gameObject.transform.position, Quaternion.identity);
	}
}
