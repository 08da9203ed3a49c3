// Stand-in for Unity's runtime services: Time, Input, Debug, Application, PlayerPrefs, Resources,
// assets (TextAsset, Texture2D, Sprite, AudioClip), SpriteRenderer, Camera, Screen, AudioSource,
// Animator, coroutine and load operations, and scene management. Not Unity itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape }

	/// <summary>Mouse button 0 and keys, set by the host and tests between frames.</summary>
	public static class Input {
		static bool held, wasHeld, down;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static void SetMouseButton(bool pressed) { held = pressed; }
		/// <summary>Holds the key during the next frame.</summary>
		public static void HoldKey(KeyCode key) { keys.Add(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		/// <summary>True only in a frame that holds the key after one that did not.</summary>
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		internal static void BeginFrame() { down = held && !wasHeld; wasHeld = held; }
		internal static void EndFrame() { lastKeys = keys; keys = new HashSet<KeyCode>(); }
		internal static void Clear() { held = wasHeld = down = false; keys.Clear(); lastKeys.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
	}

	public static class QualitySettings {
		public static int vSyncCount;
	}

	public static class Application {
		public static string dataPath = Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
		public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
		public static int targetFrameRate;
		internal static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

		/// <summary>Sends OnApplicationQuit, then ends the run (Engine.quit).</summary>
		public static void Quit() {
			if (Engine.quit) return;
			Engine.quit = true;
			foreach (MonoBehaviour b in Engine.Behaviours()) Engine.Send(b, "OnApplicationQuit");
			Console.WriteLine("[app] quit");
		}
		internal static readonly List<string> captures = new List<string>();
		/// <summary>Written at the end of the frame, as Unity does.</summary>
		public static void CaptureScreenshot(string filename) { captures.Add(filename); }
		internal static void WriteCaptures() {
			foreach (string filename in captures) {
				Directory.CreateDirectory(persistentDataPath);
				File.WriteAllBytes(Path.Combine(persistentDataPath, filename), blankPng);
			}
			captures.Clear();
		}
	}

	/// <summary>Kept in a file in Application.persistentDataPath, written on every Set.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> data;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Data {
			get {
				if (loadedFrom != FilePath) {
					loadedFrom = FilePath;
					data = File.Exists(FilePath)
						? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
						: new Dictionary<string, string>();
				}
				return data;
			}
		}
		public static int GetInt(string key, int defaultValue) {
			string s;
			return Data.TryGetValue(key, out s) ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue) {
			string s;
			return Data.TryGetValue(key, out s) ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		static void Set(string key, string value) {
			Data[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, data.Select(p => p.Key + "\t" + p.Value));
		}
	}

	/// <summary>Loads from Resources/ beside the program; the path has no extension.</summary>
	public static class Resources {
		public static Object Load(string path) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			if (ext == ".csv" || ext == ".txt") return new TextAsset { name = name, text = File.ReadAllText(file) };
			if (ext == ".png") return new Texture2D { name = name, bytes = File.ReadAllBytes(file) };
			return new AudioClip { name = name };
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		/// <summary>
		/// This stub unloads nothing and returns an operation that is already done. Unity frees
		/// assets that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public class Texture2D : Object {
		internal byte[] bytes;
		/// <summary>
		/// This stub returns the loaded file's bytes as they are, while Unity encodes the texture's
		/// pixels.
		/// </summary>
		public byte[] EncodeToPNG() { return bytes; }
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		public bool enabled = true;
	}

	public static class Screen {
		/// <summary>
		/// This stub fixes the screen at 640 by 1136, while Unity reports the real size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	/// <summary>Orthographic; looks along +z.</summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float halfH = orthographicSize, halfW = halfH * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * halfW, c.y + (p.y / Screen.height * 2 - 1) * halfH, c.z + p.z);
		}
		public Ray ScreenPointToRay(Vector3 p) {
			p.z = 0;
			return new Ray(ScreenToWorldPoint(p), new Vector3(0, 0, 1));
		}
	}

	/// <summary>Prints what it plays.</summary>
	public class AudioSource : Behaviour {
		public float volume = 1;
		public AudioClip clip;
		/// <summary>
		/// This stub ignores the delay argument, while Unity delays playback by that many samples.
		/// </summary>
		public void Play(ulong delay = 0) { Console.WriteLine("[audio] play {0} volume {1:0.00}", clip == null ? "none" : clip.name, volume); }
		public void Stop() { Console.WriteLine("[audio] stop"); }
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("[audio] one shot {0} volume {1:0.00}", clip == null ? "none" : clip.name, volume); }
	}

	public class Animator : Experimental.Director.DirectorPlayer { }

	public class AsyncOperation {
		/// <summary>
		/// This stub always reports done with progress 1. Unity's AsyncOperation reports actual
		/// progress.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
	}

	public class WaitForEndOfFrame { }
}

namespace UnityEngine.Experimental.Director {
	public class DirectorPlayer : Behaviour {
		float time;
		public void SetTime(double time) { this.time = (float)time; }
		public double GetTime() { return time; }
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public struct Scene {
		public string name;
	}

	/// <summary>A load runs the host's builder for the scene (Engine.scenes) and is done at once.</summary>
	public static class SceneManager {
		/// <summary>
		/// This stub ignores mode, while Unity's Single mode unloads the other scenes.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) {
			Engine.Build(Engine.scenes[sceneName]);
			return new AsyncOperation();
		}
		/// <summary>
		/// This stub returns a scene for any name, while Unity gives an invalid Scene for one that
		/// is not loaded.
		/// </summary>
		public static Scene GetSceneByName(string name) { return new Scene { name = name }; }
		public static bool SetActiveScene(Scene scene) { return true; }
	}
}

namespace UnityEngine.SocialPlatforms {
	/// <summary>Named by a using in src/; nothing of it is called.</summary>
	public interface ISocialPlatform { }
}
