// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Advertisements), which
// can't be had here: only the members the scripts call, plus Engine, which runs the frames and
// scenes for the example host. What the player would see or hear is printed as it happens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Only Escape is defined here, unlike Unity's full key list, so "key" accepts no other name.
	/// </summary>
	public enum KeyCode { Escape }
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ", " + w + ")"; }
	}

	/// <summary>
	/// The engine's loop: scenes built by the host, frames of FrameTime seconds, messages by name.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		public static List<string> SceneNames = new List<string>();
		public static Action<string> Build;
		public static KeyCode? keyDown;
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool loading;
		internal static string pendingLoad;
		static double time;
		static List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();

		public static void Reset()
		{
			PlayerPrefs.ints.Clear();
			Time.scale = 1;
			quit = false;
			pendingLoad = null;
			keyDown = null;
			objects.Clear();
			invokes.Clear();
		}

		/// <summary>Every object of the loaded scene, active or not.</summary>
		public static GameObject FindAny(string name)
		{
			return objects.FirstOrDefault(o => o.name == name);
		}

		public static List<MonoBehaviour> Scripts()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		public static void Send(MonoBehaviour script, string message, params object[] args)
		{
			MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return;
			try
			{
				method.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("exception in " + message + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}

		/// <summary>Start for new scripts, Update, due Invokes, then a pending scene load.</summary>
		public static void Frame()
		{
			StartScripts();
			foreach (MonoBehaviour script in Scripts())
				if (script.started && script.enabled && script.gameObject.activeInHierarchy)
					Send(script, "Update");
			time += Time.deltaTime;
			foreach (var call in invokes.Where(c => c.Item3 <= time + 1e-6).OrderBy(c => c.Item3).ToList())
			{
				invokes.Remove(call);
				if (call.Item1.gameObject.activeInHierarchy)
					Send(call.Item1, call.Item2);
			}
			keyDown = null;
			if (pendingLoad != null)
			{
				Load(pendingLoad);
				StartScripts();
			}
		}

		static void StartScripts()
		{
			foreach (MonoBehaviour script in Scripts())
				if (script.enabled && !script.started)
				{
					script.started = true;
					Send(script, "Start");
				}
		}

		static void Load(string name)
		{
			pendingLoad = null;
			objects.Clear();
			invokes.Clear();
			Application.loadedLevelName = name;
			Application.loadedLevel = SceneNames.IndexOf(name);
			Console.WriteLine("scene " + name);
			loading = true;
			Build(name);
			loading = false;
			foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList())
				o.Wake();
		}

		internal static void Invoke(MonoBehaviour script, string method, float delay)
		{
			invokes.Add(Tuple.Create(script, method, time + delay));
		}
	}

	public class Object
	{
		/// <summary>
		/// Makes a new, empty object with only a Transform, named after the original plus
		/// "(Clone)", unlike Unity, which copies components and children; an original that is not a
		/// GameObject throws InvalidCastException here.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return new GameObject(((GameObject)original).name + "(Clone)");
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public sealed class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			AddComponent<Transform>();
			if (inScene)
				Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public void SetActive(bool value)
		{
			if (value == active)
				return;
			active = value;
			if (Engine.loading)
				return;
			Console.WriteLine(name + (value ? " shown" : " hidden"));
			// Only Awake is sent on activation here; Unity also sends OnEnable and OnDisable,
			// which this never calls.
			Wake();
		}

		internal void Wake()
		{
			if (!activeInHierarchy)
				return;
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().Where(s => !s.awake).ToList())
			{
				script.awake = true;
				Engine.Send(script, "Awake");
			}
			foreach (Transform child in transform.children.ToList())
				child.gameObject.Wake();
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public override string ToString()
		{
			return name + " active=" + activeInHierarchy + " position=" + transform.position + " rotation=" + transform.rotation
				+ string.Concat(components.Skip(1).Select(c => "\n  " + c));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public override string ToString()
		{
			return GetType().Name;
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		public Quaternion rotation;

		public Transform parent
		{
			get { return parentTransform; }
			// Setting null throws NullReferenceException here, where Unity detaches the object,
			// and the old parent keeps this transform among its children.
			set { parentTransform = value; value.children.Add(this); }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(c => c.gameObject.name == name);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value != isEnabled && !Engine.loading)
					Console.WriteLine(gameObject.name + " " + GetType().Name + (value ? " enabled" : " disabled"));
				isEnabled = value;
			}
		}

		public override string ToString()
		{
			return GetType().Name + " enabled=" + isEnabled;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Collider : Component { }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public override string ToString()
		{
			return "Rigidbody isKinematic=" + isKinematic + " constraints=" + constraints;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			Console.WriteLine(gameObject.name + " animator " + name + " = " + value);
		}

		public override string ToString()
		{
			return "Animator" + string.Concat(bools.Select(b => " " + b.Key + "=" + b.Value));
		}
	}

	public class AudioSource : Behaviour
	{
		bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("sound " + gameObject.name + " plays");
		}

		public void Stop()
		{
			isPlaying = false;
			Console.WriteLine("sound " + gameObject.name + " stops");
		}

		public override string ToString()
		{
			return "AudioSource playing=" + isPlaying;
		}
	}

	public static class Time
	{
		internal static float scale = 1;

		public static float timeScale
		{
			get { return scale; }
			set
			{
				if (value != scale)
					Console.WriteLine("timeScale " + value);
				scale = value;
			}
		}

		/// <summary>
		/// A fixed 0.02 seconds times the time scale for every frame, unlike Unity, where frame
		/// time varies.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime * scale; } }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
			Console.WriteLine("PlayerPrefs " + key + " = " + value);
		}

		public static void DeleteKey(string key)
		{
			ints.Remove(key);
			Console.WriteLine("PlayerPrefs " + key + " deleted");
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name)
		{
			if (Engine.SceneNames.Contains(name))
				Engine.pendingLoad = name;
			else
				Console.WriteLine("no scene " + name);
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(Engine.SceneNames[index]);
		}

		public static void Quit()
		{
			Console.WriteLine("quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open " + url);
		}
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keyDown == key;
		}
	}

	public static class Resources
	{
		/// <summary>An object for a file of the project's Resources folder, copied beside the program.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			// The type argument is ignored and the result is a bare GameObject kept out of the
			// scene list, whereas Unity returns the asset loaded as that type.
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(folder) || Directory.GetFiles(folder, path + ".*").Length == 0)
				return null;
			return new GameObject(path, false);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float fill = 1;

		public float fillAmount
		{
			get { return fill; }
			set { fill = Math.Clamp(value, 0f, 1f); }
		}

		public override string ToString()
		{
			return base.ToString() + " fillAmount=" + fill;
		}
	}

	public class Text : Behaviour
	{
		public string text = "";

		public override string ToString()
		{
			return "Text text=" + text;
		}
	}

	public class Button : Behaviour { }
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool ready;

		/// <summary>
		/// Both arguments are ignored and IsReady turns true at once, whereas Unity Ads reports
		/// ready only once an ad has loaded.
		/// </summary>
		public static void Initialize(string gameId, bool testMode)
		{
			ready = true;
			Console.WriteLine("ads initialised");
		}

		public static bool IsReady()
		{
			return ready;
		}

		public static void Show()
		{
			Console.WriteLine("ad shown");
		}
	}
}
