/*
 * Drives one hand of a ragdoll fighter. When that hand touches the opponent while a grab is
 * requested, a hinge joint attaches it; any other contact becomes a strike that pushes the hit
 * body with force scaled by this hand's speed. Grabbable trigger objects can also be held. Each
 * frame, Update counts how long the joint has held and releases it when a randomized grab time
 * runs out, or earlier by chance when the torso spins fast toward the centre or the opponent.
 * After any release, a short cooldown blocks new grabs. GameMaster supplies torsos, grab input,
 * difficulty and strike multipliers.
 */
using UnityEngine;

public class Grabber : MonoBehaviour {
	private Transform tr;
	private Rigidbody2D rb;
	public HingeJoint2D GrabbingJoint;
	Collider2D LastConnectedCollider;

	float GrabTime;
	/// <summary>
	/// Mean hold time in seconds when grabbing a player; each grab adds a random shift of up to
	/// 0.25 s either way.
	/// </summary>
	float GrabTimeAverage = 2.5f;
	/// <summary>
	/// Mean hold time for Grabbable triggers, shifted by up to 0.15 s per grab.
	/// </summary>
	float GrabTimeAverageGrabbable = 0.6f;
	float TimeSinceDisabled;
	/// <summary>
	/// Cooldown after a release; a new grab needs TimeSinceDisabled to reach this value.
	/// </summary>
	float DisableTime = 0.2f;
	float TimeSinceGrabbed;

	float BounceForce = 45;
	bool ThisGrabberIsOnP1;

	Rigidbody2D TorsoRBOfThisCharacter;
	Rigidbody2D TorsoRBOfOpponent;

	/// <summary>
	/// Dot threshold between normalized velocity and target direction; 0.75 means within about 41
	/// degrees.
	/// </summary>
	float ThrowingAimDotValue = 0.75f;

	bool isGrabbingOpponent;

	/// <summary>
	/// Recomputed every frame from the max and the time held.
	/// </summary>
	float angVelForLettingGo = 500;
	float angVelForLettingGoMax = 500;
	/// <summary>
	/// Cap on the squared speed used as strike force, and also the squared-speed bar for strike
	/// bonus feedback.
	/// </summary>
	float sqrMagnitudeCountLimit = 500;

	CPUPlayer CPUPlayerScript;

	void Start () {
		tr = transform;
		rb = GetComponent<Rigidbody2D> ();
		CPUPlayerScript = FindObjectOfType<CPUPlayer> ();

		GrabbingJoint.enabled = false;


		// The layer decides the side: the P1 layer takes P1's torso as its own, and every other
		// layer is treated as P2.
		if (gameObject.layer == LayerMask.NameToLayer ("P1")) {
			ThisGrabberIsOnP1 = true;
			TorsoRBOfThisCharacter = GameMaster.GM.GetPlayer1TorsoRB ();
			TorsoRBOfOpponent = GameMaster.GM.GetPlayer2TorsoRB ();
		} else {
			TorsoRBOfThisCharacter = GameMaster.GM.GetPlayer2TorsoRB ();
			TorsoRBOfOpponent = GameMaster.GM.GetPlayer1TorsoRB ();
		}
	}

	void Update () {
		SemiRandomRelease ();
	}

