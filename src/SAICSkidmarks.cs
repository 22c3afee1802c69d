/*
 * Keeps a fixed-size ring of skid mark sections and rebuilds one mesh from them in any frame where
 * sections were added. AddSkidMark stores a section and returns its running number. The caller
 * passes that number back as lastIndex for the next section, so sections chain into a strip, and
 * -1 starts a new strip. LateUpdate turns each section whose predecessor is still stored into a
 * quad of two triangles, with vertex alpha taken from intensity.
 */
using UnityEngine;

public class SAICSkidmarks : MonoBehaviour
{
	// Contains the mark sections
	private class markSection {
		public float intensity				= 0.0F;
		public int lastIndex				= 0;
		public Vector3 pos					= Vector3.zero;
		public Vector3 normal				= Vector3.zero;
		public Vector4 tangent				= Vector4.zero;
		public Vector3 posl					= Vector3.zero;
		public Vector3 posr					= Vector3.zero;
	}
	
	/// <summary>
	/// Ring capacity. A section's slot is its number modulo maxMarks, so section 1024 overwrites
	/// slot 0.
	/// </summary>
	public int maxMarks						= 1024;
	public float markWidth					= 0.275f;
	public float groundOffset				= 0.02f;
	public float minDistance				= 0.1f;
	private int indexShift					= 0;
	/// <summary>
	/// Counts every section ever added and is never reset, so it keeps growing past maxMarks.
	/// </summary>
	private int numMarks					= 0;
	private markSection[] skidmarks;
	private bool updated					= false;
	
	void Start()
	{
		// So the world position of the skidmarks are the correct
		if (transform.position != Vector3.zero) {
			transform.position = Vector3.zero;
		}
	}

	void Awake()
	{
		// Initialize the markSection array
		skidmarks = new markSection[maxMarks];
		for (var i = 0; i < maxMarks; i++) {
			skidmarks[i] = new markSection();
		}
		// Make sure the mesh filter has a mesh
		if ( GetComponent<MeshFilter>().mesh == null ) {
			GetComponent<MeshFilter>().mesh = new Mesh();
		}
	}
	
	// Add a new skidmark section
	public int AddSkidMark ( Vector3 pos, Vector3 normal, float intensity, int lastIndex ) {
		// Intensity above 1 is clamped to 1. A negative value stores nothing and returns -1,
		// which, passed back as lastIndex, begins a new strip.
		if (intensity > 1.0f) {
			intensity = 1.0f;
		}
		if (intensity < 0.0f) {
			return -1;
		}
		// Next free slot in the markSection array.
		markSection curSection = skidmarks[numMarks % maxMarks];
		// Raised along the normal by groundOffset so the mark sits just above the surface.
		curSection.pos = pos + normal * groundOffset;
		curSection.normal = normal;
		curSection.intensity = intensity;
		curSection.lastIndex = lastIndex;


		if (lastIndex != -1) {
			markSection lastSection = skidmarks[lastIndex % maxMarks];

			Vector3 dir = (curSection.pos - lastSection.pos);
			// The sideways direction is at right angles to both travel and the normal. Each edge
			// sits half of markWidth to one side, which is 0.1375 with the default 0.275.
			Vector3 xdir = Vector3.Cross (dir, normal).normalized;
			curSection.posl = curSection.pos + xdir * markWidth * 0.5f;
			curSection.posr = curSection.pos - xdir * markWidth * 0.5f;

			curSection.tangent = new Vector4 (xdir.x, xdir.y, xdir.z, 1.0f);
			// The first section of a trail has no direction of its own, so it takes this section's
			// tangent for its edge points.
			if (lastSection.lastIndex == -1) {
				lastSection.tangent = curSection.tangent;
				lastSection.posl = lastSection.pos + xdir * markWidth * 0.5f;
				lastSection.posr = lastSection.pos - xdir * markWidth * 0.5f;
			}
		}
		
		numMarks++;
		updated = true;

		// Returns the running number, not the slot.
		return numMarks - 1;
	}

