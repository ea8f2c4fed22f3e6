// Stand-in for UnityEngine's collision details and the physics components the game only names (the engine is absent here): plain holders; no physics engine fills them.
namespace UnityEngine
{
	public struct ContactPoint
	{
		readonly Vector3 _point, _normal;
		readonly Collider _otherCollider;

		internal ContactPoint(Vector3 point, Vector3 normal, Collider otherCollider)
		{
			_point = point; _normal = normal; _otherCollider = otherCollider;
		}

		public Vector3 point { get { return _point; } }
		public Vector3 normal { get { return _normal; } }
		public Collider otherCollider { get { return _otherCollider; } }
	}

	public class Collision
	{
		readonly ContactPoint[] _contacts;
		internal Collision(ContactPoint[] contacts) { _contacts = contacts ?? new ContactPoint[0]; }
		public ContactPoint[] contacts { get { return _contacts; } }
	}

	public class ControllerColliderHit { }
	public class Collider2D : Behaviour { }
	public class Rigidbody2D : Component { }
	public class HingeJoint : Component { }
	public class ConstantForce : Behaviour { }
}
