// Stands in for the Unity engine's 2D physics: bodies keep velocities, slowed by their drag, and the
// host loop moves them; there is no gravity and no collision detection (the host delivers contacts
// as Collision2D).
namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		public Vector2 centerOfMass;
		public float mass = 1f;
		public float drag;

		public void AddForce(Vector2 force) {
			velocity += force / mass * Time.fixedDeltaTime;
		}

		public void AddTorque(float torque) {
			angularVelocity += torque / mass * Time.fixedDeltaTime;
		}
	}

	public class Collider2D : Behaviour {
	}

	public struct ContactPoint2D {
		public Vector2 point;
	}

	/// <summary>
	/// A contact with another collider, built by the host as the physics engine would.
	/// </summary>
	public class Collision2D {
		public Collider2D collider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody2D rigidbody { get { return collider.GetComponent<Rigidbody2D>(); } }
		public Vector2 relativeVelocity { get; }
		public ContactPoint2D[] contacts { get; }

		public Collision2D(Collider2D collider, Vector2 relativeVelocity, Vector2 point) {
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			contacts = new[] { new ContactPoint2D { point = point } };
		}
	}

	public class HingeJoint2D : Behaviour {
		public Rigidbody2D connectedBody;
		public Vector2 anchor;
		public Vector2 connectedAnchor;
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public static class Physics {
		/// <summary>
		/// There are no 3D colliders in the game, so nothing is ever hit.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
