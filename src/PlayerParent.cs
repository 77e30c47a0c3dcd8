/*
 * Holds a player's two hand grabbers and releases both grips, or just one chosen with roughly even
 * odds.
 */
using UnityEngine;

public class PlayerParent : MonoBehaviour {

	public Grabber GrabberLeftHand;
	public Grabber GrabberRightHand;


	public void ReleaseGrabBothHands(){
		GrabberLeftHand.ReleaseGrip ();
		GrabberRightHand.ReleaseGrip ();
	}

	public void ReleaseGrabRandomHand(){
		if (Random.Range (0f, 100f) > 50f) {
			GrabberLeftHand.ReleaseGrip ();
		} else {
			GrabberRightHand.ReleaseGrip ();
		}
	}
}
