//==============================================================================
//                         M I N I M A P   P R O   
//                                  v1.3.2
//==============================================================================
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
[AddComponentMenu("MiniMap/Marker Group")]
public class MarkerGroup : MonoBehaviour
{
	private RectTransform _rectTransform;
	/// <summary>
	/// Fetches the RectTransform on first access and caches it; RequireComponent ensures one
	/// exists.
	/// </summary>
	public RectTransform MarkerGroupRect
	{
		get
		{
			// Unity's overloaded bool check also treats a destroyed component as missing, so it is
			// fetched again.
			if (!_rectTransform) {
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
}