	public bool GetisGrabbingOpponent(){
		return isGrabbingOpponent;
	}
	void SemiRandomRelease(){
		// The release threshold drops by 20 degrees/s for each second held: 480 after 1 s, 450
		// after 2.5 s.
		angVelForLettingGo = angVelForLettingGoMax - TimeSinceGrabbed * 20;
		if (Mathf.Abs (TorsoRBOfThisCharacter.angularVelocity ) > angVelForLettingGo && GetGrabbingJointEnabled ()) {
			// Holding a non-player object: both hands let go while the torso moves toward the
			// world origin, or otherwise toward the opponent.
			if (!isGrabbingOpponent) {
				Vector2 directionBetweenCenterAndThisObject = (Vector3.zero - TorsoRBOfThisCharacter.transform.position).normalized;
				float MyDotValue = Vector2.Dot (TorsoRBOfThisCharacter.velocity.normalized, directionBetweenCenterAndThisObject);
				if (MyDotValue > ThrowingAimDotValue) {
					
					// About a 5% chance on each frame while the condition lasts.
					if (Random.Range (0, 1f) > 0.95f) {
						ReleaseBothGrabbers ();
					}
				} else {
					Vector2 directionBetweenOpponentAndThisObject = (TorsoRBOfOpponent.transform.position - TorsoRBOfThisCharacter.transform.position).normalized;
					float OtherDotValue = Vector2.Dot (TorsoRBOfThisCharacter.velocity.normalized, directionBetweenOpponentAndThisObject);
					if (OtherDotValue > ThrowingAimDotValue) {
						

						if (Random.Range (0, 1f) > 0.95f) {
							ReleaseBothGrabbers ();
						}

					}
				}
			} else {
				// Holding the opponent: only this hand lets go, and only while the opponent moves
				// away from the world origin.
				Vector2 directionBetweenOpponentAndThisObject = (TorsoRBOfOpponent.transform.position - Vector3.zero).normalized;
				float OtherDotValue = Vector2.Dot (TorsoRBOfOpponent.velocity.normalized, directionBetweenOpponentAndThisObject);
				if (OtherDotValue > ThrowingAimDotValue) {

					if (Random.Range (0, 1f) > 0.95f) {
						ReleaseGrip ();
					}
				}
			}
		}
		// While holding, the hold timer runs up to GrabTime and then the grip is released. While
		// free, the cooldown timer runs until it reaches DisableTime and then stops.
		if (GetGrabbingJointEnabled () ) {
			if (TimeSinceGrabbed < GrabTime) {
				TimeSinceGrabbed += Time.deltaTime;
			} else {
				ReleaseGrip ();

				LastConnectedCollider = new Collider2D ();
			}

		} else if (TimeSinceDisabled < DisableTime) {
			TimeSinceDisabled += Time.deltaTime;
		}
	}

