// Stand-in for the vehicle physics asset's VehicleManager (namespace EVP), an outside asset that
// can't be had here: only the list of the scene's buses that GameFailedScript2 reads.
using UnityEngine;

namespace EVP
{
	public class VehicleManager : MonoBehaviour
	{
		public GameObject[] vehicles;
	}
}
