// Stand-in for the EasyTween UI tween asset: no animation, the object is opened or closed at once.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    /// <summary>Opens a closed object (activates it) and closes an open one (deactivates it).</summary>
    public void OpenCloseObjectAnimation()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
