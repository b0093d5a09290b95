/*
 * Runs a parking zone. While the Player-tagged object stays inside this trigger, parkingImage
 * fills, and once it is full the buses snap onto this object's position and rotation, freeze as
 * kinematic, and the view switches to the parking camera. After 1.5 seconds the bus doors animate
 * open and three passenger children start walking along their splines. Leaving the trigger early
 * resets the fill. The static PassengerCount is reset in Start and checked every frame, and a flag
 * is set the first time it reaches 3.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;
public class FinalPositionScript : MonoBehaviour {
	private bool isInParkingPosition;
	private bool isReadyTostartParking;
	public Image parkingImage;
	public GameObject MainCamera;
	public GameObject ParkingCamera;
	public GameObject[] Buses;
	/// <summary>
	/// Static, so it is shared by all instances and writable from other scripts; Start sets it back
	/// to 0 whenever a scene holding this component loads.
	/// </summary>
	public static int PassengerCount;
	private bool isPassengerIsInTheBus;
public GameObject Characters;
	public GameObject[] busanim;
	//----------
	void Start()
	{PassengerCount = 0;
		isPassengerIsInTheBus = false;
		isInParkingPosition = false;
		isReadyTostartParking = false;
        
	}

	void Update()
	{
        
		// Adding deltaTime each frame fills the bar in about one second. The else branch runs on
		// the first frame the bar reads full, and isReadyTostartParking then blocks both branches
		// from running again.
		if(isInParkingPosition && parkingImage.fillAmount <1 && !isReadyTostartParking)
			parkingImage.fillAmount += Time.deltaTime; 
		else if(isInParkingPosition && !isReadyTostartParking)
		{
			ActivateParking();
		}
		// Runs once only. DriveBusAgain sets isPassengerIsInTheBus, which blocks later frames even
		// while PassengerCount stays at 3.
		if(PassengerCount == 3 && !isPassengerIsInTheBus) 
		{
			DriveBusAgain();

		}
		
	}

	void DriveBusAgain()
	{
		isPassengerIsInTheBus = true;
		
	} 
	 
	void ActivateParking()
	{
		parkingImage.fillAmount =0;
		isReadyTostartParking = true;
		
		foreach(GameObject  bus in Buses)
		{
			// Takes this object's x and z but keeps the bus's own y, so only the horizontal
			// placement snaps.
			bus.transform.position = new Vector3(transform.position.x,bus.transform.position.y,transform.position.z);
			bus.transform.rotation = transform.rotation;
			// A kinematic body is no longer moved by physics, so the bus holds the parked pose.
			bus.GetComponent<Rigidbody>().isKinematic=true;
			
		}
		MainCamera.SetActive(false);
		ParkingCamera.SetActive(true);
		
		transform.GetChild(0).gameObject.SetActive(false);
		
		//add passengers
		Invoke("DoorOpenButtonClicked",1.5f);
	}

	public  void DoorOpenButtonClicked()
	{
		
		// On each door Animator, close is cleared before open is set.
		foreach(GameObject bus in busanim)
		{
			
			
			bus.GetComponent<Animator>().SetBool("close",false);
			bus.GetComponent<Animator>().SetBool("open",true);
			
		}
		//After few seconds passenger Walk will start
		Characters.SetActive(true);
		// Expects a direct child named Characters with at least three children, each carrying a
		// splineMove and an Animator with a walk bool. Indices 0 to 2 are fixed.
		GameObject passengers = transform.FindChild("Characters") .gameObject;
		passengers.transform.GetChild(0).GetComponent<SWS.splineMove>().enabled=true;
		passengers.transform.GetChild(1).GetComponent<SWS.splineMove>().enabled=true;
		passengers.transform.GetChild(2).GetComponent<SWS.splineMove>().enabled=true;
		passengers.transform.GetChild(0).GetComponent<Animator>().SetBool("walk",true);
		passengers.transform.GetChild(1).GetComponent<Animator>().SetBool("walk",true);
		passengers.transform.GetChild(2).GetComponent<Animator>().SetBool("walk",true);
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Only colliders tagged Player count; anything else entering is ignored.
		if(other.GetComponent<Collider>().tag.Equals("Player"))
		{
			isInParkingPosition = true;
			parkingImage.gameObject.SetActive(true);
		}
		
	}
	
	void OnTriggerExit(Collider other)
	{	
		if(other.GetComponent<Collider>().tag.Equals("Player"))
			
		{
			// Leaving resets the fill to 0, so the full second must be spent inside the zone in
			// one stay.
			isInParkingPosition = false;
			parkingImage.fillAmount =0;
			parkingImage.gameObject.SetActive(false);
		}
	}

}
