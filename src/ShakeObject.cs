using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the transform around where it stood for ShakeTime real seconds, then puts it back.
/// </summary>
public class ShakeObject : MonoBehaviour {
	public float ShakeAmount = 5f;
	public float ShakeTime = 0.5f;

	public void StartShaking () {
		StartCoroutine (Shake ());
	}

	IEnumerator Shake () {
		Vector3 originalPosition = transform.localPosition;
		// Real time, so the shake also runs while time is frozen.
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < startTime + ShakeTime) {
			transform.localPosition = originalPosition + Random.insideUnitSphere * ShakeAmount;
			yield return null;
		}
		transform.localPosition = originalPosition;
	}
}
