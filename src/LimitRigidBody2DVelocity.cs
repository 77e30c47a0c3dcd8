using UnityEngine;

public class LimitRigidBody2DVelocity : MonoBehaviour {

	private Rigidbody2D rb;
	/// <summary>
	/// Speed limit in units per second.
	/// </summary>
	private float MaxSpeed = 15f;

	void Start () {
		rb = GetComponent<Rigidbody2D> ();
	}
	
	/// <summary>
	/// Clamped every physics step, so forces can't push speed above the limit.
	/// </summary>
	void FixedUpdate () {
		rb.velocity = Vector2.ClampMagnitude(rb.velocity, MaxSpeed);
	}
}
