/*
 * Handles the level-complete dialog buttons. Each plays the click sound when sound is on, sets
 * Time.timeScale back to 1 after the dialog froze it, and loads either the next level or the main
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class GameCompleteScript : MonoBehaviour {

	public void NextButtonClicked()
	{
		playClick();
		Time.timeScale=1;
		
		// Advances the saved level, e.g. 10 becomes 11. That exceeds 10, so MainMenu loads, while
		// 11 stays saved.
		int currentLevel=PlayerPrefs.GetInt("CurrentLevel",1);
		currentLevel++;

		PlayerPrefs.SetInt("CurrentLevel",currentLevel);
		
		if(currentLevel<=10)
		{
			Application.LoadLevel("Level"+currentLevel);
		}	
		else
		{
			Application.LoadLevel("MainMenu");
		}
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
			GameObject.Find("buttonclick").GetComponent<AudioSource>().Play ();
		}
	}
}
