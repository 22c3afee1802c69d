/*
 * Defines an empty component with no behaviour of its own.
 */
using UnityEngine;

public class Files_To_Finds : MonoBehaviour
{
	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}
