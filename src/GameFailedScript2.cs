/*
 * Trigger that fails the level when the Player enters it, unless the level has already ended.
 */
using UnityEngine;
using EVP;
public class GameFailedScript2 : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{ 
		if (other.GetComponent<Collider>().tag.Equals("Player") && !GameplayScript.isGameComplete) {
						// SelectedBus is 1-based, so bus 1 maps to vehicles[0]. FreezeAll stops
						// that bus before the fail sequence starts.
						int selectedBus= PlayerPrefs.GetInt ("SelectedBus", 1);


						FindObjectOfType<VehicleManager> ().vehicles [selectedBus - 1].GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;

						FindObjectOfType<GameplayScript> ().HideGameButtons ();
						FindObjectOfType<GameplayScript> ().ShowGameOver ();

				}
	}
}
