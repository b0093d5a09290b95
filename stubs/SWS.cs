// Stand-in for the waypoint asset's splineMove (namespace SWS), an outside asset that can't be had
// here: a passenger walks its path while it is enabled, which the engine stand-in prints.
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour { }
}
