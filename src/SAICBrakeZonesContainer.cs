using UnityEngine;
using System.Collections.Generic;

public class SAICBrakeZonesContainer : MonoBehaviour {
	// Brake Zones container script.
	// Just create an empty in your scene and add this script to it.
	// Then add all the brake zones you have in your scene.
	public List<Transform>				brakeZones = new List<Transform>();
	
	void OnDrawGizmos () {
		// Draws the gizmos (box) around all the brake zones in the editor.
		for(int i = 0; i < brakeZones.Count; i++) {
			// Each zone needs a BoxCollider. The matrix draws the box in the zone's local space,
			// so the zone's rotation and scale apply.
			Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
			Gizmos.color = new Color(1, 0, 0, 0.25F);
			Vector3 size = brakeZones[i].GetComponent<BoxCollider>().size;
			Gizmos.DrawCube(Vector3.zero, size);
		}
	}
}
