/*
 * Shows the level grid with locks. All ten levels start locked and unclickable, then the first
 * totalLevels of them, capped at 10, are unlocked. Picking one saves it and loads bus selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour {

	public GameObject[] locks;
	public GameObject[] levels;
	
	// Use this for initialization
	void Start () {
		
		// Resets the timescale, which a level's end dialog leaves at 0.
		Time.timeScale=1;
		
		int total=PlayerPrefs.GetInt("totalLevels",1);
		
		// Both locks and levels need at least ten entries.
		for(int i=0;i<10;i++)
		{
			locks[i].SetActive(true);
			levels[i].GetComponent<Button>().enabled=false;
		}
		
		for(int i=0;i<total && i<10;i++)
		{
			locks[i].SetActive(false);
			levels[i].GetComponent<Button>().enabled=true;
		}
		
	}
	
	public void LevelButtonClicked(int level)
	{
		playClick();
		// Button indices are 0-based while CurrentLevel is 1-based, so button 0 saves level 1.
		PlayerPrefs.SetInt("CurrentLevel",level+1);
        GameObject.Find("Loading").GetComponent<Image>().enabled = true;
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial ();
        
        Application.LoadLevel("BusSelection");

    }
	
	public void BackButtonClicked()
	{
		playClick();
		BGScript.BGG=true;
		Application.LoadLevel("MainMenu");
	}
	
	void playClick()
	{
		if(PlayerPrefs.GetInt("Sound",1)==1)
		{
			GameObject.Find("buttonclick").GetComponent<AudioSource>().Play ();
		}
	}
}
