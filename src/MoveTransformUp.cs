using UnityEngine;

public class MoveTransformUp : MonoBehaviour {

	//Have a component on Cliff indicator itself, so animation doesn't move it! (Or else MoveTransformUpCliffIndicator)
	private Transform tr;
	/// <summary>
	/// Speed grows by 8 % per second, so rise is exponential.
	/// </summary>
	private Vector3 Speed = new Vector3 (0, 0.05f, 0);

	void Start()
	{
		tr = transform;
	}

	void Update () {
		tr.position += Speed * Time.deltaTime;
		Speed = Speed + Speed * 0.08f * Time.deltaTime;
	}
}
