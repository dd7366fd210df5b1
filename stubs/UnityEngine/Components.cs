// Stand-in for Unity's built-in components and assets that the scripts use. Devices are not
// rebuilt: renderers, materials, meshes, textures and audio are plain state that a host can read.
// Legacy Animation advances named states; Animator keeps parameters, speed and a current state;
// Camera does real perspective maths; Gizmos records what is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A blank placeholder texture.</summary>
	public class Texture : Object
	{
	}

	/// <summary>A blank placeholder sound.</summary>
	public class AudioClip : Object
	{
	}

	/// <summary>A blank placeholder material: a name and texture offsets.</summary>
	public class Material : Object
	{
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
		public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out Vector2 o) ? o : Vector2.zero;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		List<int[]> submeshes = new List<int[]> { new int[0] };

		public int subMeshCount => submeshes.Count;

		/// <summary>All submeshes' triangles; setting them makes one submesh.</summary>
		public int[] triangles
		{
			get { return submeshes.SelectMany(t => t).ToArray(); }
			set { submeshes = new List<int[]> { value }; }
		}

		public int[] GetTriangles(int submesh) => submeshes[submesh];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] materials = { null };
		bool ownMaterial;

		public Material[] sharedMaterials { get { return materials; } set { materials = value; ownMaterial = false; } }
		public Material sharedMaterial { get { return materials.FirstOrDefault(); } set { sharedMaterials = new[] { value }; } }

		/// <summary>Reading it first makes this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null)
				{
					materials[0] = new Material(sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public enum PlayMode { StopSameLayer, StopAll }

	public enum WrapMode { Once, Loop }

	/// <summary>A blank placeholder clip: a length and how it wraps.</summary>
	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public float time, length;
		internal WrapMode wrapMode;
		internal bool playing;
	}

	/// <summary>Legacy animation: named states whose time runs while they play; a Once state stops
	/// and rewinds at its end.</summary>
	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);

		public void AddClip(AnimationClip clip, string newName) =>
			states.Add(new AnimationState { name = newName, length = clip.length, wrapMode = clip.wrapMode });

		/// <summary>Stops the others; a state already playing goes on from where it is.</summary>
		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = this[name];
			if (state == null)
				return false;
			foreach (AnimationState other in states.Where(s => s != state))
				Rewind(other);
			state.playing = true;
			return true;
		}

		static void Rewind(AnimationState s)
		{
			s.playing = false;
			s.time = 0;
		}

		public void Stop() => states.ForEach(Rewind);

		public void Stop(string name)
		{
			if (this[name] != null)
				Rewind(this[name]);
		}

		public bool IsPlaying(string name) => this[name]?.playing == true;

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in states.Where(s => s.playing && enabled))
			{
				s.time += deltaTime;
				if (s.wrapMode == WrapMode.Once && s.time >= s.length)
					Rewind(s);
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal int fullPathHash;

		/// <summary>Whole loops plus the fraction of the current one.</summary>
		public float normalizedTime { get; internal set; }
		public int nameHash => fullPathHash;

		public bool IsName(string name) =>
			Animator.StringToHash(name) == fullPathHash || Animator.StringToHash("Base Layer." + name) == fullPathHash;
	}

	/// <summary>Bool and trigger parameters, a speed, and the current state set by Play or CrossFade
	/// (there is no state machine); every state lasts one second.</summary>
	public class Animator : Behaviour
	{
		static Dictionary<int, string> names = new Dictionary<int, string>();
		Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		int state;
		float stateTime;
		public float speed = 1;

		/// <summary>FNV-1a of the name; the same name always gives the same hash.</summary>
		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name)
				hash = (hash ^ c) * 16777619;
			names[(int)hash] = name;
			return (int)hash;
		}

		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
		public void SetTrigger(string name) => parameters[name] = true;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo { fullPathHash = state, normalizedTime = stateTime };

		public void Play(string stateName) => Play(StringToHash(stateName));

		/// <summary>A short state name is taken on the base layer.</summary>
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			int full = names.TryGetValue(stateNameHash, out string name) && !name.Contains('.')
				? StringToHash("Base Layer." + name) : stateNameHash;
			if (!float.IsNegativeInfinity(normalizedTime))
				stateTime = normalizedTime;
			else if (full != state)
				stateTime = 0;
			state = full;
		}

		public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
			Play(stateNameHash, layer, normalizedTime);

		internal void Advance(float deltaTime)
		{
			if (enabled)
				stateTime += deltaTime * speed;
		}
	}

	/// <summary>A perspective camera looking along its forward axis.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, farClipPlane = 1000;
		public Rect rect = new Rect(0, 0, 1, 1);

		float Aspect => Screen.width * rect.width / (Screen.height * rect.height);
		float HalfTan => (float)Math.Tan(fieldOfView * Math.PI / 360);

		/// <summary>x and y from 0 to 1 across the view, z the distance in front of the camera.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = 2 * v.z * HalfTan;
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * h * Aspect, (v.y - 0.5f) * h, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = 2 * l.z * HalfTan;
			return new Vector3(l.x / (h * Aspect) + 0.5f, l.y / h + 0.5f, l.z);
		}
	}

	/// <summary>Records what is drawn, through the current matrix, for the host to read.</summary>
	public static class Gizmos
	{
		public class Drawing
		{
			public string kind;
			public Vector3 from, to;
			public float radius;
			public Color color;
		}

		public static Color color = new Color(1, 1, 1);
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static List<Drawing> drawn = new List<Drawing>();

		static void Add(string kind, Vector3 from, Vector3 to, float radius = 0) =>
			drawn.Add(new Drawing { kind = kind, from = matrix.MultiplyPoint(from), to = to, radius = radius, color = color });

		public static void DrawLine(Vector3 from, Vector3 to) => Add("Line", from, matrix.MultiplyPoint(to));
		public static void DrawSphere(Vector3 center, float radius) => Add("Sphere", center, matrix.MultiplyPoint(center), radius);
		public static void DrawWireSphere(Vector3 center, float radius) => Add("WireSphere", center, matrix.MultiplyPoint(center), radius);

		/// <summary>to is the cube's size.</summary>
		public static void DrawCube(Vector3 center, Vector3 size) => Add("Cube", center, size);
	}
}
