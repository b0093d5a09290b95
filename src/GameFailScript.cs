/*
 * Fills in the level-failed dialog when it starts and handles its restart and home buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameFailScript : MonoBehaviour {

	
	public Text coinText;
	public GameObject feul,Watch;
	// Use this for initialization
	void Start () {

		// Reads the coins gathered this run. The key has no default here, so a missing key shows
		// 0.
		int myCoins =PlayerPrefs.GetInt("coinText");
		coinText.text = myCoins+"/";		
		// Shows the fuel icon when the tank is empty and the watch icon when time ran out. Both
		// can show at once. GameplayScript copies the remaining time into LevelTime only on
		// timeout.
		if(FindObjectOfType<GameplayScript>().feulUI.fillAmount<=0)
		{
			feul.SetActive(true);
		}
		
		if(FindObjectOfType<GameplayScript>().LevelTime<=0)
		{
			Watch.SetActive(true);
		}
		
		
		
	}




	public void RestartButtonClicked()
	{
		playClick();
		Time.timeScale=1;
		// Reloads the current scene by index, so the level starts over from GameplayScript.Awake.
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void HomeButtonClicked()
	{
		playClick();
		if(Advertisement.IsReady())
		{
			Advertisement.Show();
		}
		Time.timeScale=1;
		BGScript.BGG=true;
		Application.LoadLevel("MainMenu");
	}

	void playClick()
	{
		if(PlayerPrefs.GetInt("Sound",1)==1)
		{
			print ("Sound is wroking.");
			GameObject.Find("buttonclick").GetComponent<AudioSource>().Play ();
		}
	}
	
}
