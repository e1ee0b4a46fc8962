// Stand-in for Unity's engine services and components (UnityEngine): time, input, prefs, resources,
// application, debug, camera, audio, animator, rendering, physics (box colliders) and the script attributes.
// Plain and deterministic; it lets the game's scripts run on .NET. Unity is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public enum KeyCode { B, T }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Host.keys_now.Contains(key);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values stay in memory for the run and are never written to disk, unlike Unity's
		/// PlayerPrefs, which persist between sessions.
		/// </summary>
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0f;
		public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Resources
	{
		public static Object Load(string path) => Host.resources.TryGetValue(path, out var o) && o ? o : null;
		/// <summary>
		/// Does nothing in this stub and returns nothing; Unity's call unloads unreferenced assets
		/// and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public enum SystemLanguage { English, Russian }

	public static class Application
	{
		public static SystemLanguage systemLanguage => Host.system_language;
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Only records the index; no scene is loaded here, while Unity replaces the current scene.
		/// </summary>
		public static void LoadLevel(int index) => Host.requested_level = loadedLevel = index;
	}

	public enum LogType { Error, Warning, Log }

	public interface ILogger
	{
		bool logEnabled { get; set; }
		LogType filterLogType { get; set; }
	}

	public static class Debug
	{
		class Logger : ILogger
		{
			public bool logEnabled { get; set; } = true;
			public LogType filterLogType { get; set; } = LogType.Log;
		}
		public static ILogger logger { get; } = new Logger();
		public static void Log(object message) => Write(LogType.Log, message);
		public static void LogError(object message) => Write(LogType.Error, message);
		static void Write(LogType type, object message)
		{
			if (logger.logEnabled && type <= logger.filterLogType) Console.Error.WriteLine(type + ": " + message);
		}
	}

	public static class RenderSettings
	{
		public static Color ambientSkyColor;
		public static Material skybox;
	}

	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float[] layerCullDistances = new float[32];
		public static Camera main =>
			Host.scene.Where(g => g.in_scene && g.activeInHierarchy && g.tag == "MainCamera")
				.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
	}

	public class AudioListener : Behaviour { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1, pitch = 1, dopplerLevel = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// No sound plays, and isPlaying stays true until Stop; in Unity it turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() => isPlaying = clip;
		public void Stop() => isPlaying = false;
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime { get; internal set; }
		public bool IsName(string name) => state == name;
	}

	public class Animator : Behaviour
	{
		[NonSerialized] internal string state = "";
		[NonSerialized] internal float state_time;
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
		public void Play(string stateName) { state = stateName; state_time = 0; }
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
		/// <summary>
		/// The layer index is ignored, and normalizedTime is seconds since Play rather than Unity's
		/// fraction of the state's length.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo { state = state, normalizedTime = state_time };
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string name, Color value) => colors[name] = value;
		public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : new Color(0, 0, 0, 0);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	/// <summary>A box of `size` around its transform's position (rotation left out).</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		internal (Vector3 min, Vector3 max) Bounds()
		{
			var s = Vector3.Scale(size, transform.lossy_scale);
			var half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
			var p = transform.position;
			return (p - half, p + half);
		}

		internal bool Overlaps(Collider other)
		{
			var (a0, a1) = Bounds();
			var (b0, b1) = other.Bounds();
			return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
		}

		// slab test: distance along the ray to the box, or -1
		internal float Cast(Vector3 origin, Vector3 dir)
		{
			var (min, max) = Bounds();
			float near = 0, far = float.MaxValue;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return -1;
			}
			return near;
		}
	}

	public class WheelCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		/// <summary>
		/// The force is added to velocity as is, ignoring mass and time step, unlike Unity's
		/// default force mode.
		/// </summary>
		public void AddForce(Vector3 force) => velocity = velocity + force;
	}

	public struct JointSpring { public float damper; }
	public struct JointLimits { public float min, max; }

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor, axis;
		public bool enableCollision;
	}

	public class HingeJoint : Joint
	{
		public bool useSpring, useLimits;
		public JointSpring spring;
		public JointLimits limits;
	}

	public struct RaycastHit
	{
		internal Collider collider;
		internal float distance;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			var dir = direction / direction.magnitude;
			float best = float.MaxValue;
			foreach (var c in Host.Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d = c.Cast(origin, dir);
				if (d >= 0 && d <= maxDistance && d < best) { best = d; hitInfo = new RaycastHit { collider = c, distance = d }; }
			}
			return hitInfo.collider != null;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds, resume_at;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime
	{
		internal float seconds, resume_at;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}

	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
