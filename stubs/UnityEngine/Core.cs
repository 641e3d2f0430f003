// Stand-in for Unity's object model and frame loop (UnityEngine): objects, prefabs, components, lifecycle, coroutines, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public class UnityException : Exception { public UnityException(string message) : base(message) { } }
	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// The constructor ignores its type, and AddComponent adds nothing for it, unlike Unity, which
	/// adds the required component too.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object b ? this == b : o is null && Dead(this);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name;

		public static void Destroy(Object obj) { if (obj) Engine.doomed.Add(obj); }
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = Copy(source.transform, null, map).gameObject;
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake(copy);
			return (T)map[original];
		}

		static Transform Copy(Transform t, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(t.name) { tag = t.tag, activeSelf = t.gameObject.activeSelf };
			go.transform.parent = parent;
			map[t.gameObject] = go;
			map[t] = go.transform;
			go.transform.localPosition = t.localPosition;
			go.transform.localRotation = t.localRotation;
			go.transform.localScale = t.localScale;
			foreach (var c in t.gameObject.components.Skip(1))
				map[c] = go.Add((Component)Activator.CreateInstance(c.GetType(), true), false);
			foreach (var child in t.children)
				Copy(child, go.transform, map);
			return go.transform;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (from is MonoBehaviour && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = f.GetValue(from);
					if (v is Object o && map.TryGetValue(o, out var m)) v = m;
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						var b = (Array)a.Clone();
						for (int i = 0; i < b.Length; i++)
							if (b.GetValue(i) is Object e && map.TryGetValue(e, out var n)) b.SetValue(n, i);
						v = b;
					}
					// Values that are not Objects or arrays of Objects, such as lists, are
					// assigned as they are, so copy and original share them, unlike Unity, which
					// copies serialized values.
					f.SetValue(to, v);
				}
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab;
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool live => !destroyed && Engine.loaded && !transform.root.gameObject.prefab;

		public GameObject(string name)
		{
			this.name = name;
			Add(new Transform(), false);
			Engine.scene.Add(this);
		}

		internal Component Add(Component c, bool wake)
		{
			c.gameObject = this;
			components.Add(c);
			// Before the first Engine.Step nothing is live, so components added while a scene is
			// built get Awake and OnEnable only on that step, unlike Unity, which calls Awake
			// inside AddComponent.
			if (wake && live && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T(), true);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			if (value == activeSelf) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!live || was == activeInHierarchy) return;
			if (value) Engine.Wake(this);
			else foreach (var b in Engine.Tree(transform).SelectMany(t => t.gameObject.components).OfType<MonoBehaviour>())
				if (b.enabled && b.awoken) Engine.Call(b, "OnDisable");
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (var b in components.OfType<MonoBehaviour>().ToArray())
				{
					var m = Engine.Method(b.GetType(), methodName);
					if (m == null) continue;
					received = true;
					var args = m.GetParameters().Length == 0 ? null : new[] { value };
					Engine.Guard(() => m.Invoke(b, args));
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		static IEnumerable<GameObject> Active => Engine.Live().Where(g => g.activeInHierarchy);
		/// <summary>
		/// Matches the whole name only; Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Active.FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(g => g.tag == tag);
		/// <summary>
		/// Any tag string works, and an unused one gives an empty array, unlike Unity, which throws
		/// for a tag not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		GameObject owner;
		public GameObject gameObject { get => owner; internal set => owner = value; }
		public override string name { get => owner.name; set => owner.name = value; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
		internal virtual void Activated() { }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy && gameObject.live)
					Engine.Call(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double until;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			Engine.Resume(co);
			return co;
		}
	}

	public class Transform : Component
	{
		Transform holder;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			// Parents' scale is ignored here, unlike Unity, whose world position scales the local
			// offset by each parent's scale.
			get => holder == null ? localPosition : holder.position + holder.rotation * localPosition;
			set => localPosition = holder == null ? value : Quaternion.Inverse(holder.rotation) * (value - holder.position);
		}
		public Quaternion rotation
		{
			get => holder == null ? localRotation : holder.rotation * localRotation;
			set => localRotation = holder == null ? value : Quaternion.Inverse(holder.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public void LookAt(Vector3 point)
		{
			var d = point - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d);
		}

		public Transform parent { get => holder; set => SetParent(value); }
		public void SetParent(Transform value)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			holder?.children.Remove(this);
			holder = value;
			holder?.children.Add(this);
			position = p;
			rotation = r;
		}
		public Transform root => holder == null ? this : holder.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public void SetSiblingIndex(int index)
		{
			if (holder == null) return;
			holder.children.Remove(this);
			holder.children.Insert(Math.Min(index, holder.children.Count), this);
		}
	}

	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> doomed = new List<Object>();
		internal static bool loaded;
		public static List<string> Logs = new List<string>();
		public static bool Ended => Application.requestedLevel != null || Application.quitRequested;

		public static void Reset()
		{
			scene.Clear();
			coroutines.Clear();
			doomed.Clear();
			Logs.Clear();
			loaded = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Load(null);
			SystemInfo.Reset();
			QualitySettings.SetQualityLevel(0);
			Application.Reset();
			Social.Reset();
		}

		public static GameObject Prefab(GameObject root)
		{
			root.prefab = true;
			foreach (var t in Tree(root.transform)) scene.Remove(t.gameObject);
			return root;
		}

		public static void Step()
		{
			Input.Frame();
			Time.Frame();
			if (!loaded)
			{
				loaded = true;
				foreach (var g in scene.ToArray()) if (g.transform.parent == null) Wake(g);
			}
			foreach (var b in Behaviours().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
			Physics.Step();
			foreach (var b in Behaviours()) if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
			NavMeshAgent.Step();
			foreach (var co in coroutines.ToArray())
				if (co.routine != null && co.frame < Time.frameCount && Time.now >= co.until - 1e-6) Resume(co);
			foreach (var o in doomed.ToArray())
			{
				if (o is GameObject g)
				{
					g.transform.parent = null;
					// Destroyed behaviours get no OnDisable or OnDestroy call, unlike Unity.
					foreach (var t in Tree(g.transform)) { t.gameObject.destroyed = true; t.gameObject.components.ForEach(c => c.destroyed = true); scene.Remove(t.gameObject); }
				}
				else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			}
			doomed.Clear();
			coroutines.RemoveAll(co => co.owner.destroyed || co.routine == null);
		}

		internal static IEnumerable<GameObject> Live() => scene.Where(g => g.live).ToArray();
		static MonoBehaviour[] Behaviours() => Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken && !b.destroyed).ToArray();
		internal static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.children.ToArray().SelectMany(Tree));

		internal static void Wake(GameObject g)
		{
			foreach (var t in Tree(g.transform).Where(t => t.gameObject.activeInHierarchy).ToArray())
				foreach (var c in t.gameObject.components.ToArray()) Wake(c);
		}

		internal static void Wake(Component c)
		{
			c.Activated();
			if (!(c is MonoBehaviour b)) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled) Call(b, "OnEnable");
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		internal static void Call(MonoBehaviour b, string name)
		{
			var m = Method(b.GetType(), name);
			if (m != null) Guard(() => m.Invoke(b, null));
		}

		internal static bool Guard(Action action)
		{
			try { action(); return true; }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Debug.LogError(e.GetType().Name + ": " + e.Message);
				return false;
			}
		}

		internal static void Resume(Coroutine co)
		{
			var go = co.owner.gameObject;
			if (co.owner.destroyed || !go.activeInHierarchy) { co.routine = null; return; }
			bool more = false;
			if (!Guard(() => more = co.routine.MoveNext()) || !more) { co.routine = null; co.until = double.MaxValue; return; }
			co.frame = Time.frameCount;
			// Any value yielded other than WaitForSeconds waits one frame, including a Coroutine,
			// which in Unity waits until that coroutine finishes.
			co.until = co.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
		}
	}
}
