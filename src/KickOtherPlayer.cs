/*
 * Applies a kick impulse when this body part hits a part of the opposing player, gated by the
 * level still running, relative speed, a cooldown and the hit object not being a grabber. The
 * force grows with this body's own squared speed. It is then scaled by GameMaster difficulty and
 * per-player strike multipliers, and each landed kick raises that multiplier for the next one.
 * Besides the physics it triggers sounds, particles, bonus text and CPU confusion.
 */
using UnityEngine;

public class KickOtherPlayer : MonoBehaviour {

	private Transform tr;
	private Rigidbody2D rb;
	private bool IsP1;
	/// <summary>
	/// Holds the Time.time of the last kick; a new kick needs more than TimeBetweenKicks seconds
	/// past it.
	/// </summary>
	private float TimeSinceLastKick;
	private CPUPlayer CPUPlayerScript;

	private float BounceForce = 55f;
	private float TimeBetweenKicks = 0.5f;
	private float sqrMagnitudeCountLimit = 500f;


	void Start ()
	{
		tr = transform;
		rb = GetComponent<Rigidbody2D> ();
		CPUPlayerScript = FindObjectOfType<CPUPlayer> ();

		if (gameObject.layer == LayerMask.NameToLayer ("P1")) {
			IsP1 = true;
		} else {
			IsP1 = false;
		}
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		if (!GameMaster.GM.GetLevelEnded ()) {
			//If collision is with other player type (not same one Ex.P1 doesn't hits P1)
			if (coll.gameObject.layer == LayerMask.NameToLayer ("P1") && !IsP1 || coll.gameObject.layer == LayerMask.NameToLayer ("P2") && IsP1) {
			
				//Need enough magnitude and if not along enough from hit before
				if (coll.relativeVelocity.magnitude > 15f 
					&& TimeSinceLastKick + TimeBetweenKicks < Time.time
					&& !coll.transform.GetComponent<Grabber> ()) {

					//To avoid being stuck on arms
					if (coll.transform.parent.GetComponent<PlayerParent> ()) {
						coll.transform.parent.GetComponent<PlayerParent> ().ReleaseGrabBothHands ();
					}


					Vector3 direction = (coll.transform.position - tr.position).normalized;
					float kickPower = rb.velocity.sqrMagnitude;
					if (kickPower > sqrMagnitudeCountLimit) {
						kickPower = sqrMagnitudeCountLimit;
					}
					// Speed 20 gives a power of 400, while speed 30 gives 900, clamped to 500.
					// With direction (1,0) and a scale x of 1, the force is (400,0) plus the
					// upward (0,200), giving (400,200).
					Vector2 kickForceToGive = new Vector2 (direction.x, direction.y) * kickPower*tr.localScale.x;
					kickForceToGive += new Vector2( 0f, 200f);

					//To make difficulties
					if (!GameMaster.GM.GetIsTwoPlayerGame() && !IsP1) {
						kickForceToGive *= GameMaster.GM.GetDifficultyStrengthMultiplier ();
					}
					if (IsP1) {
						kickForceToGive *= GameMaster.GM.GetStrikeForceMultiplierP1 ();
					} else {
						kickForceToGive *= GameMaster.GM.GetStrikeForceMultiplierP2 ();
					}

					if (coll.gameObject.tag == "Head") {
						kickForceToGive *= 1.5f;
						GameMaster.GM.ShakeCamera ();
						GameMaster.GM.FreezeFrame ();
					}

					//Send him flying!
					coll.gameObject.GetComponent<Rigidbody2D> ().AddForce (kickForceToGive);
					coll.gameObject.GetComponent<Rigidbody2D> ().AddTorque (Random.Range (-500, 500));
					TimeSinceLastKick = Time.time;

					AudioController.AC.PlayExplosionSound ();
					AudioController.AC.PlayPunchSound ();
					GameMaster.GM.PlaceStrikeParticles (coll.contacts [0].point);

					bool isKickerPlayer2 = false;
					//For Future animated text
					if (gameObject.layer == LayerMask.NameToLayer ("P2")) {
						isKickerPlayer2 = true;
					} 
					// Uses the raw, unclamped squared speed: above 500 (about 22.4 units/s), or
					// above 450 on a head hit, it shows bonus text nine times in ten and a
					// celebration dialogue otherwise.
					if (rb.velocity.sqrMagnitude > sqrMagnitudeCountLimit || (coll.gameObject.tag == "Head" && rb.velocity.sqrMagnitude > 450f)) {
						if (Random.Range (0f, 1f) < 0.9f) {
							BonusMessageHandler.BMH.PlaceNewBonusMessage (GameMaster.GM.GetRandomStrikeString (), tr.position + new Vector3 (Random.Range (-1.5f, 1.5f), Random.Range (1f, 4f), 0f), isKickerPlayer2, false ,  0.5f);
						} else {
							GameMaster.GM.ShowCelebrationDialogue (tr.position);
						}

						if (coll.gameObject.layer == LayerMask.NameToLayer ("P2") && !GameMaster.GM.GetIsTwoPlayerGame ()) {
							CPUPlayerScript.IncreaseConfusion (0.3f);
						}
					}

					if (IsP1) {
						GameMaster.GM.IncreaseStrikeForceMultiplierP1 ();
					} else {
						GameMaster.GM.IncreaseStrikeForceMultiplierP2 ();
					}
				}

			}
		}
	}
}
