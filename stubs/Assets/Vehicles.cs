// Stand-in for the vehicle assets (the EVP vehicle physics kit and the standard assets' car and
// waypoint scripts): components that the scripts only switch on and off, and the car's top speed.
using UnityEngine;

namespace EVP
{
    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target;
        public Transform targetFixedPosition;
    }

    public class VehicleStandardInput : MonoBehaviour { }
    public class VehicleController : MonoBehaviour { }
    public class VehicleViewConfig : MonoBehaviour { }
    public class VehicleAudio : MonoBehaviour { }
    public class VehicleTireEffects : MonoBehaviour { }
}

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour
    {
        public float MaximumSpeed;
    }

    public class CarAIControl : MonoBehaviour { }
    public class CarAudio : MonoBehaviour { }
}

namespace UnityStandardAssets.Utility
{
    public class WaypointProgressTracker : MonoBehaviour { }
}