	void OnCollisionEnter2D(Collision2D coll){
		// Contacts do nothing once the level has ended.
		if (!GameMaster.GM.GetLevelEnded ()) {
			if (coll.gameObject.layer == LayerMask.NameToLayer ("P1") || coll.gameObject.layer == LayerMask.NameToLayer ("P2") || coll.gameObject.layer == LayerMask.NameToLayer ("Grabbable")) {
				// Only a free hand past its cooldown reacts, so a holding hand neither grabs nor
				// strikes.
				if (!GrabbingJoint.enabled && TimeSinceDisabled >= DisableTime) {
					// Grabs when GameMaster's P1 flag is set and the contact is on P2, or the P2
					// flag is set and the contact is on P1; the flags are not matched to this
					// hand's side. Every other contact on the three layers becomes a strike.
					if ((GameMaster.GM.GetP1TryingToGrab () && (coll.gameObject.layer == LayerMask.NameToLayer ("P2"))) || (GameMaster.GM.GetP2TryingToGrab () && (coll.gameObject.layer == LayerMask.NameToLayer ("P1")))) {
						//Grab:

						GrabTime = GrabTimeAverage + Random.Range (-0.25f, 0.25f);
						GrabbingJoint.enabled = true;
						GrabbingJoint.connectedBody = coll.rigidbody;
						// The anchor is the first contact point in this hand's local space; the
						// connected anchor gets the same local coordinates.
						GrabbingJoint.anchor = transform.InverseTransformPoint (coll.contacts [0].point);
						GrabbingJoint.connectedAnchor = GrabbingJoint.anchor;

						LastConnectedCollider = coll.collider;
						TimeSinceGrabbed = 0;


						// The held body cannot kick until ReleaseGrip re-enables its
						// KickOtherPlayer.
						if (coll.transform.GetComponent<KickOtherPlayer> ()) {
							coll.transform.GetComponent<KickOtherPlayer> ().enabled = false;
						}

						bool isGrabberPlayer2 = false;
						float gruntPitch = 1;
						// Grunt pitch is 1.6 with a balloon head, otherwise 1.2 at difficulty 0,
						// 0.8 at difficulty 2, and 1 for any other level. P2 reads the general
						// difficulty, P1 its own.
						if (gameObject.layer == LayerMask.NameToLayer ("P2")) {
							isGrabberPlayer2 = true;
							if (GameMaster.GM.P2HasBalloonHead ()) {
								gruntPitch = 1.6f;

							} else if (GameMaster.GM.GetDifficultyLevel () == 0) {
								gruntPitch = 1.2f;
							} else if (GameMaster.GM.GetDifficultyLevel () == 2) {

								gruntPitch = 0.8f;
							}
						} else {
							if (GameMaster.GM.P1HasBalloonHead ()) {
								gruntPitch = 1.6f;

							} else if (GameMaster.GM.GetP1DifficultyLevel () == 0) {
								gruntPitch = 1.2f;
							} else if (GameMaster.GM.GetP1DifficultyLevel () == 2) {

								gruntPitch = 0.8f;
							}
						}
						AudioController.AC.PlayGruntSound (gruntPitch);
						AudioController.AC.PlayGrabSound ();


						if(coll.gameObject.layer == LayerMask.NameToLayer ("P2") || coll.gameObject.layer == LayerMask.NameToLayer ("P1")){
							isGrabbingOpponent = true;
						}else {
							isGrabbingOpponent = false;
						}
					} else {
						// A strike first makes the struck player drop both hands, when its parent
						// has a PlayerParent.
						if (coll.transform.parent.GetComponent<PlayerParent> ()) {
							coll.transform.parent.GetComponent<PlayerParent> ().ReleaseGrabBothHands ();
						}
						Vector3 positionDifferenceDirection = (coll.transform.position - tr.position).normalized;
						// Force size comes from this hand's squared speed, capped at
						// sqrMagnitudeCountLimit.
						float veloMag = rb.velocity.sqrMagnitude;
						if (veloMag > sqrMagnitudeCountLimit) {
							veloMag = sqrMagnitudeCountLimit;
						}
						// Example: speed 10 gives 100; direction (1,0) with x scale 1 gives
						// (100,0), plus 200 upward for (100,200) before multipliers. A negative x
						// scale flips the directional part but not the lift.
						Vector2 positionDifferenceDirectionTimesForce = new Vector2 (positionDifferenceDirection.x, positionDifferenceDirection.y) * veloMag * tr.localScale.x;
						positionDifferenceDirectionTimesForce += new Vector2 (0, 200);

						// In single-player, P2 hands are also scaled by the CPU difficulty
						// multiplier; each side's strike multiplier then applies.
						if (!GameMaster.GM.GetIsTwoPlayerGame () && !ThisGrabberIsOnP1) {
							positionDifferenceDirectionTimesForce *= GameMaster.GM.GetDifficultyStrengthMultiplier ();
						}
						if (ThisGrabberIsOnP1) {
							positionDifferenceDirectionTimesForce *= GameMaster.GM.GetStrikeForceMultiplierP1 ();
						} else {
							positionDifferenceDirectionTimesForce *= GameMaster.GM.GetStrikeForceMultiplierP2 ();
						}



						coll.gameObject.GetComponent<Rigidbody2D> ().AddForce (positionDifferenceDirectionTimesForce);
						// The integer Range overload gives a whole-number torque from -500 to 499.
						coll.gameObject.GetComponent<Rigidbody2D> ().AddTorque (Random.Range (-500, 500));

						GameMaster.GM.ShakeCamera ();
						GameMaster.GM.FreezeFrame ();
						GameMaster.GM.PlaceStrikeParticles (coll.contacts [0].point);

						AudioController.AC.PlayExplosionSound ();
						AudioController.AC.PlayPunchSound ();


						bool isGrabberPlayer2 = false;
						float gruntPitch = 1;
						if (gameObject.layer == LayerMask.NameToLayer ("P2")) {
							isGrabberPlayer2 = true;
							if (GameMaster.GM.P2HasBalloonHead ()) {
								gruntPitch = 1.6f;

							} else if (GameMaster.GM.GetDifficultyLevel () == 0) {
								gruntPitch = 1.2f;
							} else if (GameMaster.GM.GetDifficultyLevel () == 2) {

								gruntPitch = 0.8f;
							}
						} else {
							if (GameMaster.GM.P1HasBalloonHead ()) {
								gruntPitch = 1.6f;

							} else if (GameMaster.GM.GetP1DifficultyLevel () == 0) {
								gruntPitch = 1.2f;
							} else if (GameMaster.GM.GetP1DifficultyLevel () == 2) {

								gruntPitch = 0.8f;
							}
						}
						AudioController.AC.PlayGruntSound (gruntPitch);
						// Bonus feedback comes only on hard hits: squared speed over 500, or over
						// 450 on a Head-tagged body.
						if (rb.velocity.sqrMagnitude > sqrMagnitudeCountLimit || ((coll.gameObject.tag == "Head" && (rb.velocity.sqrMagnitude > (sqrMagnitudeCountLimit - 50))))) {
							// 90% of the time a random strike text appears near the hand;
							// otherwise a celebration dialogue shows.
							if (Random.Range (0, 1f) < 0.9f) {
								BonusMessageHandler.BMH.PlaceNewBonusMessage ((GameMaster.GM.GetRandomStrikeString ()), tr.position + new Vector3 (Random.Range (-1.5f, 1.5f), Random.Range (1, 4f), 0), isGrabberPlayer2, false, 0.5f);
							} else {
								GameMaster.GM.ShowCelebrationDialogue (tr.position);
							}

							// Striking P2 in a single-player game raises the CPU's confusion.
							if (coll.gameObject.layer == LayerMask.NameToLayer ("P2") && !GameMaster.GM.GetIsTwoPlayerGame ()) {
								CPUPlayerScript.IncreaseConfusion (0.3f);
							}
						}
						// The side's multiplier is increased after every strike, bonus or not,
						// before the next strike reads it.
						if (ThisGrabberIsOnP1) {
							GameMaster.GM.IncreaseStrikeForceMultiplierP1 ();
						} else {
							GameMaster.GM.IncreaseStrikeForceMultiplierP2 ();
						}
							
					}
				}
			}
		}
	}

