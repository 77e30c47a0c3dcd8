/*
 * Runs one scene's match: turns come from key presses in Update, pushes from held keys in
 * FixedUpdate, and the public methods answer other scripts about grabs, strikes, costumes and the
 * state of the round. Lives are kept in ScoreUI: a loss calls the loser's AddScore, that score is
 * then passed on as the loser's lives left, and the round number and difficulty are derived from
 * both scores. A round ends with a zoom on the winner and a music change. After
 * TimeBeforeNextRound real seconds, the same scene is reloaded for the next round, or the victory
 * screen is shown once the loser has no lives left. The static mode flags outlive those reloads.
 * Time scale stays at 0 until a game starts and drops briefly during freeze frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// One per scene: game mode, rounds and lives, controls, grabs and strikes of both fighters.
/// </summary>
public class GameMaster : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the new GameMaster of each scene load replaces the old one here.
	/// </summary>
	static GameMaster gm;
	public static GameMaster GM {
		get {
			return gm;
		}
	}

	public Rigidbody2D Player1TorsoRB, Player2TorsoRB;
	public PlayerParent Player1Parent, Player2Parent;
	public ScoreUI ScoreUIScript;
	public HueRandomizer HueRandomizerScript;
	public CameraController CameraControllerScript;
	public CameraShake CameraShakeScript;
	public PlaceParticles StrikeParticles;
	public EnableOnlyOneSpriteRenderer Player1Head, Player2Head;
	public int BalloonHeadIndex;
	public GameObject MainMenu;
	public GameObject VictoryScreen;
	public string[] StrikeStrings;
	public string[] CelebrationStrings;

	// Static, so they outlive the scene reloads between rounds.
	static bool IsTwoPlayerGame;
	/// <summary>
	/// StartGame sets this to true, and nothing here sets it back to false, so after the first
	/// start every reload skips the menu.
	/// </summary>
	static bool GameWasStarted;

	/// <summary>
	/// Per instance, so each reloaded round starts at false; it lets only the first loss of a round
	/// count.
	/// </summary>
	bool LevelEnded;
	bool P1TryingToGrab;
	bool P2TryingToGrab;
	/// <summary>
	/// Each round starts these at 1, and every Increase call adds StrikeForceMultiplierStep: four
	/// calls give 1.2.
	/// </summary>
	float StrikeForceMultiplierP1 = 1f;
	float StrikeForceMultiplierP2 = 1f;

	/// <summary>
	/// Degrees per second set as the torso's angular velocity on a turn; PushForce is the sideways
	/// force added in each physics step.
	/// </summary>
	float TurnAngularSpeed = 300f;
	float PushForce = 20f;
	float StrikeForceMultiplierStep = 0.05f;
	float DifficultyStrengthStep = 0.15f;
	/// <summary>
	/// Freeze frames run at 5% speed for 0.05 real seconds.
	/// </summary>
	float FreezeTimeScale = 0.05f;
	float FreezeTime = 0.05f;
	float TimeBeforeNextRound = 3f;

	void Awake () {
		gm = this;
	}

	void Start () {
		RandomizeCostumes (Player1Parent);
		RandomizeCostumes (Player2Parent);

		// Time stands still behind the main menu until a game is started.
		MainMenu.SetActive (!GameWasStarted);
		Time.timeScale = GameWasStarted ? 1f : 0f;
		VictoryScreen.SetActive (false);

		// Runs on every start, including the reload after EndLevel has called
		// PitchShiftLevelEnding and LowerVolume.
		MusicPlayer.MP.StartPitchShiftReturnToNormal ();
		MusicPlayer.MP.NormalizeMusicMixer ();
	}

	void Update () {
		// A turn fires once per key press (GetKeyDown here), while a push repeats every physics
		// step for as long as the key is held (GetKey in FixedUpdate); with both keys down, left
		// wins.
		if (Input.GetKeyDown (KeyCode.A)) {
			Turn (Player1TorsoRB, -1f);
		} else if (Input.GetKeyDown (KeyCode.D)) {
			Turn (Player1TorsoRB, 1f);
		}
		P1TryingToGrab = Input.GetKey (KeyCode.W);

		// In a one-player game P2's keys are ignored, and P2 is steered through the public AI
		// methods and SetP2TryingToGrab instead.
		if (IsTwoPlayerGame) {
			if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				Turn (Player2TorsoRB, -1f);
			} else if (Input.GetKeyDown (KeyCode.RightArrow)) {
				Turn (Player2TorsoRB, 1f);
			}
			P2TryingToGrab = Input.GetKey (KeyCode.UpArrow);
		}
	}

	void FixedUpdate () {
		if (Input.GetKey (KeyCode.A)) {
			Push (Player1TorsoRB, -1f);
		} else if (Input.GetKey (KeyCode.D)) {
			Push (Player1TorsoRB, 1f);
		}

		if (IsTwoPlayerGame) {
			if (Input.GetKey (KeyCode.LeftArrow)) {
				Push (Player2TorsoRB, -1f);
			} else if (Input.GetKey (KeyCode.RightArrow)) {
				Push (Player2TorsoRB, 1f);
			}
		}
	}

	void RandomizeCostumes (PlayerParent playerParent) {
		foreach (EnableOnlyOneSpriteRenderer costume in playerParent.GetComponentsInChildren<EnableOnlyOneSpriteRenderer> ()) {
			costume.RandomizeSprite ();
		}
	}

	//Mode
	public void StartGameP1 () {
		StartGame (false);
	}

	public void StartGameP2 () {
		StartGame (true);
	}

	/// <summary>
	/// The flags are set before any reload, so the reloaded scene's Start already sees the game as
	/// started and hides the menu. From the victory screen, the scores are reset and the scene
	/// reloads; from the main menu, the menu is hidden and time resumes.
	/// </summary>
	void StartGame (bool isTwoPlayerGame) {
		IsTwoPlayerGame = isTwoPlayerGame;
		GameWasStarted = true;
		if (VictoryScreen.activeSelf) {
			RestartWithZeroPoints ();
			SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
		} else {
			MainMenu.SetActive (false);
			Time.timeScale = 1f;
		}
	}

	public void RestartWithZeroPoints () {
		ScoreUIScript.ResetScores ();
	}

	public bool GetIsTwoPlayerGame () {
		return IsTwoPlayerGame;
	}

	//Rounds and difficulty
	public int GetRoundNumber () {
		// With scores of 3 and 3 this gives round 0, which Program shows as round 1; each point
		// less on either score adds one.
		return 6 - ScoreUIScript.GetScoreP1 () - ScoreUIScript.GetScoreP2 ();
	}

	public int GetDifficultyLevel () {
		// Difficulty rises as P2's score falls: at a score of 1 it is 2, so the strength
		// multiplier is 1 + 0.15 × 2 = 1.3.
		return 3 - ScoreUIScript.GetScoreP2 ();
	}

	public int GetP1DifficultyLevel () {
		return 3 - ScoreUIScript.GetScoreP1 ();
	}

	public float GetDifficultyStrengthMultiplier () {
		return 1f + DifficultyStrengthStep * GetDifficultyLevel ();
	}

	//Level end
	public bool GetLevelEnded () {
		return LevelEnded;
	}

	public void GameLostByPlayerOne () {
		// A second loss in the same round, by either player, is ignored.
		if (!LevelEnded) {
			LevelEnded = true;
			ScoreUIScript.AddScoreP1 ();
			HueRandomizerScript.SwitchP1LosingColors ();
			// The winner is the other player, and the loser's score, read after AddScoreP1, is
			// passed on as lives left.
			EndLevel (Player2TorsoRB, ScoreUIScript.GetScoreP1 ());
		}
	}

	public void GameLostByPlayerTwo () {
		if (!LevelEnded) {
			LevelEnded = true;
			ScoreUIScript.AddScoreP2 ();
			HueRandomizerScript.SwitchP2LosingColors ();
			EndLevel (Player1TorsoRB, ScoreUIScript.GetScoreP2 ());
		}
	}

	void EndLevel (Rigidbody2D winnerTorsoRB, int loserLivesLeft) {
		CameraControllerScript.StartEndOfLevelZoom (winnerTorsoRB.gameObject);
		MusicPlayer.MP.PitchShiftLevelEnding ();
		MusicPlayer.MP.LowerVolume ();
		// Zero or fewer lives left means the match is over.
		StartCoroutine (GoToNextRoundOrVictory (loserLivesLeft <= 0));
	}

	IEnumerator GoToNextRoundOrVictory (bool gameOver) {
		// Waited in real time, so neither freeze frames nor a zero time scale stretch the pause.
		yield return new WaitForSecondsRealtime (TimeBeforeNextRound);
		if (gameOver) {
			VictoryScreen.SetActive (true);
			AudioController.AC.PlayVictoryMusic ();
		} else {
			SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
		}
	}

	//Controls
	public void StartMovingLeftP2 () {
		Turn (Player2TorsoRB, -1f);
	}

	public void StartMovingRightP2 () {
		Turn (Player2TorsoRB, 1f);
	}

	public void AIMoveLeft (bool makeSharpTurn) {
		AIMove (-1f, makeSharpTurn);
	}

	public void AIMoveRight (bool makeSharpTurn) {
		AIMove (1f, makeSharpTurn);
	}

	void AIMove (float direction, bool makeSharpTurn) {
		if (makeSharpTurn) {
			Turn (Player2TorsoRB, direction);
		}
		Push (Player2TorsoRB, direction);
	}

	/// <summary>
	/// Direction -1 is left, 1 is right; spinning left is counter-clockwise, a positive angular
	/// velocity.
	/// </summary>
	void Turn (Rigidbody2D torsoRB, float direction) {
		// Right (1) gives -300, a clockwise spin.
		torsoRB.angularVelocity = -direction * TurnAngularSpeed;
	}

	/// <summary>
	/// One physics step's push; called from FixedUpdate.
	/// </summary>
	void Push (Rigidbody2D torsoRB, float direction) {
		torsoRB.AddForce (new Vector2 (direction * PushForce, 0f));
	}

	/// <summary>
	/// In a two-player game, Update overwrites this every frame from the up arrow, so the value set
	/// here only holds in one-player games.
	/// </summary>
	public void SetP2TryingToGrab (bool isTryingToGrab) {
		P2TryingToGrab = isTryingToGrab;
	}

	public bool GetP1TryingToGrab () {
		return P1TryingToGrab;
	}

	public bool GetP2TryingToGrab () {
		return P2TryingToGrab;
	}

	//Grabs
	public bool IsP2GrabbingP1 () {
		return IsHoldingOpponent (Player2Parent);
	}

	public bool IsOnePlayerGrabbingTheOther () {
		return IsHoldingOpponent (Player1Parent) || IsHoldingOpponent (Player2Parent);
	}

	bool IsHoldingOpponent (PlayerParent playerParent) {
		return IsHandHoldingOpponent (playerParent.GrabberLeftHand) || IsHandHoldingOpponent (playerParent.GrabberRightHand);
	}

	bool IsHandHoldingOpponent (Grabber hand) {
		// Both must be true: an enabled joint that holds something other than the opponent does
		// not count.
		return hand.GetGrabbingJointEnabled () && hand.GetisGrabbingOpponent ();
	}

	public void ReleaseGrabP1 () {
		Player1Parent.ReleaseGrabBothHands ();
	}

	public void ReleaseGrabP2 () {
		Player2Parent.ReleaseGrabBothHands ();
	}

	//Strikes
	public float GetStrikeForceMultiplierP1 () {
		return StrikeForceMultiplierP1;
	}

	public float GetStrikeForceMultiplierP2 () {
		return StrikeForceMultiplierP2;
	}

	public void IncreaseStrikeForceMultiplierP1 () {
		StrikeForceMultiplierP1 += StrikeForceMultiplierStep;
	}

	public void IncreaseStrikeForceMultiplierP2 () {
		StrikeForceMultiplierP2 += StrikeForceMultiplierStep;
	}

	public void ShakeCamera () {
		CameraShakeScript.Shake ();
	}

	public void FreezeFrame () {
		StartCoroutine (StartFreezeFrame ());
	}

	/// <summary>
	/// A real-time wait, because at scale 0.05 a scaled wait of 0.05 s would take a full real
	/// second. The time scale is then set back to 1.
	/// </summary>
	IEnumerator StartFreezeFrame () {
		Time.timeScale = FreezeTimeScale;
		yield return new WaitForSecondsRealtime (FreezeTime);
		Time.timeScale = 1f;
	}

	public void PlaceStrikeParticles (Vector2 position) {
		StrikeParticles.SetParticleEffect (position);
	}

	public string GetRandomStrikeString () {
		// Random.Range with ints leaves out its upper bound, so any index from 0 to Length - 1 can
		// come up.
		return StrikeStrings [Random.Range (0, StrikeStrings.Length)];
	}

	public void ShowCelebrationDialogue (Vector3 position) {
		string celebration = CelebrationStrings [Random.Range (0, CelebrationStrings.Length)];
		// Shown 2 units above the given position, for 1 real second, in the celebration colour.
		BonusMessageHandler.BMH.PlaceNewBonusMessage (celebration, position + new Vector3 (0f, 2f, 0f), false, true, 1f);
	}

	//Costumes
	public bool P1HasBalloonHead () {
		// True when the head's current costume index equals BalloonHeadIndex.
		return Player1Head.GetIndex () == BalloonHeadIndex;
	}

	public bool P2HasBalloonHead () {
		return Player2Head.GetIndex () == BalloonHeadIndex;
	}

	public Rigidbody2D GetPlayer1TorsoRB () {
		return Player1TorsoRB;
	}

	public Rigidbody2D GetPlayer2TorsoRB () {
		return Player2TorsoRB;
	}
}
