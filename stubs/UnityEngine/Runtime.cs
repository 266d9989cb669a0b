// Stand-in for the Unity engine's runtime services (Time, Application, PlayerPrefs, Debug, Input,
// Screen, GUI, the yield instructions, AsyncOperation, WWW): only the members the game's scripts
// call. PlayerPrefs live in a text file; WWW fetches its URL for real.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Time
	{
		public static float deltaTime { get; internal set; }

		/// <summary>
		/// Lasts across scene loads.
		/// </summary>
		public static float timeScale = 1;
	}

	public class Application
	{
		public static int targetFrameRate;

		public static string loadedLevelName {
			get { return Engine.sceneName; }
		}

		/// <summary>
		/// The scene switches at the end of the frame, or at once outside a frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation { scene = index };
			Engine.loads.Add(op);
			return op;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Open URL: " + url);
		}

		/// <summary>
		/// Like Unity's, quitting saves PlayerPrefs; the host's run ends.
		/// </summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.quit = true;
		}
	}

	public class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public enum KeyCode
	{
		Escape,
	}

	public class Input
	{
		/// <summary>
		/// True only in the frame the key went down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key)
		{
			int down;
			return Engine.held.TryGetValue(key, out down) && down == Engine.frameCount;
		}
	}

	public class Screen
	{
		public static int width = 720;
	}

	public class GUI
	{
		public static Color color = Color.white;

		/// <summary>
		/// True in the OnGUI pass after the host clicks this label.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			if (Engine.clickLabel != text)
				return false;
			Engine.clickLabel = null;
			return true;
		}
	}

	/// <summary>
	/// Typed values kept in a text file, one "type key value" line each, read on first use.
	/// </summary>
	public class PlayerPrefs
	{
		internal static string path = "PlayerPrefs.txt";
		static Dictionary<string, object> store;

		static Dictionary<string, object> values {
			get {
				if (store != null)
					return store;
				store = new Dictionary<string, object>();
				if (File.Exists(path)) {
					foreach (string line in File.ReadAllLines(path)) {
						string[] part = line.Split('\t');
						if (part.Length < 3)
							continue;
						if (part[0] == "int")
							store[part[1]] = int.Parse(part[2], CultureInfo.InvariantCulture);
						else if (part[0] == "float")
							store[part[1]] = float.Parse(part[2], CultureInfo.InvariantCulture);
						else
							store[part[1]] = part[2];
					}
				}
				return store;
			}
		}

		internal static void Reset(string file)
		{
			path = file;
			store = null;
		}

		static T Get<T>(string key, T defaultValue)
		{
			return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }

		public static void DeleteKey(string key)
		{
			values.Remove(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in values) {
				string type = p.Value is int ? "int" : p.Value is float ? "float" : "string";
				lines.Add(type + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(path, lines);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		/// <summary>
		/// On scaled time: a timeScale of 0 holds it.
		/// </summary>
		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int scene;
		internal int steps;

		/// <summary>
		/// Rises to 0.9 and stays there until activation is allowed; 1 once the scene has switched.
		/// </summary>
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public class WWW : YieldInstruction, IDisposable
	{
		readonly Task<byte[]> fetch;

		/// <summary>
		/// A file:// URL is read at once; any other is fetched in the background.
		/// </summary>
		public WWW(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				fetch = Task.FromResult<byte[]>(null);
			else if (uri.IsFile)
				fetch = Task.FromResult(File.Exists(uri.LocalPath) ? File.ReadAllBytes(uri.LocalPath) : null);
			else
				fetch = Task.Run(async () => {
					try {
						using (HttpClient client = new HttpClient())
							return await client.GetByteArrayAsync(uri);
					} catch (Exception) {
						return null;
					}
				});
		}

		public bool isDone {
			get { return fetch.IsCompleted; }
		}

		/// <summary>
		/// Made from the bytes fetched; null while loading, when nothing came back or it is no PNG.
		/// </summary>
		public Texture2D texture {
			get { return isDone ? Texture2D.FromPng(fetch.Result) : null; }
		}

		/// <summary>
		/// Unity frees the request here; this one holds nothing but the bytes, which the collector takes.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
