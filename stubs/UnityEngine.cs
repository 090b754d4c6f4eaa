// Stand-in for the Unity engine, which can't be had here: a scene of GameObjects and their
// components, PlayerPrefs in a small file, Social, Input, Application and Debug, with only the
// members that src/ and example/ call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// A component of that type on an active object of the scene, or null.
		/// </summary>
		public static T FindObjectOfType<T> () where T : class
		{
			return GameObject.scene.Where (g => g.activeSelf).Select (g => g.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public T GetComponent<T> () where T : class
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component {}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public bool activeSelf = true;

		public GameObject (string name)
		{
			this.name = name;
			scene.Add (this);
		}

		/// <summary>
		/// Starts an empty scene, as a scene load does.
		/// </summary>
		public static void NewScene () { scene.Clear (); }

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : class
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value) { activeSelf = value; }
	}

	public class Sprite : Object {}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class AudioClip : Object {}

	public class AudioSource : Component
	{
		public float volume = 1;
		public AudioClip clip;
	}

	public class RectTransform : Component {}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute (string tooltip) {}
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		/// <summary>
		/// The key that the host pressed in this frame.
		/// </summary>
		public static KeyCode keyDown;

		public static bool GetKeyDown (KeyCode key) { return key == keyDown; }
	}

	public enum SystemLanguage { English, Russian, Spanish, Ukrainian, Belarusian, Unknown }

	public static class Application
	{
		public static bool quitRequested;

		public static SystemLanguage systemLanguage {
			get {
				CultureInfo culture = CultureInfo.CurrentUICulture;
				string language = (culture.IsNeutralCulture ? culture : culture.Parent).EnglishName;
				return Enum.TryParse (language, out SystemLanguage systemLanguage) ? systemLanguage : SystemLanguage.Unknown;
			}
		}

		public static void Quit () { quitRequested = true; }

		public static void OpenURL (string url) { Console.WriteLine ("System opens " + url); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	/// <summary>
	/// Kept as key, tab, value lines in a file in the working folder, so a restarted game keeps them.
	/// </summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, string> Load () { return File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('\t', 2)).ToDictionary (p => p[0], p => p[1]) : new Dictionary<string, string> (); }

		public static string GetString (string key) { return Load ().TryGetValue (key, out string value) ? value : string.Empty; }

		public static void SetString (string key, string value)
		{
			Dictionary<string, string> prefs = Load ();
			prefs[key] = value;
			File.WriteAllLines (file, prefs.Select (p => p.Key + "\t" + p.Value));
		}
	}

	public static class Social
	{
		public static ISocialPlatform Active = new Local ();

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ShowAchievementsUI () { Active.ShowAchievementsUI (); }

		public static void ShowLeaderboardUI () { Active.ShowLeaderboardUI (); }

		public static void ReportScore (long score, string board, Action<bool> callback) { Active.ReportScore (score, board, callback); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ShowAchievementsUI ();
		void ShowLeaderboardUI ();
		void ReportScore (long score, string board, Action<bool> callback);
	}

	/// <summary>
	/// Unity's platform before another is activated: nobody is signed in, and nothing is sent.
	/// </summary>
	public class Local : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return false; } }
		public void Authenticate (Action<bool> callback) { callback (false); }
		public void ShowAchievementsUI () {}
		public void ShowLeaderboardUI () {}
		public void ReportScore (long score, string board, Action<bool> callback) { callback (false); }
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public float alpha = 1;

		public RectTransform rectTransform { get { return GetComponent<RectTransform> (); } }
	}
}
