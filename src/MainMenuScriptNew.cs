/*
 * Runs the main menu. On start it resets time, initializes Unity Ads, hides the rate and exit
 * dialogs, and shows the rate dialog on every third menu load until the player rates. Escape or
 * the quit button opens the exit dialog, which first shows an ad if one is ready. Later and No
 * play a close animation, then Invoke a hide method 1.5 s later that restores the menu buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainMenuScriptNew : MonoBehaviour {

	public GameObject MainMenuButtons;
	public GameObject RateUsDialog;
	public GameObject ExitDialog;
	public Animator exitAnim;
	public Animator rateAnimBack;



	// Use this for initialization
	void Start () {



		Time.timeScale = 1;
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		RateUsDialog.SetActive(false);
		ExitDialog.SetActive(false);
		MainMenuButtons.SetActive(true);

		// The counter starts at 1 and rises by one each load, so the rate dialog shows on loads 3,
		// 6, 9 and so on. AlreadyRated defaults to 0.
		int showRateUs = PlayerPrefs.GetInt("ShowRateDialog",1);

		int alreadyRated = PlayerPrefs.GetInt ("AlreadyRated");

		if(alreadyRated==0 && showRateUs%3==0)
		{
			ShowRateDialog();
		}

		showRateUs++;

		PlayerPrefs.SetInt ("ShowRateDialog",showRateUs);
		

	}


	public void PlayButtonClicked()
	{
		playClick ();
		Application.LoadLevel ("LevelSelection");
	}
	
	
	void Update()
	{
		// Pressing Escape again while the exit dialog is open calls ShowExitDialog again, which
		// can show another ad.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ShowExitDialog();
		}
	}
	
	//-----------RateDialog---------
	public void ShowRateDialog()
	{		
		RateUsDialog.SetActive(true);
		MainMenuButtons.SetActive(false);
	}
	
	
	public void LikeButtonClicked()
	{
		playClick();
		// Saving AlreadyRated as 1 stops Start from offering the dialog again.
		PlayerPrefs.SetInt("AlreadyRated",1);
		RateUsDialog.SetActive(false);
		MainMenuButtons.SetActive(true);
		
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.offroad.busdrive");
	}
	
	public void LaterButtonClicked()
	{
		playClick();
		rateAnimBack.SetBool("close",true);
		// Invoke runs on scaled time, which Start set to 1, so the close animation plays before
		// the dialog hides.
		Invoke("hideRateUsdialog",1.5f);
		
	}
	public void hideRateUsdialog()
	{
		RateUsDialog.SetActive(false);
		MainMenuButtons.SetActive(true);
	}
	//-----------ExitDialog---------
	public void ShowExitDialog()
	{
		
		if(Advertisement.IsReady())
		{
			Advertisement.Show();
		}
		MainMenuButtons.SetActive(false);
		ExitDialog.SetActive(true);
	}
	
	public void YesButtonClicked()
	{
		playClick();
		// Application.Quit has no effect in the editor.
		Application.Quit();
	}
	
	public void NoButtonClicked()
	{
		playClick();
		exitAnim.SetBool("close",true);
		Invoke("hideExitDialog",1.5f);
		
	}
	
	public void hideExitDialog()
	{
		ExitDialog.SetActive(false);
		MainMenuButtons.SetActive(true);
		
	}
	
	public void QuitButtonClicked()
	{
		playClick();
		ShowExitDialog();
	}
	
    
	public void MoreAppsButtonClicked()
	{
		playClick();
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	
	void playClick()
	{
		if(PlayerPrefs.GetInt("Sound",1)==1)
		{
			GameObject.Find("buttonclick").GetComponent<AudioSource>().Play ();
		}
	}

}
