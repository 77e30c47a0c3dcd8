/*
 * Pops an object up by ScaleChangeAmount, on all axes or only y, then shrinks it by
 * ScaleChangeSpeed each frame until y is back at the scale recorded in Start, snaps to it, and can
 * then enable a PingPongScaleWithRealTime on the same object.
 */
using UnityEngine;

public class ScaleUpEffect : MonoBehaviour {

	public float ScaleChangeAmount = 1.1f;
	public float ScaleChangeSpeed = .99f;
	Vector3 OriginalScale;
	bool ScaleEffectActive;
	bool ScaleDirectionChanged;
	public bool UseOnlyYAxis;
	public bool PingPongAfterThisEffect;

	void Start () {
	
		OriginalScale = transform.localScale;

	}
	
	void Update () {

		if (ScaleEffectActive) {
			ScaleEffect();
		}
	}

	public void StartScaleEffect() {


		ScaleEffectActive = true;

		if (UseOnlyYAxis) {			
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * ScaleChangeAmount, transform.localScale.z);
		} else {
			
			transform.localScale = transform.localScale * ScaleChangeAmount;
		
		}
	}

	public void ActivateRelatedPingPongRealTimeAfterScaleEffect(){
		PingPongAfterThisEffect = true;
	}

	void ScaleEffect() {


		// Only y is compared, which covers both modes; e.g. 1.1 shrinking by 0.99 per frame needs
		// about ten frames.
		if (transform.localScale.y > OriginalScale.y) {

			if (UseOnlyYAxis) {
				transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * ScaleChangeSpeed, transform.localScale.z);
			} else {
				transform.localScale = transform.localScale * ScaleChangeSpeed;
			}

		} else {
			transform.localScale = OriginalScale;
			ScaleEffectActive = false;

			if(PingPongAfterThisEffect && GetComponent<PingPongScaleWithRealTime>()){
				GetComponent<PingPongScaleWithRealTime>().enabled = true;
			}
		}
		
	}
}
