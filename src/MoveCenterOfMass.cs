using UnityEngine;

public class MoveCenterOfMass : MonoBehaviour {

	public float yValue; //Amount to vary from current position

	void Start () 
	{
		// Offsets the current centre of mass once; a positive yValue moves it up.
		GetComponent<Rigidbody2D> ().centerOfMass += new Vector2 (0, yValue);
	}
}
