// Stand-in for Unity's scene objects (UnityEngine): Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and coroutines. A plain engine that runs the game's scripts on .NET; Unity is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string own_name;
		internal bool destroyed;
		public virtual string name { get => own_name; set => own_name = value; }

		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool a_null = !a, b_null = !b;
			if (a_null || b_null) return a_null && b_null;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static Object Instantiate(Object original) => Copier.Instantiate(original, null, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Copier.Instantiate(original, position, rotation, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
			Copier.Instantiate(original, position, rotation, parent);
		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t)
		{
			if (obj) Host.destroy_queue.Add((obj, Time.time + t));
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool is_asset;
		bool active_self = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			var t = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			t.game_object = this;
			components.Add(t);
			Host.scene.Add(this);
			foreach (var type in types)
				if (type != typeof(RectTransform)) AddComponent(type);
		}

		/// <summary>
		/// The name is compared as a whole string, so a name containing slashes never matches here,
		/// whereas Unity's GameObject.Find treats slashes as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Host.scene.FirstOrDefault(g => g.in_scene && g.activeInHierarchy && g.name == name);
		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active_self;
		public bool activeInHierarchy => active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool in_scene => !transform.root.gameObject.is_asset && !destroyed;

		public void SetActive(bool value)
		{
			if (value == active_self) return;
			bool was = activeInHierarchy;
			active_self = value;
			if (in_scene && was != activeInHierarchy) Host.Activation(this, activeInHierarchy);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t && !c.destroyed) return t;
			return default;
		}
		internal Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.game_object = this;
			Copier.Defaults(c);
			components.Add(c);
			if (in_scene && activeInHierarchy) Host.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public void SendMessage(string methodName) => Messages.Send(this, methodName, Messages.no_argument);
		public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value);
	}

	public class Component : Object
	{
		internal GameObject game_object;
		public GameObject gameObject => game_object;
		public Transform transform => game_object.transform;
		public override string name { get => game_object.name; set => game_object.name = value; }
		public string tag { get => game_object.tag; set => game_object.tag = value; }
		public T GetComponent<T>() => game_object.GetComponent<T>();
		public T GetComponentInChildren<T>()
		{
			if (!game_object.activeInHierarchy) return default;
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (var child in transform.children)
			{
				var found = child.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default;
		}
		public void SendMessage(string methodName) => game_object.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => game_object.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		bool own_enabled = true;
		public bool enabled
		{
			get => own_enabled;
			set
			{
				if (value == own_enabled) return;
				own_enabled = value;
				if (this is MonoBehaviour m && game_object.in_scene && game_object.activeInHierarchy && m.awoken)
					Messages.Call(m, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Transform : Component
	{
		internal Transform parent_transform;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 local_position;
		internal Quaternion local_rotation = Quaternion.identity;
		Vector3 local_scale = Vector3.one;

		public Vector3 localPosition { get => local_position; set => local_position = value; }
		public Quaternion localRotation { get => local_rotation; set => local_rotation = value; }
		public Vector3 localScale { get => local_scale; set => local_scale = value; }
		internal Vector3 lossy_scale => parent_transform == null ? local_scale : Vector3.Scale(parent_transform.lossy_scale, local_scale);

		public Vector3 position
		{
			get => parent_transform == null ? local_position
				: parent_transform.position + parent_transform.rotation * Vector3.Scale(parent_transform.lossy_scale, local_position);
			set
			{
				if (parent_transform == null) { local_position = value; return; }
				var s = parent_transform.lossy_scale;
				var v = parent_transform.rotation.inverse * (value - parent_transform.position);
				local_position = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
			}
		}
		public Quaternion rotation
		{
			get => parent_transform == null ? local_rotation : parent_transform.rotation * local_rotation;
			set => local_rotation = parent_transform == null ? value : parent_transform.rotation.inverse * value;
		}
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public Transform parent { get => parent_transform; set => SetParent(value); }
		public Transform root => parent_transform == null ? this : parent_transform.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Only a direct child whose name equals the whole string is found here, whereas Unity's
		/// Transform.Find also accepts a slash-separated path to deeper descendants.
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
		public Transform FindChild(string n) => Find(n);
		public void SetSiblingIndex(int index)
		{
			// Root transforms are left in place here, whereas Unity's SetSiblingIndex also
			// reorders root objects within the scene.
			if (parent_transform == null) return;
			var list = parent_transform.children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public void SetParent(Transform p)
		{
			if (p == parent_transform) return;
			var go = game_object;
			bool was_active = go.activeInHierarchy, was_in_scene = go.in_scene;
			var pos = position;
			var rot = rotation;
			parent_transform?.children.Remove(this);
			parent_transform = p;
			p?.children.Add(this);
			position = pos;
			rotation = rot;
			if (!go.in_scene || !was_in_scene) return;
			if (was_active != go.activeInHierarchy) Host.Activation(go, go.activeInHierarchy);
		}

		internal IEnumerable<Transform> Hierarchy()
		{
			yield return this;
			foreach (var c in children.ToList())
				foreach (var t in c.Hierarchy()) yield return t;
		}
	}

	public class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object waiting;
		internal int yield_frame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Host.coroutines.Add(c);
			Host.Step(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, Messages.no_argument);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine((IEnumerator)Messages.Invoke(this, Messages.Find(GetType(), methodName, value), value));
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.done = true;
			Host.coroutines.Remove(routine);
		}
		public static void print(object message) => Debug.Log(message);
	}

	// Finds a script's method by name, as Unity's messages do (public or not, converting the argument).
	static class Messages
	{
		internal static readonly object no_argument = new object();
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static MethodInfo Find(Type type, string name, object value)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var methods = t.GetMethods(flags | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToList();
				if (methods.Count == 0) continue;
				if (value == no_argument)
					return methods.FirstOrDefault(m => m.GetParameters().Length == 0) ?? methods[0];
				return methods.FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(value, m.GetParameters()[0].ParameterType, false))
					?? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(value, m.GetParameters()[0].ParameterType, true))
					?? methods.FirstOrDefault(m => m.GetParameters().Length == 0) ?? methods[0];
			}
			return null;
		}

		static bool Fits(object value, Type type, bool widen)
		{
			if (value == null) return !type.IsValueType;
			if (type.IsInstanceOfType(value)) return true;
			return widen && value is IConvertible && type.IsPrimitive && (value.GetType().IsPrimitive);
		}

		internal static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			return System.Convert.ChangeType(value, type);
		}

		internal static bool Call(MonoBehaviour target, string name, object value = null)
		{
			var m = Find(target.GetType(), name, value ?? no_argument);
			if (m == null) return false;
			if (m.GetParameters().Length == 1 && (value == null || value == no_argument))
			{
				Debug.LogError($"Failed to call function {name} of class {target.GetType().Name}: it requires 1 parameter");
				return true;
			}
			if (Invoke(target, m, value) is IEnumerator routine) target.StartCoroutine(routine);
			return true;
		}

		// calls the method with the argument converted to its parameter, rethrowing what the method throws
		internal static object Invoke(MonoBehaviour target, MethodInfo m, object value)
		{
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? new object[0] : new[] { Convert(value, ps[0].ParameterType) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
		}

		internal static void Send(GameObject go, string name, object value)
		{
			bool received = false;
			if (go && go.activeInHierarchy)
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
					received |= Call(mb, name, value);
			if (!received) Debug.LogError($"SendMessage {name} has no receiver on {(go ? go.name : "null")}");
		}
	}
}
