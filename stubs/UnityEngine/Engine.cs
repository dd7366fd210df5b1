// Stand-in for the Unity engine's player loop, driven by a host (the play program or a test):
// scenes registered by index, Awake/Start/FixedUpdate/Update and the other messages found by name,
// coroutines, Instantiate and Destroy, the plain physics step, and a domain reload of the statics.
// Frames have a fixed length, so that a run repeats exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Unscaled length of a frame, in seconds; also the fixed step.</summary>
		public const float FrameTime = 0.02f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<Object> pendingDestroy = new HashSet<Object>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static int frameCount;
		static int loading;
		internal static int? levelToLoad;

		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public object wait;
			public double resumeAt;
			public int frame;
		}

		public static void RegisterScene(int index, Action build) => scenes[index] = build;

		/// <summary>Destroys every object but those kept on load and builds the scene registered
		/// under that index; Awake runs once the whole scene is built, as when Unity loads a scene.</summary>
		public static void LoadLevel(int index)
		{
			Application.isPlaying = true;
			foreach (GameObject g in objects.Where(g => !g.keptOnLoad).ToList())
				Remove(g);
			touching.Clear();
			pendingDestroy.Clear();
			loading++;
			try { scenes[index](); }
			finally { loading--; }
			foreach (GameObject g in objects.ToList())
				Awaken(g);
		}

		/// <summary>Runs one frame: Start for new behaviours, the fixed steps that are due, Update,
		/// the animations, the coroutines, then the destructions and a level load.</summary>
		public static void Step()
		{
			Application.isPlaying = true;
			frameCount++;
			Input.BeginFrame();
			Time.frameDelta = FrameTime * Time.timeScale;
			Time.now += Time.frameDelta;
			while (Behaviours().Where(b => b.awoken && !b.started && b.enabled).ToList() is var fresh && fresh.Count > 0)
				foreach (MonoBehaviour b in fresh)
				{
					b.started = true;
					Call(b, "Start");
				}
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.now + 1e-6)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Send("FixedUpdate");
				Triggers();
				Time.inFixedStep = false;
			}
			Send("Update");
			foreach (Component c in ActiveComponents())
			{
				(c as Animation)?.Advance(Time.deltaTime);
				(c as Animator)?.Advance(Time.deltaTime);
			}
			foreach (Routine r in routines.ToList())
				if (routines.Contains(r) && r.frame < frameCount && (!(r.wait is WaitForSeconds) || Time.now >= r.resumeAt - 1e-6))
					Resume(r);
			foreach (Object o in pendingDestroy.ToList())
				Destroy(o, true);
			pendingDestroy.Clear();
			foreach (UI.VerticalLayoutGroup group in ActiveComponents().OfType<UI.VerticalLayoutGroup>().Where(g => g.enabled))
				group.Arrange();
			if (levelToLoad is int level)
			{
				levelToLoad = null;
				LoadLevel(level);
			}
		}

		/// <summary>Runs frames for that many seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
				Step();
		}

		/// <summary>Clicks the active, enabled button of that name, if one of its graphics is shown;
		/// false when there is none to click.</summary>
		public static bool Click(string name)
		{
			UI.Button button = objects.Where(g => !g.destroyed && g.name == name && g.activeInHierarchy)
				.Select(g => g.GetComponent<UI.Button>())
				.FirstOrDefault(b => b != null && b.enabled && b.GetComponentsInChildren<UI.Graphic>().Any(g => g.enabled));
			button?.onClick.Invoke();
			return button != null;
		}

		/// <summary>The application loses focus: OnApplicationPause(true) goes to every behaviour.</summary>
		public static void Background() => Send("OnApplicationPause", true);

		/// <summary>The editor's gizmo pass: clears the record and calls OnDrawGizmos everywhere.</summary>
		public static void DrawGizmos()
		{
			Gizmos.drawn.Clear();
			foreach (MonoBehaviour b in Behaviours().ToList())
				Call(b, "OnDrawGizmos");
		}

		/// <summary>A fresh start, as Unity's domain reload: the engine's state and the statics of
		/// the given assemblies go back to their initial values, re-running type initializers.</summary>
		public static unsafe void Reload(params Assembly[] assemblies)
		{
			foreach (Assembly assembly in assemblies.Prepend(typeof(Engine).Assembly))
				foreach (Type type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains('<')))
				{
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly)
							f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
					// Reflection's Invoke does not run an initializer twice; its code is called directly.
					if (type.TypeInitializer != null)
						((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
				}
		}

		internal static IEnumerable<Component> ActiveComponents() =>
			objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).ToList();

		static IEnumerable<MonoBehaviour> Behaviours() => ActiveComponents().OfType<MonoBehaviour>();

		static void Send(string message, object arg = null)
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.enabled).ToList())
				if (!b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, message, arg);
		}

		/// <summary>Sends a message to every behaviour of one object, enabled or not.</summary>
		internal static void SendTo(GameObject g, string message, object arg)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				Call(b, message, arg);
		}

		/// <summary>Calls the method of that name declared by the most derived class, whatever its
		/// access, with arg when it takes one parameter; an exception is logged, as Unity does.</summary>
		internal static object Call(MonoBehaviour b, string name, object arg = null, bool coroutine = false)
		{
			if (!methods.TryGetValue((b.GetType(), name), out MethodInfo method))
			{
				for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[(b.GetType(), name)] = method;
			}
			if (method == null || method.ReturnType == typeof(IEnumerator) != coroutine)
				return null;
			try
			{
				return method.Invoke(b, method.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
				return null;
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, string name, IEnumerator body)
		{
			if (body == null)
				return;
			Routine r = new Routine { owner = owner, name = name, body = body };
			routines.Add(r);
			Resume(r);
		}

		static void Resume(Routine r)
		{
			bool more;
			try
			{
				more = r.body.MoveNext();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				more = false;
			}
			if (!more)
			{
				routines.Remove(r);
				return;
			}
			r.wait = r.body.Current;
			r.frame = frameCount;
			if (r.wait is WaitForSeconds w)
				r.resumeAt = Time.now + w.seconds;
		}

		/// <summary>Awake for every behaviour of the object's active hierarchy that has not had it,
		/// unless a scene or a clone is being built.</summary>
		internal static void Awaken(GameObject root)
		{
			if (loading > 0)
				return;
			foreach (GameObject g in root.Hierarchy())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
					if (!b.awoken && !b.destroyed)
					{
						b.awoken = true;
						Call(b, "Awake");
					}
		}

		internal static Type FindType(string name) =>
			AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).First(t => t != null);

		internal static void Destroy(Object obj, bool immediate)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
				return;
			if (!immediate)
			{
				pendingDestroy.Add(obj);
				return;
			}
			if (obj is GameObject g)
			{
				g.transform.Orphan();
				Remove(g);
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				routines.RemoveAll(r => ReferenceEquals(r.owner, c));
			}
			else
				obj.destroyed = true;
		}

		static void Remove(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToList())
				Remove(child.gameObject);
			g.destroyed = true;
			foreach (Component c in g.components)
				c.destroyed = true;
			objects.Remove(g);
			routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, g));
		}

		/// <summary>After a fixed step: every active controller against every trigger box; a pair
		/// that begins or ends touching sends OnTriggerEnter or OnTriggerExit to both objects.</summary>
		static void Triggers()
		{
			List<Component> active = ActiveComponents().ToList();
			List<BoxCollider> triggers = active.OfType<BoxCollider>().Where(b => b.enabled && b.isTrigger).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (CharacterController controller in active.OfType<CharacterController>().Where(c => c.enabled))
				foreach (BoxCollider box in triggers)
					if (box.gameObject != controller.gameObject && box.Touches(controller))
						now.Add((controller, box));
			foreach ((Collider controller, Collider box) in now.Except(touching).ToList())
			{
				SendTo(box.gameObject, "OnTriggerEnter", controller);
				SendTo(controller.gameObject, "OnTriggerEnter", box);
			}
			foreach ((Collider controller, Collider box) in touching.Except(now).ToList())
				if (!controller.destroyed && !box.destroyed)
				{
					SendTo(box.gameObject, "OnTriggerExit", controller);
					SendTo(controller.gameObject, "OnTriggerExit", box);
				}
			touching = now;
		}

		/// <summary>Unity's Instantiate: new components, so that their field initializers run;
		/// public fields of serializable kinds copied, the engine's own state copied whole;
		/// references into the hierarchy pointing at the clones. Awake follows once all is built.</summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			loading++;
			GameObject root;
			try
			{
				root = CloneObject(source, map);
				root.name = source.name + "(Clone)";
				root.transform.localPosition = source.transform.position;
				root.transform.localRotation = source.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component from)
						CopyFields(from, (Component)pair.Value, map);
			}
			finally { loading--; }
			Awaken(root);
			return map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			copy.activeSelf = source.activeSelf;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children)
				copy.transform.Adopt(CloneObject(child.gameObject, map).transform);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(object); t = t.BaseType)
				if (t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Transform))
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (t.Assembly == engine || f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType, true))
							f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static bool Serializable(Type t, bool collection) =>
			t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| collection && t.IsArray && Serializable(t.GetElementType(), false)
			|| collection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0], false);

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object clone) ? clone : o;
				case Array array:
					Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++)
						copy.SetValue(CopyValue(array.GetValue(i), map), i);
					return copy;
				case IList list when value.GetType().IsGenericType:
					IList listCopy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
						listCopy.Add(CopyValue(item, map));
					return listCopy;
				case IDictionary dictionary:
					IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(value.GetType());
					foreach (DictionaryEntry entry in dictionary)
						dictionaryCopy[entry.Key] = CopyValue(entry.Value, map);
					return dictionaryCopy;
			}
			Type type = value.GetType();
			if (!type.IsClass || type.Assembly != typeof(Engine).Assembly || value is Delegate)
				return value;
			object part = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, part, map);
			return part;
		}
	}

	/// <summary>Waits game time, scaled by Time.timeScale.</summary>
	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		internal static float frameDelta;
		internal static bool inFixedStep;
		internal static double fixedTime;
		public static float timeScale = 1;
		public static float fixedDeltaTime = Engine.FrameTime;

		internal static double now;

		/// <summary>Seconds of game time since the start.</summary>
		public static float time => (float)now;

		/// <summary>fixedDeltaTime inside FixedUpdate, else the scaled frame time.</summary>
		public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Application
	{
		public static bool isPlaying { get; internal set; }

		/// <summary>Set by Quit, for the host to act on.</summary>
		public static bool quitRequested { get; private set; }

		/// <summary>The addresses given to OpenURL, for the host to show.</summary>
		public static List<string> openedURLs = new List<string>();

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(int index) => Engine.levelToLoad = index;
		public static void Quit() => quitRequested = true;
		public static void OpenURL(string url) => openedURLs.Add(url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
