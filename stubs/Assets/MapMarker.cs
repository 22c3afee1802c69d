// Stand-in for the minimap asset's marker: only whether it is shown.
using UnityEngine;

public class MapMarker : MonoBehaviour
{
    public bool isActive = true;
}
