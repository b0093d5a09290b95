/*
 * Drives one level. It sets up checkpoints and the coin counter, counts down the timer and drains
 * fuel once the game has started, and ends in a fail or a complete sequence. Both endings set the
 * static isGameComplete, hide the driving buttons and play the panel animations. They then chain
 * Invoke calls: result image for 1 s, wait image for 2 s, an interstitial ad, then the dialog
 * after 0.7 s with Time.timeScale set to 0. Invoke runs on scaled time, so freezing time must come
 * last. GameFailedScript2 calls HideGameButtons and ShowGameOver directly.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;
public class GameplayScript : MonoBehaviour {
	public GameObject[] GameButtons;
	public static bool isGameStarted;
	public static bool isGameComplete;
	public GameObject[] failanim;
	public GameObject[] companim;
	public Text coinText;
	public Text TimeText; 
	public float LevelTime;
	private float currentTime;
	private int currentBus=1;
	public Image feulUI;
	public bool isfill;
	public GameObject GameCompleteDialog;
	public GameObject GameFailDialog;
	public Image gameComplete;
    public Image gameFail;
    public Image plzWait;
	public static int checkPointCount;
	public GameObject CheckPoints;
	// Use this for initialization
	void Awake () {
		GetComponent<GameplayScript> ().enabled = true;
		// Clears coins left from an earlier run, so GameFailScript and AddCash count only this
		// level's coins.
		PlayerPrefs.DeleteKey ("coinText");
		PlayerPrefs.GetInt ("coinText", 0);
		// Spawns the offroadEnv prefab loaded from a Resources folder.
		Instantiate (Resources.Load ("offroadEnv", typeof(GameObject)));

		checkPointCount = 0;
		// EnableNextCheckPoint rereads the index from PlayerPrefs, so whatever advances it must
		// save CheckPointCount before calling that method.
		PlayerPrefs.SetInt ("CheckPointCount", checkPointCount);
		// Only the first checkpoint child is activated here; later ones come from
		// EnableNextCheckPoint.
		CheckPoints.transform.GetChild (checkPointCount).gameObject.SetActive (true);
		coinText.text = "0";


	}


	void Start()
	{
		int soundflag = PlayerPrefs.GetInt ("Sound", 1);

		if (soundflag == 1) {
			GetComponent<GameplayScript> ().enabled = true;
			GameObject.Find ("Audio").SetActive (true);

		}
		else {
			// GameObject.Find only returns active objects, so Audio must be active when the scene
			// loads.
			GameObject.Find ("Audio").SetActive (false);
		}

		currentBus= PlayerPrefs.GetInt("SelectedBus",1);

		isGameStarted= false;
		isGameComplete=false;
		HideGameButtons();
		// The countdown runs on currentTime. LevelTime keeps the starting length until a timeout
		// copies the remaining time back.
		currentTime= LevelTime;
	}
	public  void EnableNextCheckPoint()
	{
		checkPointCount = PlayerPrefs.GetInt ("CheckPointCount");
		CheckPoints.transform.GetChild (checkPointCount).gameObject.SetActive (true);
	}
	public void HideGameButtons()
	{
		//for loop to hide gamebuttons
		foreach(GameObject button in GameButtons)
		{
			button.SetActive(false);
		}
	}
	
	public void ShowGameButtons()
	{
		// Setting isGameStarted is what lets the Update timer and fuel drain run.
		isGameStarted = true;
		//for loop to show gamebuttons
		
		foreach(GameObject button in GameButtons)
		{
			button.SetActive(true);
		}
		
		// The buttons hidden depend on the saved Controls mode 1, 2 or 3. Indices are fixed, so
		// GameButtons needs at least 13 entries in the expected order. Any other value leaves
		// every button shown.
		int controllsValue = PlayerPrefs.GetInt("Controls",1);
		
		if(controllsValue==1)
		{
			//disable forward and Reverse
			GameButtons[2].SetActive(false);
			GameButtons[12].SetActive(false);
			
		}
		else if(controllsValue==2)
		{
			//disable Right and Left button
			GameButtons[1].SetActive(false);
			GameButtons[0].SetActive(false);
			GameButtons[12].SetActive(false);
			
		}else if(controllsValue==3)
		{
			GameButtons[1].SetActive(false);
			GameButtons[0].SetActive(false);
			GameButtons[2].SetActive(false);
			GameButtons[4].SetActive(false);
        }

	}

	
	// Update is called once per frame
	void Update () {
		
		// Timer and fuel run only after ShowGameButtons and while the game is not paused.
		if(isGameStarted && currentTime>0 && !PauseMenuScript.isGamePaused)
		{
			currentTime-=Time.deltaTime;
			
			TimeText.text=ToMinuteSeconds(currentTime);
			
			if(!isfill)
			{
				
				// Drains 1% of the tank per second, e.g. a full bar empties in 100 seconds.
				feulUI.fillAmount-=0.01f*Time.deltaTime;
			}
			else
			{
				// Refills a whole bar per second, e.g. 0.4 reaches full in about 0.6 s. Image
				// clamps fillAmount at 1, so the equality test ends the refill.
				feulUI.fillAmount+=Time.deltaTime;
				if(feulUI.fillAmount==1)
				{
					isfill=false;
				}
			}
		}
		else if(isGameStarted && !isGameComplete &&  currentTime<=0 && !PauseMenuScript.isGamePaused)
		{
			// Runs once, because ShowGameOver sets isGameComplete. The zero or negative remaining
			// time goes into LevelTime for GameFailScript to check.
			LevelTime=currentTime;
			ShowGameOver();
		}
		// Independent of the timer, start and pause checks. isGameComplete keeps it from firing
		// twice.
		if(feulUI.fillAmount<=0 && !isGameComplete)
		{
			
			ShowGameOver();
		}
	}

	public void ShowGameOver()
    {
       
        gameFail.enabled = true;
        if (PlayerPrefs.GetInt("Sound", 1) == 1) {
            GameObject.Find("BGSound").GetComponent<AudioSource>().Stop();
            GameObject.Find("LevelFailSound").GetComponent<AudioSource>().Play();
        }

       
        // Setting this stops Update and GameFailedScript2 from calling ShowGameOver again.
        isGameComplete = true;
		HideGameButtons();
		
		foreach(GameObject fail in failanim)
		{
			fail.GetComponent<Animator>().SetBool("Show",true);
			
		}
        Invoke("Wait_Img_Fun", 1f);
	}
    void Wait_Img_Fun()
    {
        gameFail.enabled = false;
        plzWait.enabled = true;
        Invoke("ShowAdGameOver", 2f);
    }
   void ShowAdGameOver()
    {
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        Invoke("GameOVER_Dialouge", 0.7f);
    }
    void GameOVER_Dialouge()
    {
        plzWait.enabled = false;
        GameFailDialog.SetActive(true);
        // Time freezes only after every Invoke in the chain has fired.
        Time.timeScale = 0;
    }
	public void ShowGameComplete()
    {
       
        gameComplete.enabled = true;
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            GameObject.Find("BGSound").GetComponent<AudioSource>().Stop();
            GameObject.Find("Audio").SetActive(false);
            GameObject.Find("LevelCompleteSound").GetComponent<AudioSource>().Play();
        }
		//unlock next level
		
		int totalLevels=PlayerPrefs.GetInt("totalLevels",1);
		
		// Unlocks the next level only when the highest unlocked level is completed. For example,
		// CurrentLevel 3 with totalLevels 3 raises totalLevels to 4, while replaying level 1
		// changes nothing.
		int currentLevels=PlayerPrefs.GetInt("CurrentLevel",1);
		
		if(currentLevels==totalLevels)
		{
			totalLevels++;
			
			PlayerPrefs.SetInt("totalLevels",totalLevels);
			
		}
		
		isGameComplete=true;
		
		HideGameButtons();
		
		foreach(GameObject complete in companim)
		{
			complete.GetComponent<Animator>().SetBool("Show",true);
			
		}
		
		// A LevelN scene pays N times 1000. Scenes not named Level1 to Level10 skip AddCash.
		if(Application.loadedLevelName.Equals("Level1"))
		{	AddCash(1000);
			
			
		}
		else if(Application.loadedLevelName.Equals("Level2"))
		{
			AddCash(2000);
			
		}
		else if(Application.loadedLevelName.Equals("Level3"))
		{	AddCash(3000);
			
			
		}	else if(Application.loadedLevelName.Equals("Level4"))
		{	AddCash(4000);
			
		}
		else if(Application.loadedLevelName.Equals("Level5"))
		{	AddCash(5000);
			
		}	else if(Application.loadedLevelName.Equals("Level6"))
		{	AddCash(6000);
			
		}
		else if(Application.loadedLevelName.Equals("Level7"))
		{	AddCash(7000);
			
			
		}
		else if(Application.loadedLevelName.Equals("Level8"))
		{	AddCash(8000);
			
			
		}else if(Application.loadedLevelName.Equals("Level9"))
		{	AddCash(9000);
			
			
		}
		else if(Application.loadedLevelName.Equals("Level10"))
		{	AddCash(10000);
			
			
		}     
        Invoke("Wait_Img_Fun2", 1f);
    }
    void Wait_Img_Fun2()
    {
        gameComplete.enabled = false;
        plzWait.enabled = true;
        Invoke("ShowADGameComplete", 2f);
    }
   void ShowADGameComplete()
    {
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        Invoke("GameComplete_Dialouge", 0.7f);
    }
    void GameComplete_Dialouge()
    {
        plzWait.enabled = false;
        GameCompleteDialog.SetActive(true);
        Time.timeScale = 0;
    }
	/// <summary>
	/// Adds the reward plus this run's coins to the saved UserCash, then zeroes the coins so they
	/// are not added twice. For example, 500 cash with a 3000 reward and 150 coins saves 3650.
	/// </summary>
	void AddCash(int cashWin)
	{
		int myCash = PlayerPrefs.GetInt("UserCash");
		int coinsCollected = PlayerPrefs.GetInt("coinText");
		
		myCash+= cashWin;//add the win amount in the cash
		
		myCash+=coinsCollected;//add the available coins
		
		PlayerPrefs.SetInt("UserCash",myCash);
		
		PlayerPrefs.SetInt("coinText",0);
	}
	
	/// <summary>
	/// Truncates to whole seconds and pads seconds to two digits, e.g. 125.7 gives 2 : 05 and 59.9
	/// gives 0 : 59.
	/// </summary>
	string ToMinuteSeconds(float time)
	{
		int minutes = ((int)time)/60;
		int seconds=((int)time)%60;
		
		if(seconds<10)
		{
			return minutes+" : 0"+seconds;
		}
		else
		{
			return minutes+" : "+seconds;
		}
	}
}
