/*
 * On enable, shrinks the object to ScaleChangeAmount of its scale, then grows it by
 * ScaleChangeSpeed each frame until it reaches the stored original scale and snaps there.
 */
using UnityEngine;

public class ScaleFXOnEnable : MonoBehaviour {

	public float ScaleChangeAmount = .95f;
	public float ScaleChangeSpeed = 1.01f;
	Vector3 OriginalScale;
	Vector3 OriginalPosition;
	bool ScaleEffectActive;
	
	void OnEnable () {

		OriginalScale = transform.localScale;
		StartScaleEffect ();
	
	}
	
	void Update () {
	
		if (ScaleEffectActive) {
			ScaleEffect();
		}
	}

	public void SetNewOriginalScale(Vector3 newScale){

		OriginalScale = newScale;

	}

	public void StartScaleEffect() {
		ScaleEffectActive = true;
		transform.localScale = transform.localScale * ScaleChangeAmount;
	}

	void ScaleEffect() {
		
		
		// Only x is compared; e.g. 0.95 growing by 1.01 per frame takes about six frames before
		// the snap.
		if (transform.localScale.x < OriginalScale.x) {
			transform.localScale = transform.localScale * ScaleChangeSpeed;
		} else {
			transform.localScale = OriginalScale;
			ScaleEffectActive = false;
		}
		
	}
}
