// Stand-in for Unity's physics, kept plain: boxes tested in their own local space, a
// CharacterController that lands on top of solid boxes and touches trigger boxes (the trigger
// messages are sent by Engine after each fixed step). No rigid bodies and no walls.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The world point, in the box's local space, measured from its centre.</summary>
		Vector3 Local(Vector3 world) => transform.InverseTransformPoint(world) - center;

		/// <summary>The controller's box (radius wide, height tall) overlaps this one.</summary>
		internal bool Touches(CharacterController c)
		{
			Vector3 p = Local(c.transform.position + c.center);
			return Math.Abs(p.x) <= size.x / 2 + c.radius && Math.Abs(p.y) <= size.y / 2 + c.height / 2
				&& Math.Abs(p.z) <= size.z / 2 + c.radius;
		}

		/// <summary>A foot that ends over the box and at or below its top, having started above it or
		/// less than half a unit into it, is set on the top (as Unity's controller is pushed out);
		/// returns the world point where it lands, or null.</summary>
		internal Vector3? Land(Vector3 from, Vector3 to)
		{
			Vector3 a = Local(from), b = Local(to);
			if (Math.Abs(b.x) > size.x / 2 || Math.Abs(b.z) > size.z / 2 || a.y < size.y / 2 - 0.5f || b.y > size.y / 2)
				return null;
			return transform.TransformPoint(new Vector3(b.x, size.y / 2, b.z) + center);
		}
	}

	public class MeshCollider : Collider
	{
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float height = 2, radius = 0.5f;

		/// <summary>True when the last Move landed on a solid box.</summary>
		public bool isGrounded { get; private set; }

		Vector3 Foot => transform.position + center - new Vector3(0, height / 2, 0);

		public void Move(Vector3 motion)
		{
			Vector3 from = Foot;
			transform.position += motion;
			isGrounded = false;
			foreach (BoxCollider box in Engine.ActiveComponents().OfType<BoxCollider>().Where(b => b.enabled && !b.isTrigger && b.gameObject != gameObject))
				if (box.Land(from, Foot) is Vector3 top)
				{
					transform.position += top - Foot;
					isGrounded = true;
				}
		}
	}

	/// <summary>The argument of OnCollision messages, which this plain physics never sends.</summary>
	public class Collision
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	/// <summary>The argument of OnControllerColliderHit, which this plain physics never sends.</summary>
	public class ControllerColliderHit
	{
		public GameObject gameObject;
	}
}
