// Stand-in for the Unity host (not rebuilt): the host's door of the plain engine. Host.Frame runs one frame
// (Start, triggers, Update, coroutines, animators, destroys that are due) on a simulated clock; the host
// registers what Resources.Load returns, presses keys, receives Application.LoadLevel's index, and resets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(Object obj, float due)> destroy_queue = new List<(Object, float)>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static HashSet<KeyCode> keys_next = new HashSet<KeyCode>(), keys_now = new HashSet<KeyCode>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		internal static int frame_count;

		/// <summary>The level index that Application.LoadLevel last handed on, or -1.</summary>
		public static int requested_level = -1;
		/// <summary>What Application.systemLanguage answers.</summary>
		public static SystemLanguage system_language = SystemLanguage.English;

		/// <summary>Makes Resources.Load(path) return the asset; a GameObject becomes an asset whose scripts do not run.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go) go.is_asset = true;
			resources[path] = asset;
		}

		/// <summary>Input.GetKeyDown(key) answers true during the next frame.</summary>
		public static void Press(KeyCode key) => keys_next.Add(key);

		public static void Reset()
		{
			foreach (var g in scene) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }	// the old scene's objects read as null, as after a scene change
			scene.Clear(); coroutines.Clear(); destroy_queue.Clear(); resources.Clear(); overlaps.Clear();
			keys_next.Clear(); keys_now.Clear();
			PlayerPrefs.values.Clear();
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
			frame_count = 0;
			requested_level = -1;
			Application.loadedLevel = 0;
			system_language = SystemLanguage.English;
			Random.generator = new System.Random(1);
		}

		static IEnumerable<MonoBehaviour> Behaviours() =>
			scene.Where(g => g.in_scene && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		/// <summary>
		/// Only Start, Update, trigger messages, coroutines, animator time and due destroys run
		/// here; Unity's frame also calls FixedUpdate and LateUpdate.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			frame_count++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			keys_now = keys_next;
			keys_next = new HashSet<KeyCode>();
			foreach (var mb in Behaviours())
				if (Live(mb) && !mb.started) { mb.started = true; Messages.Call(mb, "Start"); }
			Triggers();
			foreach (var mb in Behaviours())
				if (Live(mb) && mb.started) Messages.Call(mb, "Update");
			foreach (var c in coroutines.ToList())
				if (!c.done && Ready(c)) Step(c);
			foreach (var a in scene.Where(g => g.in_scene && g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).ToList())
				if (a.enabled) a.state_time += deltaTime;
			foreach (var d in destroy_queue.ToList())
				if (d.due <= Time.time) { destroy_queue.Remove(d); DestroyNow(d.obj); }
			keys_now.Clear();
		}

		static bool Live(MonoBehaviour mb) => mb && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy && mb.gameObject.in_scene;

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.awoken) return;
			mb.awoken = true;
			Messages.Call(mb, "Awake");
			if (mb && mb.enabled && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnEnable");
		}

		internal static void Activation(GameObject go, bool active)
		{
			foreach (var t in go.transform.Hierarchy())
			{
				if (t.gameObject.activeInHierarchy != active) continue;
				foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					if (active && !mb.awoken) Wake(mb);
					else if (mb.awoken && mb.enabled)
					{
						if (!active) StopAll(mb);
						Messages.Call(mb, active ? "OnEnable" : "OnDisable");
					}
				}
			}
		}

		static void StopAll(MonoBehaviour mb)
		{
			foreach (var c in coroutines.Where(c => c.owner == mb).ToList()) mb.StopCoroutine(c);
		}

		static bool Ready(Coroutine c)
		{
			if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); return false; }
			switch (c.waiting)
			{
				case WaitForSeconds w: return Time.time >= w.resume_at;
				case WaitForSecondsRealtime w: return Time.realtimeSinceStartup >= w.resume_at;
				case Coroutine other: return other.done;
				default: return frame_count > c.yield_frame;
			}
		}

		internal static void Step(Coroutine c)
		{
			while (!c.done)
			{
				var top = c.stack.Peek();
				if (!top.MoveNext())
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) w.resume_at = Time.time + w.seconds;
				if (y is WaitForSecondsRealtime r) r.resume_at = Time.realtimeSinceStartup + r.seconds;
				c.waiting = y;
				c.yield_frame = frame_count;
				return;
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				bool was_active = go.activeInHierarchy && go.in_scene;
				foreach (var t in go.transform.Hierarchy().ToList())
					foreach (var c in t.gameObject.components.ToList()) Remove(c, was_active && t.gameObject.activeInHierarchy);
				foreach (var t in go.transform.Hierarchy().ToList()) { t.gameObject.destroyed = true; scene.Remove(t.gameObject); }
				go.transform.parent_transform?.children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				Remove(c, c.gameObject.activeInHierarchy && c.gameObject.in_scene);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Remove(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				StopAll(mb);
				if (active && mb.enabled) Messages.Call(mb, "OnDisable");
				Messages.Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static IEnumerable<Collider> Colliders() =>
			scene.Where(g => g.in_scene && g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

		static void Triggers()
		{
			var cols = Colliders().ToList();
			foreach (var pair in overlaps.ToList())
				if (!cols.Contains(pair.Item1) || !cols.Contains(pair.Item2)) overlaps.Remove(pair);
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// Any pair that includes a trigger reports here with no Rigidbody needed,
					// while Unity sends trigger messages only when one of the two has a Rigidbody.
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					bool now = a.Overlaps(b), before = overlaps.Contains((a, b));
					if (now == before) continue;
					if (now) overlaps.Add((a, b)); else overlaps.Remove((a, b));
					string message = now ? "OnTriggerEnter" : "OnTriggerExit";
					Tell(a, b, message);
					Tell(b, a, message);
				}
		}

		// to the collider's object and, as in Unity, to the object of the Rigidbody it is attached to
		static void Tell(Collider receiver, Collider other, string message)
		{
			if (!receiver || !receiver.gameObject.activeInHierarchy) return;
			var t = receiver.transform;
			while (t != null && !t.gameObject.GetComponent<Rigidbody>()) t = t.parent;
			var targets = new List<GameObject> { receiver.gameObject };
			if (t != null && t.gameObject != receiver.gameObject) targets.Add(t.gameObject);
			foreach (var go in targets)
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
					if (mb.awoken) Messages.Call(mb, message, other);
		}
	}

	static class Copier
	{
		static readonly HashSet<string> engine_state = new HashSet<string> { "game_object", "destroyed", "awoken", "started", "parent_transform", "children", "components" };
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original is Component oc ? oc.gameObject : original as GameObject;
			// Materials and other assets throw here, while Unity's Instantiate copies them.
			if (source == null) throw new ArgumentException("Only GameObjects and components can be instantiated here.");
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			if (parent != null) copy.transform.SetParent(parent);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			copy.is_asset = false;
			if (copy.in_scene && copy.activeInHierarchy) Host.Activation(copy, true);
			return original is Component ? map[original] : copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			copy.is_asset = true;
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (!source.activeSelf) copy.SetActive(false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var c in source.components.Skip(1))
				map[c] = copy.AddComponent(c.GetType());
			foreach (var child in source.transform.children)
			{
				var cc = CopyTree(child.gameObject, map);
				cc.is_asset = false;
				cc.transform.parent_transform = copy.transform;
				copy.transform.children.Add(cc.transform);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(flags))
				{
					if (f.IsNotSerialized || engine_state.Contains(f.Name) || f.IsLiteral || f.IsInitOnly && !engine) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Clone(f.GetValue(from), map));
				}
			}
		}

		// as Unity's serializer: a script's serialized strings, arrays and [Serializable] class fields are never null
		internal static void Defaults(object target)
		{
			for (var t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(flags))
				{
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(target) != null) continue;
					var type = f.FieldType;
					if (type == typeof(string)) f.SetValue(target, "");
					else if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
					else if (type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type != typeof(string) && !type.IsAbstract)
					{
						var value = Activator.CreateInstance(type, true);
						Defaults(value);
						f.SetValue(target, value);
					}
				}
		}

		static object Clone(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
				case string _: return value;
				case Array a:
					var arr = (Array)a.Clone();
					for (int i = 0; i < arr.Length; i++) arr.SetValue(Clone(arr.GetValue(i), map), i);
					return arr;
				case IList list when value.GetType().IsGenericType:
					var copy = (IList)Activator.CreateInstance(value.GetType());
					foreach (var item in list) copy.Add(Clone(item, map));
					return copy;
			}
			var type = value.GetType();
			// A value of a non-serializable type is handed over shared, so the copy refers to the
			// original's object, while Unity leaves such fields uncopied.
			if (type.IsPrimitive || type.IsEnum || !type.IsSerializable || type.Namespace == "System") return value;
			var result = type.IsValueType ? value : Activator.CreateInstance(type, true);
			if (type.IsValueType) return value;
			CopyFields(value, result, map);
			return result;
		}
	}
}
