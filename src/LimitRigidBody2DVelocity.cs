using UnityEngine;

public class LimitRigidBody2DVelocity : MonoBehaviour {

	private Rigidbody2D rb;
	/// <summary>
	/// Despite the name this is a speed limit of 15 units per second, not a squared value.
	/// </summary>
	private float MaxSqrMagnitude = 15f;

	void Start () {
		rb = GetComponent<Rigidbody2D> ();
	}
	
	/// <summary>
	/// Clamped every physics step, so forces can't push speed above the limit.
	/// </summary>
	void FixedUpdate () {
		rb.velocity = Vector2.ClampMagnitude(rb.velocity, MaxSqrMagnitude);
	}
}