	void LateUpdate()
	{
		// This is done in LateUpdate() to ensure all marks generated visible during a given frame appear together

		if ( updated == false ) return;
		updated = false;

		var mesh = GetComponent<MeshFilter>().mesh;
	    mesh.Clear();
	
	    int visibleMarks = 0;
		// Only the first min(numMarks, maxMarks) slots hold data. With numMarks 1030 and maxMarks
		// 1024, any section whose lastIndex is 6 or less is skipped.
		for (int i = 0; i < numMarks && i < maxMarks; i++) {
			if (skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks - maxMarks) {
				visibleMarks++;
			}
		}

	    // Each drawn section needs four vertices and six triangle indices. They are counted first
	    // so the arrays are sized exactly.
	    var vertices = new Vector3[visibleMarks*4];
	    var normals = new Vector3[visibleMarks*4];
	    var tangents = new Vector4[visibleMarks*4];
		var colors = new Color[visibleMarks*4];
	    var uvs = new Vector2[visibleMarks*4];
	    var tris = new int[visibleMarks*6];
	
		visibleMarks = 0;
		for (int i = 0; (i < numMarks && i < maxMarks) ; i++) {
			if (skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks - maxMarks) {
				markSection curSection = skidmarks[i];
				markSection lastSection = skidmarks[curSection.lastIndex % maxMarks];

				// The quad joins the predecessor's left and right edge points to this section's.
				vertices[visibleMarks * 4] = lastSection.posl;
				vertices[visibleMarks * 4 + 1] = lastSection.posr;
				vertices[visibleMarks * 4 + 2] = curSection.posl;
				vertices[visibleMarks * 4 + 3] = curSection.posr;

				normals[visibleMarks * 4] = lastSection.normal;
				normals[visibleMarks * 4 + 1] = lastSection.normal;
				normals[visibleMarks * 4 + 2] = curSection.normal;
				normals[visibleMarks * 4 + 3] = curSection.normal;

				tangents[visibleMarks * 4] = lastSection.tangent;
				tangents[visibleMarks * 4 + 1] = lastSection.tangent;
				tangents[visibleMarks * 4 + 2] = curSection.tangent;
				tangents[visibleMarks * 4 + 3] = curSection.tangent;

				colors[visibleMarks * 4] = new Color(0,0,0, lastSection.intensity);
				colors[visibleMarks * 4 + 1] = new Color(0,0,0, lastSection.intensity);
				colors[visibleMarks * 4 + 2] = new Color(0,0,0, curSection.intensity);
				colors[visibleMarks * 4 + 3] = new Color(0,0,0, curSection.intensity);

				// V runs from 0 to 1 along each quad, so the texture repeats once per section.
				uvs[visibleMarks * 4] = new Vector2(0.0f, 0.0f);
				uvs[visibleMarks * 4 + 1] = new Vector2(1.0f, 0.0f);
				uvs[visibleMarks * 4 + 2] = new Vector2(0.0f, 1.0f);
				uvs[visibleMarks * 4 + 3] = new Vector2(1.0f, 1.0f);

	            // Each quad becomes triangles (0,2,1) and (2,3,1). This order sets the winding,
	            // which decides which side faces the front.
	            tris[visibleMarks * 6] = visibleMarks * 4;
	            tris[visibleMarks * 6+2] = visibleMarks * 4 + 1;
	            tris[visibleMarks * 6+1] = visibleMarks * 4 + 2;
				tris[visibleMarks * 6+3] = visibleMarks * 4+ 2;
	            tris[visibleMarks * 6+5] = visibleMarks * 4 + 1;
	            tris[visibleMarks * 6+4] = visibleMarks * 4 + 3;
				visibleMarks++;
			}
		}
	
	    mesh.vertices = vertices;
	    mesh.normals = normals;
		mesh.tangents = tangents;
	    mesh.triangles = tris;
		mesh.colors = colors;
		mesh.uv = uvs;

	}
}
