/*
 * Follows a target with smoothing, keeping the offset it had at Start and easing in over about
 * 0.15 s.
 */
using UnityEngine;

public class KeeoRelativePosition : MonoBehaviour {
	public Transform ComparedObject;
	Vector3 RelativePos;
	Transform tr;
	void Start () {
		tr = transform;
		RelativePos = tr.position - ComparedObject.position;
	}
	Vector3 velocity = Vector3.zero;
	void Update () {
		tr.position = Vector3.SmoothDamp (tr.position, ComparedObject.position + RelativePos, ref velocity, 0.15f);
	}
}
