// Stand-in for the Unity engine (not Unity's code): time, screen, input, prefs, scenes, resources,
// audio, camera, lights, LODs, the nav mesh agent and the attributes the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static int frameCount { get; internal set; }
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.FrameTime * timeScale; } }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	/// <summary>
	/// Only three key codes exist here, unlike Unity's full enum, so "key" accepts only None, Space
	/// and H.
	/// </summary>
	public enum KeyCode { None, Space, H }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		/// <summary>For the host: a finger goes down, moves or goes up in the next frame (origin bottom left).</summary>
		public static void QueueTouch(int finger, float x, float y, TouchPhase phase)
		{
			Host.Queue("touch" + finger, () =>
			{
				touchList.RemoveAll(t => t.fingerId == finger);
				touchList.Add(new Touch { fingerId = finger, position = new Vector2(x, y), phase = phase });
			});
		}

		public static void QueueKey(KeyCode key) { Host.Queue("key", () => keys.Add(key)); }

		internal static void EndFrame()
		{
			keys.Clear();
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touchList.Count; i++)
			{
				var t = touchList[i];
				t.phase = TouchPhase.Stationary;
				touchList[i] = t;
			}
		}
	}

	/// <summary>Prefs kept in a plain text file in the working directory, one "key=value" a line.</summary>
	public static class PlayerPrefs
	{
		public static string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (var line in File.ReadAllLines(file))
							if (line.Contains("=")) prefs[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
				}
				return prefs;
			}
		}

		static void Set(string key, string value)
		{
			Prefs[key] = value;
			File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static string GetString(string key) { return HasKey(key) ? Prefs[key] : ""; }
		public static int GetInt(string key) { int v; return int.TryParse(GetString(key), out v) ? v : 0; }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void DeleteAll()
		{
			Prefs.Clear();
			File.WriteAllText(file, "");
		}
	}

	public static class QualitySettings
	{
		static int level = 1;
		public static int GetQualityLevel() { return level; }
		/// <summary>
		/// applyExpensiveChanges is ignored; only the stored index changes.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public static class Application
	{
		/// <summary>
		/// Unlike Unity, nothing closes; the flag only stops the command loop in Main.
		/// </summary>
		public static void Quit() { Host.quit = true; }
	}

	public static class Resources
	{
		public static Object Load(string path) { Object o; return Host.resources.TryGetValue(path, out o) ? o : null; }
	}

	public class Texture : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;

		/// <summary>
		/// Nothing is heard. The sound is recorded in Host.sounds, and a disabled source is marked
		/// rather than skipped, unlike Unity, which plays nothing from a disabled source.
		/// </summary>
		public void Play() { Record(clip); }
		public void PlayOneShot(AudioClip shot) { Record(shot); }

		void Record(AudioClip sound)
		{
			Host.sounds.Add(name + ": " + (sound == null ? "(none)" : sound.name) + (enabled ? "" : " (disabled source)"));
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get { return Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Ray ViewportPointToRay(Vector3 p)
		{
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360);
			var local = new Vector3((p.x - 0.5f) * 2 * h * Screen.width / Screen.height, (p.y - 0.5f) * 2 * h, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public enum LightShadows { None, Hard }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public struct LOD
	{
		public float screenRelativeTransitionHeight;
		public LOD(float screenRelativeTransitionHeight) { this.screenRelativeTransitionHeight = screenRelativeTransitionHeight; }
	}

	public class LODGroup : Component
	{
		LOD[] lods = new LOD[0];
		public LOD[] GetLODs() { return (LOD[])lods.Clone(); }
		public void SetLODs(LOD[] value) { lods = (LOD[])value.Clone(); }
	}

	public class Scene
	{
		public string name;
	}

	public class AsyncOperation
	{
		readonly string scene;
		int frames;
		public bool allowSceneActivation = true;
		public bool isDone;
		public float progress;

		internal AsyncOperation(string scene) { this.scene = scene; }

		/// <summary>Progress reaches exactly 0.9 after a second, and stays there until activation is allowed.</summary>
		internal void Step()
		{
			frames++;
			progress = Math.Min(frames / 50f, 1f) * 0.9f;
			if (progress == 0.9f && allowSceneActivation)
			{
				isDone = true;
				Host.LoadScene(scene);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so unlike Unity no required component is added.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
		public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Host.loading = new AsyncOperation(sceneName);
			return Host.loading;
		}
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		[NonSerialized] Vector3? destination;

		public bool SetDestination(Vector3 target)
		{
			// Always succeeds, and Update moves the agent in a straight line at its speed with no
			// nav mesh, unlike Unity's path following.
			destination = target;
			return true;
		}

		void Update()
		{
			if (destination == null) return;
			var to = destination.Value - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = to.magnitude <= step ? destination.Value : transform.position + to.normalized * step;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
	public interface ICancelHandler { }
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour { }
}
