// Stand-in for the Unity engine's objects, components, behaviours, coroutines and player loop.
// A plain stand-in written for these scripts: it keeps one scene in memory and runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static void Destroy(Object obj)
		{
			// Only a GameObject is removed, and at once. Destroying a component does nothing here,
			// while Unity removes components too and destroys at the end of the frame.
			if (obj is GameObject go) go.Remove();
		}

		// A new object with the original's name, tag and layer and fresh components of the same types.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			if (source.transform is RectTransform) copy.AddComponent(typeof(RectTransform));
			// Field values and children are not copied and rotation is ignored, unlike Unity's
			// Instantiate, which clones them.
			foreach (var c in source.components.Where(c => c != source.transform)) copy.AddComponent(c.GetType());
			copy.transform.position = position;
			return copy;
		}

		public override string ToString() => name;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		/// <summary>
		/// No OnEnable or OnDisable is sent here, as Unity would send.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			if (c is Transform t)
			{
				// As in Unity, a RectTransform takes the Transform's place.
				t.CopyFrom(transform);
				components[components.IndexOf(transform)] = t;
				transform = t;
				return t;
			}
			components.Add(c);
			Host.components.Add(c);
			// Awake is sent even on an inactive object, whereas Unity waits until the object is
			// first active.
			Host.Send(c, "Awake");
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T[] GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

		/// <summary>
		/// Matches by name only, so a path with slashes finds nothing here, unlike Unity.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

		// Takes the object and its children out of the scene.
		internal void Remove()
		{
			foreach (var child in transform.children.ToArray()) child.gameObject.Remove();
			destroyed = true;
			transform.parent?.children.Remove(transform);
			Host.objects.Remove(this);
			Host.components.RemoveAll(c => c.gameObject == this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		// Runs the routine to its first yield at once; the player loop resumes it.
		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

		public Coroutine StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)Host.Method(GetType(), methodName, 0).Invoke(this, null), methodName);

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			var co = new Coroutine { routine = routine, owner = this, methodName = methodName };
			Host.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var co in Host.coroutines.Where(c => c.owner == this && c.methodName == methodName)) co.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var co in Host.coroutines.Where(c => c.owner == this)) co.done = true;
		}

		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		object waitingFor;
		int yieldFrame;
		double resumeTime;

		internal void Step()
		{
			try
			{
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e)
			{
				done = true;
				Host.LogException(e);
				return;
			}
			waitingFor = routine.Current;
			yieldFrame = Host.frame;
			// Time here is frame / 60, so WaitForSeconds counts frames at a fixed 60 a second.
			if (waitingFor is WaitForSeconds w) resumeTime = Host.Now + w.seconds;
		}

		// null: the next frame; WaitForSeconds: once Time.time reaches its end; a Coroutine once it has
		// finished; a WWW once it is done.
		internal bool Ready => Host.frame > yieldFrame && waitingFor switch
		{
			WaitForSeconds _ => Host.Now + 1e-9 >= resumeTime,
			Coroutine c => c.done,
			WWW w => w.isDone,
			_ => true
		};
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	/// <summary>
	/// The host's side of the engine: the scene, the player loop, registered assets, input for a frame.
	/// </summary>
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static int frame;
		internal static double Now => frame / 60.0;

		/// <summary>Set by Application.Quit: the host stops after the current command.</summary>
		public static bool quit;

		/// <summary>Builds scene N; SceneManager.LoadScene calls it after clearing the scene.</summary>
		public static Action<int> sceneBuilder;

		/// <summary>Any object in the scene by name, active or not.</summary>
		public static GameObject Find(string name) => objects.FirstOrDefault(g => g.name == name);

		/// <summary>An asset for Resources.Load; a GameObject becomes a prefab, out of the scene.</summary>
		public static void Register(string name, Object asset)
		{
			if (asset is GameObject go) objects.Remove(go);
			resources[name] = asset;
		}

		public static void Clear()
		{
			foreach (var go in objects.ToArray()) go.Remove();
			coroutines.Clear();
		}

		public static void PressKey(string name) => Input.keys.Add(name);
		public static void PressTouch(Vector2 position, TouchPhase phase) => Input.touchList = new[] { new Touch { position = position, phase = phase } };
		public static void PressMouse(Vector3 position) { Input.mousePosition = position; Input.mouseDown = true; }
		public static void HoldAxis(string name, float value) => Input.axes[name] = value;
		public static void HoldTilt(Vector3 value) => Input.acceleration = value;

		public static void Frame()
		{
			for (int i = 0; i < components.Count; i++)
			{
				if (components[i] is MonoBehaviour mb && !mb.started && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			}
			var live = components.ToArray();
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
			// times per frame on a fixed timestep.
			foreach (var c in live) if (c.gameObject.activeInHierarchy && c is MonoBehaviour) Send(c, "FixedUpdate");
			foreach (var c in live) if (c.gameObject.activeInHierarchy && c is MonoBehaviour) Send(c, "Update");
			foreach (var co in coroutines.ToArray())
			{
				if (!co.owner.gameObject.activeInHierarchy) co.done = true;
				if (!co.done && co.Ready) co.Step();
			}
			coroutines.RemoveAll(co => co.done);
			foreach (var source in components.OfType<AudioSource>().ToArray())
				if (source.gameObject.activeInHierarchy) source.Mix();
			frame++;
			Input.keys.Clear();
			Input.touchList = new Touch[0];
			Input.mouseDown = false;
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Method(Type type, string name, int parameters)
		{
			if (!methods.TryGetValue((type, name, parameters), out var m))
			{
				for (var t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
				methods[(type, name, parameters)] = m;
			}
			return m;
		}

		// Calls a message (Awake, Start, Update, ...) if the behaviour has it; an exception is logged.
		internal static void Send(Component c, string message, params object[] args)
		{
			var m = Method(c.GetType(), message, args.Length);
			if (m == null || c.gameObject.destroyed) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		/// <summary>Prints an exception as Unity's console does.</summary>
		public static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
	}
}
