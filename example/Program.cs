// The example host: it stands in for the Unity editor's scene files and the player's input. It
// builds each scene's objects in code and reads one command a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using EVP;

/// <summary>
/// Drives the engine from text: Start builds the first scene, Command turns a line into a method
/// call, a message or some frames, and Build is handed to the engine to fill each scene as it
/// loads.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			Command(line);
	}

	/// <summary>A new run: empty PlayerPrefs and the MainMenu scene.</summary>
	public static void Start()
	{
		// Clears PlayerPrefs, the scene's objects, pending invokes and the quit flag, so every
		// run, and every test, starts from nothing.
		Engine.Reset();
		// The list's order fixes Application.loadedLevel: MainMenu is 0, BusSelection 2, Level1 3
		// and Level10 12, and LoadLevel refuses any name not in it.
		Engine.SceneNames = new[] { "MainMenu", "LevelSelection", "BusSelection" }.Concat(Enumerable.Range(1, 10).Select(i => "Level" + i)).ToList();
		Engine.Build = Build;
		// LoadLevel only queues the scene; the frame below builds it at its end and then runs
		// Start, so the menu is ready before the first command.
		Application.LoadLevel("MainMenu");
		Engine.Frame();
	}

	public static void Command(string line)
	{
		// Blank or all-space lines give no words and return without running a frame.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string name = words.Length > 1 ? words[1] : "";
		float number;
		// The number is always the last word and needs at least two words, so "set Sound 0" gives
		// 0 and a lone "5" gives none.
		bool hasNumber = float.TryParse(words.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out number) && words.Length > 1;
		KeyCode key;
		switch (words[0])
		{
			case "show":
				GameObject shown = Engine.FindAny(name);
				Console.WriteLine(shown == null ? "no object " + name : shown.ToString());
				return;
			case "set":
				// The value is truncated to an int, so "set K 2.7" stores 2.
				if (words.Length != 3 || !hasNumber)
					Console.WriteLine("usage: set KEY N");
				else
					PlayerPrefs.SetInt(name, (int)number);
				return;
			case "wait":
				if (!hasNumber)
					Console.WriteLine("usage: wait SECONDS");
				// Runs round(seconds / 0.02) frames, so "wait 1.4" is 70 frames, and returns
				// without the extra frame that other commands get.
				for (int i = 0; hasNumber && i < Math.Round(number / Engine.FrameTime) && !Engine.quit; i++)
					Engine.Frame();
				return;
			case "load":
				// Time is unfrozen first, since with timeScale 0 deltaTime is 0 and the new
				// scene's Invokes would never come due.
				Time.timeScale = 1;
				Application.LoadLevel(name);
				break;
			case "key":
				if (!Enum.TryParse(name, out key))
				{
					Console.WriteLine("no key " + name);
					return;
				}
				// The key stays down only for the frame run at the end, which clears it, so
				// GetKeyDown is true in a single Update.
				Engine.keyDown = key;
				break;
			case "enter":
			case "exit":
				// Find sees only active objects; the player is the first active object tagged
				// Player, which in a level is Bus1.
				GameObject trigger = GameObject.Find(name);
				Collider player = Engine.objects.Where(o => o.tag == "Player" && o.activeInHierarchy).Select(o => o.GetComponent<Collider>()).FirstOrDefault();
				if (trigger == null || player == null)
				{
					Console.WriteLine(trigger == null ? "no active object " + name : "no player's bus in this scene");
					return;
				}
				// Each script on the trigger gets the player's Collider; Send skips scripts that
				// lack the method.
				foreach (MonoBehaviour script in trigger.components.OfType<MonoBehaviour>().ToList())
					Engine.Send(script, words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", player);
				break;
			default:
				// Any other word is taken as a public method name on the active scripts; methods
				// declared in UnityEngine, such as Invoke, are left out.
				var taps = Engine.Scripts().Select(s => new { script = s, method = s.GetType().GetMethod(words[0]) })
					.Where(t => t.method != null && t.method.DeclaringType.Namespace != "UnityEngine").ToList();
				if (taps.Count == 0)
				{
					Console.WriteLine("no active script has " + words[0]);
					return;
				}
				// Only the first match decides whether a number is needed; every match that takes
				// parameters then gets it as an int, so "LevelButtonClicked 2" passes 2.
				if (taps[0].method.GetParameters().Length == 1 && !hasNumber)
				{
					Console.WriteLine("usage: " + words[0] + " N");
					return;
				}
				foreach (var tap in taps)
					Engine.Send(tap.script, words[0], tap.method.GetParameters().Length == 0 ? new object[0] : new object[] { (int)number });
				break;
		}
		// Every command that gets this far ends with one frame, so a queued scene load or an
		// Update reaction shows at once.
		Engine.Frame();
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject o = new GameObject(name);
		if (parent != null)
			o.transform.parent = parent.transform;
		// During Build, Engine.loading keeps SetActive from printing or waking anything; Load
		// wakes the root objects afterwards.
		o.SetActive(active);
		return o;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static Image Picture(string name, bool enabled = false)
	{
		Image image = Add<Image>(name);
		image.enabled = enabled;
		return image;
	}

	/// <summary>Each scene holds just the objects, components and field values its scripts look up.</summary>
	static void Build(string scene)
	{
		if (scene == "MainMenu")
		{
			MainMenuScriptNew menu = Add<MainMenuScriptNew>("MainMenu");
			menu.MainMenuButtons = Obj("MainMenuButtons");
			menu.rateAnimBack = Add<Animator>("RateUsDialog", null, false);
			menu.RateUsDialog = menu.rateAnimBack.gameObject;
			menu.exitAnim = Add<Animator>("ExitDialog", null, false);
			menu.ExitDialog = menu.exitAnim.gameObject;
			Add<AudioSource>("buttonclick");
		}
		else if (scene == "LevelSelection")
		{
			LevelSelectionScript selection = Add<LevelSelectionScript>("LevelSelection");
			selection.locks = Enumerable.Range(1, 10).Select(i => Obj("Lock" + i, null, false)).ToArray();
			selection.levels = Enumerable.Range(1, 10).Select(i => Add<Button>("LevelButton" + i).gameObject).ToArray();
			Picture("Loading");
			Add<AudioSource>("buttonclick");
			Add<GoogleMobileAdsDemoScript>("Ads");
		}
		else if (scene.StartsWith("Level"))
		{
			GameplayScript game = Add<GameplayScript>("Gameplay");
			// Level time is 60 seconds per level number, so Level3 gets 180; the LevelSelection
			// branch must come first, or int.Parse would fail on "Selection".
			game.LevelTime = 60 * int.Parse(scene.Substring(5));
			game.GameButtons = Enumerable.Range(1, 13).Select(i => Obj("GameButton" + i)).ToArray();
			game.CheckPoints = Obj("CheckPoints");
			for (int i = 1; i <= 3; i++)
				Obj("CheckPoint" + i, game.CheckPoints, false);
			game.coinText = Add<Text>("coinText");
			game.TimeText = Add<Text>("TimeText");
			game.feulUI = Picture("feulUI", true);
			game.gameFail = Picture("gameFail");
			game.gameComplete = Picture("gameComplete");
			game.plzWait = Picture("plzWait");
			game.failanim = new[] { Add<Animator>("FailAnim").gameObject };
			game.companim = new[] { Add<Animator>("CompleteAnim").gameObject };
			GameFailScript fail = Add<GameFailScript>("GameFailDialog", null, false);
			fail.coinText = Add<Text>("FailCoins", fail.gameObject);
			fail.feul = Obj("FeulIcon", fail.gameObject, false);
			fail.Watch = Obj("WatchIcon", fail.gameObject, false);
			game.GameFailDialog = fail.gameObject;
			game.GameCompleteDialog = Add<GameCompleteScript>("GameCompleteDialog", null, false).gameObject;
			foreach (string sound in new[] { "Audio", "BGSound", "LevelFailSound", "LevelCompleteSound", "buttonclick" })
				Add<AudioSource>(sound);
			Add<GoogleMobileAdsDemoScript>("Ads");
			VehicleManager vehicles = Add<VehicleManager>("VehicleManager");
			vehicles.vehicles = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				// Bus1 sits at x 0 and Bus2 at x 6, each tagged Player with a Rigidbody, Collider
				// and Animator.
				GameObject bus = vehicles.vehicles[i] = Add<Rigidbody>("Bus" + (i + 1)).gameObject;
				bus.tag = "Player";
				bus.transform.position = new Vector3(6 * i, 1, 0);
				bus.AddComponent<Collider>();
				bus.AddComponent<Animator>();
			}
			FinalPositionScript bay = Add<FinalPositionScript>("FinalPosition");
			bay.transform.position = new Vector3(40, 0, 120);
			bay.transform.rotation = new Quaternion(0, 0.7071f, 0, 0.7071f);
			Obj("FinalPositionMarker", bay.gameObject);
			bay.Characters = Obj("Characters", bay.gameObject, false);
			for (int i = 1; i <= 3; i++)
			{
				SWS.splineMove walk = Add<SWS.splineMove>("Passenger" + i, bay.Characters);
				walk.enabled = false;
				walk.gameObject.AddComponent<Animator>();
			}
			bay.parkingImage = Add<Image>("ParkingImage", null, false);
			bay.parkingImage.fillAmount = 0;
			bay.MainCamera = Obj("MainCamera");
			bay.ParkingCamera = Obj("ParkingCamera", null, false);
			// One array serves as VehicleManager.vehicles, Buses and busanim, so a change made
			// through any of them shows in all three.
			bay.Buses = bay.busanim = vehicles.vehicles;
			Add<GameFailedScript2>("Obstacle");
		}
	}
}
