// Stand-in for Unity's Standard Assets (UnityStandardAssets.Utility), which are not served: only the
// waypoint classes the level manager names.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class WaypointCircuit : MonoBehaviour { }

    public class WaypointProgressTracker : MonoBehaviour
    {
        public WaypointCircuit circuit;
    }
}
