/*
 * Runs the example host as xUnit tests. Each test's constructor sends Console output to a
 * StringWriter, clears the static pause flag and starts a fresh run at MainMenu. Play feeds
 * commands through Program.Command and returns only the text printed during that call, so
 * assertions match the printed trace of sounds, prefs, shown objects and scenes. Timing checks
 * rely on each wait running round(seconds / 0.02) frames, with one more frame after every other
 * command.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a run of the example host from MainMenu, driven by typed commands.</summary>
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own writer.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		// Output is redirected before Start so that even the first scene's print lands in this
		// writer.
		Console.SetOut(output);
		// Engine.Reset leaves this flag alone, so a test that pauses would otherwise leak into the
		// next.
		PauseMenuScript.isGamePaused = false;
		Program.Start();
	}

	string Play(params string[] commands)
	{
		// Marking the length first keeps earlier output out of the returned text.
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands)
			Program.Command(command);
		return output.ToString().Substring(from);
	}

	static GameObject Find(string name)
	{
		return Engine.FindAny(name);
	}

	static bool Shown(string name)
	{
		// Throws NullReferenceException when no object has that name.
		return Find(name).activeInHierarchy;
	}

	[Fact]
	public void RateDialogShowsOnTheThirdMenuStartAndNeverAfterLike()
	{
		// Start was the first menu start and this Back is the second, so the dialog stays hidden;
		// the next Back is the third.
		Play("PlayButtonClicked", "BackButtonClicked");
		Assert.False(Shown("RateUsDialog"));
		Play("PlayButtonClicked", "BackButtonClicked");
		Assert.True(Shown("RateUsDialog"));
		// AlreadyRated is stored before the dialog hides and the store page opens.
		Assert.EndsWith("AlreadyRated = 1\nRateUsDialog hidden\nMainMenuButtons shown\nopen https://play.google.com/store/apps/details?id=com.example.offroad.busdrive\n", Play("LikeButtonClicked"));
		// Menu starts four to six don't bring the dialog back once AlreadyRated is set.
		for (int start = 4; start <= 6; start++)
			Play("PlayButtonClicked", "BackButtonClicked");
		Assert.False(Shown("RateUsDialog"));
	}

	[Fact]
	public void LaterAndNoHideTheirDialogsAfterOneAndAHalfSecondsAndYesQuits()
	{
		// The click's frame plus 70 frames puts the clock 1.42 s after the click, short of 1.5;
		// the next 10 frames reach 1.62, and the hide lands in between.
		Play("ShowRateDialog", "LaterButtonClicked", "wait 1.4");
		Assert.True(Shown("RateUsDialog"));
		Assert.EndsWith("RateUsDialog hidden\nMainMenuButtons shown\n", Play("wait 0.2"));
		// Equal rather than EndsWith pins the whole order: ad first, then the buttons swap for the
		// dialog.
		Assert.Equal("ad shown\nMainMenuButtons hidden\nExitDialog shown\n", Play("key Escape"));
		Play("NoButtonClicked", "wait 1.4");
		Assert.True(Shown("ExitDialog"));
		Assert.EndsWith("ExitDialog hidden\nMainMenuButtons shown\n", Play("wait 0.2"));
		Play("QuitButtonClicked");
		Assert.True(Shown("ExitDialog"));
		// YesButtonClicked ends in Application.Quit, which sets Engine.quit and would stop Main's
		// loop.
		Assert.EndsWith("quit\n", Play("YesButtonClicked"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MoreAppsOpensTheDeveloperPageWithAClickThatSoundZeroSilences()
	{
		Assert.Equal("sound buttonclick plays\nopen https://play.google.com/store/apps/developer?id=Example+Studio\n", Play("MoreAppsButtonClicked"));
		// With Sound at 0 the click sound is skipped, but the link still opens.
		Play("set Sound 0");
		Assert.DoesNotContain("sound", Play("MoreAppsButtonClicked"));
	}

	[Fact]
	public void PlayOpensLevelSelectionWhereLocksFollowTotalLevelsAndBackOpensTheMenu()
	{
		// With totalLevels 3, locks 1 to 3 are hidden and their buttons enabled; locks 4 to 10
		// stay shown.
		Play("set totalLevels 3", "PlayButtonClicked");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		for (int level = 1; level <= 10; level++)
		{
			Assert.Equal(level > 3, Shown("Lock" + level));
			Assert.Equal(level <= 3, Find("LevelButton" + level).GetComponent<Button>().enabled);
		}
		// BGG is cleared first so the assertion proves Back sets it.
		BGScript.BGG = false;
		Play("BackButtonClicked");
		Assert.True(BGScript.BGG);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ALevelButtonStoresItsLevelAndOpensBusSelectionAfterAnInterstitial()
	{
		// Button argument 2 stores CurrentLevel 3, and the Loading image, interstitial and scene
		// load come in that order.
		Assert.EndsWith("CurrentLevel = 3\nLoading Image enabled\ninterstitial shown\nscene BusSelection\n", Play("PlayButtonClicked", "LevelButtonClicked 2"));
	}

	[Fact]
	public void LevelLoadClearsTheCoinsShowsTheFirstCheckPointAndHidesTheButtons()
	{
		// GetInt with default -1 returning -1 shows the level load deleted coinText.
		Play("set coinText 7", "load Level1");
		Assert.Equal(-1, PlayerPrefs.GetInt("coinText", -1));
		// Instantiate names a copy after its original plus "(Clone)", so this looks for a copy of
		// an object named offroadEnv.
		Assert.NotNull(Find("offroadEnv(Clone)"));
		Assert.True(Shown("CheckPoint1"));
		Assert.False(Shown("CheckPoint2"));
		Assert.Equal("0", Find("coinText").GetComponent<Text>().text);
		Assert.False(Shown("GameButton1"));
		Assert.True(Shown("Audio"));
		// Sound 0 then a reload leaves the Audio object hidden.
		Play("set Sound 0", "load Level1");
		Assert.False(Shown("Audio"));
	}

	/// <summary>
	/// Each row pairs a Controls value with the buttons it hides; "" splits to one empty entry that
	/// matches no button, so 4 hides none.
	/// </summary>
	[Theory]
	[InlineData(1, "3 13")]
	[InlineData(2, "1 2 13")]
	[InlineData(3, "1 2 3 5")]
	[InlineData(4, "")]
	public void ControlsHideTheirButtonsWhenTheLevelStarts(int controls, string hidden)
	{
		Play("load Level1", "set Controls " + controls, "ShowGameButtons");
		for (int button = 1; button <= 13; button++)
			Assert.Equal(!hidden.Split(' ').Contains(button.ToString()), Shown("GameButton" + button));
	}

	[Fact]
	public void TheTimerAndTankRunOnlyOnceStartedAndNotPaused()
	{
		// Without ShowGameButtons the fuel stays full.
		Play("load Level3", "wait 1");
		GameplayScript game = UnityEngine.Object.FindObjectOfType<GameplayScript>();
		Assert.Equal(1, game.feulUI.fillAmount);
		// The ShowGameButtons frame plus 2735 wait frames make 54.72 s: Level3's 180 s leave
		// 125.28, shown as 2 : 05, and fuel falls 0.01 per second to 1 - 0.5472.
		Play("ShowGameButtons", "wait 54.7");
		Assert.Equal("2 : 05", game.TimeText.text);
		Assert.Equal(1 - 0.01 * 54.72, game.feulUI.fillAmount, 3);
		// Ten paused seconds change neither timer nor fuel.
		PauseMenuScript.isGamePaused = true;
		Play("wait 10");
		Assert.Equal("2 : 05", game.TimeText.text);
		Assert.Equal(1 - 0.01 * 54.72, game.feulUI.fillAmount, 3);
		PauseMenuScript.isGamePaused = false;
		// Ten more unpaused seconds take 125.28 to 115.28, shown as 1 : 55.
		Play("wait 10");
		Assert.Equal("1 : 55", game.TimeText.text);
	}

	[Fact]
	public void RefillingStopsWhenTheTankIsFull()
	{
		Play("load Level1", "ShowGameButtons", "wait 10");
		GameplayScript game = UnityEngine.Object.FindObjectOfType<GameplayScript>();
		// After 10 s the tank is near 0.9; one second of refill ends with isfill cleared and the
		// fill short of 1.
		game.isfill = true;
		Play("wait 1");
		Assert.False(game.isfill);
		Assert.InRange(game.feulUI.fillAmount, 0.99f, 0.9999f);
	}

	/// <summary>
	/// Level1's 60 s timer runs out before its 100 s of fuel, so WatchIcon shows; Level2's 120 s
	/// outlast the fuel, so FeulIcon shows by 105 s.
	/// </summary>
	[Theory]
	[InlineData("Level1", 65, "WatchIcon", "FeulIcon")]
	[InlineData("Level2", 105, "FeulIcon", "WatchIcon")]
	public void GameOverShowsItsCauseInTheFailDialog(string level, int seconds, string cause, string other)
	{
		Play("load " + level, "ShowGameButtons", "wait " + seconds);
		Assert.True(Shown(cause));
		Assert.False(Shown(other));
		// The fail dialog leaves time frozen.
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void TheFailSequenceKeepsItsOrderAndTimingAndRestartReloadsTheLevel()
	{
		Play("load Level4", "set coinText 4");
		// From the click, the clock reads 0.92 s here, then 1.12, 3.12 and 3.82, so each step
		// lands inside its window: image swap, interstitial, then dialog with timeScale 0.
		Assert.Contains("FailAnim animator Show = True", Play("ShowGameOver", "wait 0.9"));
		Assert.EndsWith("gameFail Image disabled\nplzWait Image enabled\n", Play("wait 0.2"));
		Assert.EndsWith("interstitial shown\n", Play("wait 2"));
		Assert.EndsWith("plzWait Image disabled\nGameFailDialog shown\ntimeScale 0\n", Play("wait 0.7"));
		// The 4 coins set before the game over show in the fail dialog.
		Assert.Equal("4/", Find("FailCoins").GetComponent<Text>().text);
		Assert.Contains("timeScale 1\nscene Level4\n", Play("RestartButtonClicked"));
	}

	[Fact]
	public void CompletingTheNewestLevelUnlocksTheNextAndPaysItsRewardWithTheCoinsOnce()
	{
		// CurrentLevel equals totalLevels, so completing Level3 unlocks level 4; UserCash goes
		// from unset to 3005 with 5 coins in hand, then the coins are cleared.
		Play("set totalLevels 3", "set CurrentLevel 3", "load Level3", "set coinText 5");
		Assert.Contains("CompleteAnim animator Show = True\nPlayerPrefs UserCash = 3005\nPlayerPrefs coinText = 0\n", Play("ShowGameComplete"));
		Assert.Equal(4, PlayerPrefs.GetInt("totalLevels"));
		Assert.EndsWith("gameComplete Image disabled\nplzWait Image enabled\ninterstitial shown\n", Play("wait 3.6"));
		Assert.EndsWith("plzWait Image disabled\nGameCompleteDialog shown\ntimeScale 0\n", Play("wait 0.2"));
		// Replaying Level1 leaves totalLevels at 4 and, with the coins now 0, raises UserCash by
		// 1000 to 4005.
		Play("set CurrentLevel 1", "load Level1", "ShowGameComplete");
		Assert.Equal(4, PlayerPrefs.GetInt("totalLevels"));
		Assert.Equal(4005, PlayerPrefs.GetInt("UserCash"));
	}

	[Fact]
	public void NextOpensTheNextLevelOrTheMenuAfterLevelTen()
	{
		// Next restores timeScale 1 and opens Level5; after Level10 it opens MainMenu.
		Play("set CurrentLevel 4", "load Level4", "ShowGameComplete", "wait 4", "NextButtonClicked");
		Assert.Equal("Level5", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Play("set CurrentLevel 10", "load Level10", "ShowGameComplete", "wait 4", "NextButtonClicked");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("ShowGameOver")]
	[InlineData("ShowGameComplete")]
	public void HomeShowsAnAdUnfreezesTimeAndOpensTheMenu(string end)
	{
		// Either ending shows an ad, unfreezes time and opens the menu.
		Play("load Level2", end, "wait 4");
		BGScript.BGG = false;
		Assert.Contains("ad shown\ntimeScale 1\nscene MainMenu\n", Play("HomeButtonClicked"));
		Assert.True(BGScript.BGG);
	}

	[Fact]
	public void EnableNextCheckPointShowsTheNamedCheckPointAndThrowsPastTheLast()
	{
		// CheckPointCount 1 shows CheckPoint2; count 3 indexes past the three checkpoints, and
		// Send prints the exception.
		Play("load Level1", "set CheckPointCount 1", "EnableNextCheckPoint");
		Assert.True(Shown("CheckPoint2"));
		Assert.Contains("exception in EnableNextCheckPoint: ArgumentOutOfRangeException", Play("set CheckPointCount 3", "EnableNextCheckPoint"));
	}

	[Fact]
	public void TheBayResetsWhenLeftAndParksTheBusesOnceFull()
	{
		// Leaving after 0.5 s resets the fill to 0; a full 1.1 s stay parks the buses, swaps
		// cameras, hides the marker and copies the bay's position and rotation.
		Play("load Level1", "enter FinalPosition", "wait 0.5", "exit FinalPosition", "wait 1");
		Assert.Equal(0, Find("ParkingImage").GetComponent<Image>().fillAmount);
		Assert.True(Shown("MainCamera"));
		Play("enter FinalPosition", "wait 1.1");
		Assert.False(Shown("MainCamera"));
		Assert.True(Shown("ParkingCamera"));
		Assert.False(Shown("FinalPositionMarker"));
		Transform bus = Find("Bus2").transform;
		Assert.Equal(new[] { 40f, 1, 120 }, new[] { bus.position.x, bus.position.y, bus.position.z });
		Assert.Equal(Find("FinalPosition").transform.rotation, bus.rotation);
		Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
		// 1.3 s later Characters is still hidden; 0.2 s more opens the doors and starts the
		// passengers walking.
		Play("wait 1.3");
		Assert.False(Shown("Characters"));
		string doors = Play("wait 0.2");
		Assert.Contains("Bus1 animator close = False\nBus1 animator open = True\n", doors);
		Assert.Contains("Passenger3 splineMove enabled\n", doors);
		Assert.EndsWith("Passenger3 animator walk = True\n", doors);
	}

	[Fact]
	public void TheObstacleFreezesTheSelectedBusAndEndsTheGame()
	{
		// With SelectedBus 2 only Bus2 is frozen, and the game buttons hide.
		Play("load Level1", "set SelectedBus 2", "ShowGameButtons");
		Assert.Contains("gameFail Image enabled", Play("enter Obstacle"));
		Assert.Equal(RigidbodyConstraints.FreezeAll, Find("Bus2").GetComponent<Rigidbody>().constraints);
		Assert.Equal(RigidbodyConstraints.None, Find("Bus1").GetComponent<Rigidbody>().constraints);
		Assert.False(Shown("GameButton1"));
		// Splitting on the text and subtracting one counts the interstitials: a second hit 0.5 s
		// later adds none.
		Assert.Equal(1, Play("wait 0.5", "enter Obstacle", "wait 4").Split("interstitial shown").Length - 1);
		// After the level is completed, the obstacle no longer starts a failure.
		Play("load Level1", "ShowGameComplete", "wait 4");
		Assert.DoesNotContain("gameFail", Play("enter Obstacle"));
	}
}