	Vector3 GetTriggerPointOfContact(){
		RaycastHit RH;
		if (Physics.Raycast (transform.position + new Vector3(GrabbingJoint.anchor.x, GrabbingJoint.anchor.y, 0), transform.forward,out RH)) {
			return RH.point;

		} else {
			return new Vector3 (GrabbingJoint.anchor.x, GrabbingJoint.anchor.y, 0);
		}
	}
	/// <summary>
	/// Grabbable trigger holds are shorter, 0.45 to 0.75 s, and the anchor keeps its current local
	/// position instead of taking a contact point.
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.layer == LayerMask.NameToLayer ("Grabbable")) {
			if (!GrabbingJoint.enabled && TimeSinceDisabled >= DisableTime) {

				GrabTime = GrabTimeAverageGrabbable + Random.Range (-0.15f, 0.15f);
				GrabbingJoint.enabled = true;
				GrabbingJoint.connectedBody = coll.transform.GetComponent<Rigidbody2D> ();
				isGrabbingOpponent = false;

				Vector3 contactPoint = transform.TransformPoint (GrabbingJoint.anchor);
				GrabbingJoint.anchor = transform.InverseTransformPoint (contactPoint);
				GrabbingJoint.connectedAnchor = GrabbingJoint.anchor;
				LastConnectedCollider = coll;
				TimeSinceGrabbed = 0;

				AudioController.AC.PlayGrabSound ();
				// A held Bat gets an upward push.
				if (coll.GetComponent<Bat> ()) {
					coll.GetComponent<Bat> ().AddUpwardsForce ();
				}
			}
		}
	}

	/// <summary>
	/// Goes through GameMaster so the release applies to this side's hands.
	/// </summary>
	void ReleaseBothGrabbers(){
		if (ThisGrabberIsOnP1) {
			GameMaster.GM.ReleaseGrabP1 ();
		} else {
			GameMaster.GM.ReleaseGrabP2 ();
		}
	}
	/// <summary>
	/// Re-enables kicking on the held body, frees the joint and restarts the cooldown;
	/// connectedBody stays set.
	/// </summary>
	public void ReleaseGrip(){
		if (GrabbingJoint.connectedBody) {
			if (GrabbingJoint.connectedBody.GetComponent<KickOtherPlayer> ()) {
				GrabbingJoint.connectedBody.GetComponent<KickOtherPlayer> ().enabled = true;
			}
		}
		GrabbingJoint.enabled = false;
		TimeSinceDisabled = 0;
	}
	public bool GetGrabbingJointEnabled(){
		return GrabbingJoint.enabled;
	}

}
