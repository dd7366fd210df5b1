// Stand-in for Unity's object model: Object (a destroyed object compares equal to null),
// GameObject, Component, Behaviour, MonoBehaviour and Transform with its real parent/child maths.
// The lifecycle and the frame loop behind them live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		/// <summary>
		/// The type is given by its bare name, as in "Player (Transform)", whereas Unity writes the
		/// namespace-qualified name, as in "Player (UnityEngine.Transform)".
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		/// <summary>Clones the whole hierarchy of a GameObject or of a component's GameObject and
		/// returns the clone of the original.</summary>
		public static Object Instantiate(Object original) => Engine.Clone(original);

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) => Engine.Destroy(obj, false);
		public static void DestroyImmediate(Object obj) => Engine.Destroy(obj, true);

		/// <summary>The object, a root, outlives the loading of another scene.</summary>
		public static void DontDestroyOnLoad(Object target) =>
			((target as Component)?.gameObject ?? (GameObject)target).keptOnLoad = true;

		/// <summary>Components of the type on active objects.</summary>
		public static Object[] FindObjectsOfType(Type type) =>
			Engine.ActiveComponents().Where(type.IsInstanceOfType).ToArray<Object>();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, keptOnLoad;

		public Transform transform { get; private set; }
		public string tag { get; set; } = "Untagged";
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }

		/// <summary>With typeof(RectTransform) among the types, the object gets a RectTransform
		/// in place of its Transform.</summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			Engine.objects.Add(this);
			foreach (Type type in components)
				if (!typeof(Transform).IsAssignableFrom(type))
					AddComponent(type);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		/// <summary>True when it and all its parents are active.</summary>
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Awaken(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Awaken(this);
			return c;
		}

		public Component AddComponent(string typeName) => AddComponent(Engine.FindType(typeName));

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string typeName) => GetComponent(Engine.FindType(typeName));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>Itself and its children, depth first, inactive ones left out unless included.</summary>
		internal IEnumerable<GameObject> Hierarchy(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy)
				yield break;
			yield return this;
			foreach (Transform child in transform.children.ToList())
				foreach (GameObject g in child.gameObject.Hierarchy(includeInactive))
					yield return g;
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
			Hierarchy(includeInactive).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name) =>
			Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

		public Renderer renderer => GetComponent<Renderer>();
		public GUIText guiText => GetComponent<GUIText>();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string typeName) => gameObject.GetComponent(typeName);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

		// The old shortcut properties.
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so setting it sends no message, unlike Unity, whose enabled
		/// property sends OnEnable or OnDisable when it changes.
		/// </summary>
		public bool enabled = true;
	}

	/// <summary>Gets the engine's messages (Awake, Start, FixedUpdate, Update, OnTriggerEnter, ...)
	/// by name, and runs coroutines.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>
		/// Both StartCoroutine overloads here return nothing, whereas Unity's return a Coroutine
		/// handle that can be yielded or passed to StopCoroutine.
		/// </summary>
		public void StartCoroutine(string methodName) =>
			Engine.StartCoroutine(this, methodName, (IEnumerator)Engine.Call(this, methodName, null, true));
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, null, routine);
		public void StopCoroutine(string methodName) =>
			Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		/// <summary>Keeps the world pose, unless worldPositionStays is false.</summary>
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
			Engine.Awaken(gameObject);
		}

		/// <summary>Sets the parent without moving the local pose (the clone of a hierarchy).</summary>
		internal void Adopt(Transform child)
		{
			child.parentTransform = this;
			children.Add(child);
		}

		internal void Orphan()
		{
			parentTransform?.children.Remove(this);
			parentTransform = null;
		}

		Matrix4x4 LocalMatrix => Matrix4x4.TRS(localPos, localRot, localScl);

		public Matrix4x4 localToWorldMatrix => parentTransform == null ? LocalMatrix : parentTransform.localToWorldMatrix * LocalMatrix;

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Vector3 s = localScl;
				Matrix4x4 inverse = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1 / s.x, 1 / s.y, 1 / s.z))
					* Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(localRot), Vector3.one)
					* Matrix4x4.TRS(-localPos, Quaternion.identity, Vector3.one);
				return parentTransform == null ? inverse : inverse * parentTransform.worldToLocalMatrix;
			}
		}

		public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint(p);
		public Vector3 InverseTransformPoint(Vector3 p) => worldToLocalMatrix.MultiplyPoint(p);
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		/// <summary>About the local axes.</summary>
		public void Rotate(Vector3 eulers) => localRot = localRot * Quaternion.Euler(eulers);

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction != Vector3.zero)
				rotation = Quaternion.LookRotation(direction);
		}

		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			// Unity throws a UnityException with this message, so a catch clause naming that type
			// will not catch this ArgumentOutOfRangeException.
			if (index < 0 || index >= children.Count)
				throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
			return children[index];
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	/// <summary>A Transform whose rect is sizeDelta about its pivot in the middle.</summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

		/// <summary>Its position against its parent's middle.</summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	/// <summary>
	/// The menu name passed to this attribute is dropped, whereas in Unity it sets where the script
	/// is listed in the editor's Add Component menu.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
