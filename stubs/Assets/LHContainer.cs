// Stand-in for the lock and bomb puzzle asset: the puzzle itself is not rebuilt.
using UnityEngine;

namespace LHToolkit
{
    public class LHContainer : MonoBehaviour
    {
        /// <summary>Shows the puzzle's object.</summary>
        public void Activate()
        {
            gameObject.SetActive(true);
        }
    }
}
