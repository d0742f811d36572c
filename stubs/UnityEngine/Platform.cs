// Stand-in for Unity's platform services (UnityEngine): time, log, input, screen and camera set
// by the host, application paths, files (WWW, Resources, PlayerPrefs) and the ad service's
// AndroidJavaObject, which only logs its calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class SerializeField : Attribute {}
	public class HideInInspector : Attribute {}
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) {} }

	public static class Time
	{
		internal static double now;
		public static float time { get { return (float)now; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum KeyCode
	{
		None, Escape, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public class Gyroscope { public bool enabled; }

	/// <summary>The device's input: the host sets it; a key is down in the one frame after it is pressed.</summary>
	public static class Input
	{
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		public static readonly Gyroscope gyro = new Gyroscope();
		internal static readonly HashSet<string> keys = new HashSet<string>();
		public static void PressKey(string name) { keys.Add(name.ToLowerInvariant()); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key.ToString().ToLowerInvariant()); }
		public static bool GetKeyDown(string name) { return keys.Contains(name.ToLowerInvariant()); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public class Camera : Behaviour
	{
		/// <summary>As NGUI's orthographic UI camera: the screen's height spans -1 to 1.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return new Vector3((p.x - Screen.width / 2f) * 2 / Screen.height, (p.y - Screen.height / 2f) * 2 / Screen.height, p.z);
		}
	}

	public class SphereCollider : Component { public float radius; }

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public enum SystemLanguage { Unknown, Chinese, English, French, German, Italian, Japanese, Korean, Polish, Portuguese, Spanish }

	public static class Application
	{
		static string mPersistentDataPath;

		/// <summary>Settable by the host; made when missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = mPersistentDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "twodecks");
				Directory.CreateDirectory(p);
				return p;
			}
			set { mPersistentDataPath = value; }
		}

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>From the machine's culture, e.g. "German (Germany)" gives German.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				return Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out l) ? l : SystemLanguage.Unknown;
			}
		}

		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void Quit() { Engine.quit = true; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Reads file:// URLs from disk; any other form, or a file that can't be read, sets error.</summary>
	public class WWW
	{
		byte[] bytes;
		public string error;
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }

		public WWW(string url)
		{
			try
			{
				if (!url.StartsWith("file://")) throw new IOException("Unsupported URL " + url);
				bytes = File.ReadAllBytes(url.Substring(7));
			}
			catch (Exception e) { error = e.Message; }
		}

		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			return AudioClip.Decode(string.Empty, bytes, audioType);
		}
	}

	public class TextAsset : Object { public string text; }

	/// <summary>Files under the Resources folder beside the program: .wav as AudioClip, .txt as TextAsset.</summary>
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (systemTypeInstance == typeof(AudioClip) && File.Exists(file + ".wav"))
				return AudioClip.Decode(name, File.ReadAllBytes(file + ".wav"), AudioType.WAV);
			if (systemTypeInstance == typeof(TextAsset) && File.Exists(file + ".txt"))
				return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
			return null;
		}

		public static void UnloadUnusedAssets() {}
	}

	/// <summary>Kept in a file in persistentDataPath, so values last from one run to the next.</summary>
	public static class PlayerPrefs
	{
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Read()
		{
			return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Read().TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> d = Read();
			d[key] = value;
			File.WriteAllLines(file, d.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>Stand-in for the ad service's Java class: it logs the calls and shows nothing.</summary>
	public class AndroidJavaObject
	{
		readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public void CallStatic(string methodName) { Debug.Log("Ad service: " + className + "." + methodName + "()"); }
	}
}
