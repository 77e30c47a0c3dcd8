using UnityEngine;

public class Bat : MonoBehaviour {
	public float UpwardsForce;
	private Rigidbody2D rb;

	void Awake () {
		rb = GetComponent<Rigidbody2D> ();
	}

	/// <summary>
	/// Called by a Grabber that grabs the bat, so it flies up.
	/// </summary>
	public void AddUpwardsForce () {
		rb.AddForce (Vector2.up * UpwardsForce);
	}
}
