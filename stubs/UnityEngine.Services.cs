// Stand-in for Unity's services (UnityEngine): time, keys, saved preferences, resources, the
// application, the camera and screen, text, colliders for picking, and plain stand-ins for the
// audio device and the Android side of the app (its activity prints each native call).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
	}

	/// <summary>Saved ints, kept in a file across runs; without a file, a fresh store that lasts for the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();
		static string sFile;

		internal static void Open(string file)
		{
			sFile = file;
			values = new Dictionary<string, int>();
			if (file != null && File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					int i = line.LastIndexOf('=');
					if (i > 0) values[line.Substring(0, i)] = int.Parse(line.Substring(i + 1), CultureInfo.InvariantCulture);
				}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }

		public static void Save()
		{
			if (sFile == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(sFile)));
			File.WriteAllLines(sFile, values.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object { }

	/// <summary>Text and audio from the game's Resources folder; prefabs from the host.</summary>
	public static class Resources
	{
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly string[] asText = { ".xml", ".txt", ".bytes" };
		static readonly string[] asAudio = { ".wav", ".ogg", ".mp3" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			if (prefabs.TryGetValue(path, out GameObject go) && type.IsInstanceOfType(go)) return go;
			string sBase = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in asText)
					if (File.Exists(sBase + ext)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(sBase + ext) };
			if (type.IsAssignableFrom(typeof(AudioClip)))
				foreach (string ext in asAudio)
					if (File.Exists(sBase + ext)) return new AudioClip { name = path };
			return null;
		}
	}

	/// <summary>The audio device's stand-in: it prints what it would play, and nothing while muted.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool bMute, bPlaying;

		public bool mute
		{
			get { return bMute; }
			set
			{
				if (bMute != value && bPlaying && loop) Engine.Out.WriteLine("music: " + (value ? "muted" : Name(clip)));
				bMute = value;
			}
		}

		public void Play()
		{
			bPlaying = true;
			if (!bMute) Engine.Out.WriteLine((loop ? "music: " : "sound: ") + Name(clip));
		}

		public void PlayOneShot(AudioClip c) { if (!bMute) Engine.Out.WriteLine("sound: " + Name(c)); }

		static string Name(AudioClip c) { return c ? c.name : "(no clip)"; }
	}

	public enum SystemLanguage { English, Japanese, Korean }

	public enum RuntimePlatform { OSXEditor, WindowsEditor, Android, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ko": return SystemLanguage.Korean;
					case "ja": return SystemLanguage.Japanese;
					default: return SystemLanguage.English;
				}
			}
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void LoadLevel(string name) { Engine.sPendingScene = name; }

		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.bQuit = true;
			Engine.Out.WriteLine("quit");
		}
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
	}

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 4.8f;

		public static Camera main
		{
			get
			{
				GameObject go = Engine.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null);
				return go?.GetComponent<Camera>();
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z), Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
		}
	}

	/// <summary>A box for picking what is under a finger (no physics).</summary>
	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public bool Contains(Vector3 p)
		{
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(transform.lossyScale, size);
			return Math.Abs(p.x - c.x) <= Math.Abs(s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(s.y) / 2;
		}

		/// <summary>The nearest object to the camera whose box lies under the ray.</summary>
		public static GameObject Pick(Ray ray)
		{
			return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<BoxCollider>())
				.Where(b => b.Contains(ray.origin)).OrderBy(b => b.transform.TransformPoint(b.center).z).FirstOrDefault()?.gameObject;
		}
	}

	public class Material { public Color color; }

	public class GUIText : Behaviour
	{
		public string text;
		public int fontSize;
		public Material material = new Material();
	}

	public class TextMesh : Component { public string text; }

	/// <summary>The Java side of the app: the player's current activity prints each native call.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public T GetStatic<T>(string fieldName) where T : class
		{
			return fieldName == "currentActivity" ? new AndroidJavaObject("activity") as T : null;
		}

		/// <summary>ToNative prints its command; BILLING is always answered unpaid, on a later frame, as UnitySendMessage would.</summary>
		public void Call(string methodName, params object[] args)
		{
			if (methodName != "ToNative") return;
			Engine.Out.WriteLine("native: " + args[0] + "|" + args[1]);
			if ((string)args[0] == "BILLING")
				Engine.Later(1f, () => GameObject.Find("GameManager")?.SendMessage("FromNative", "BILLING|error"));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
