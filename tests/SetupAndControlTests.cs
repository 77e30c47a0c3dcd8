/*
 * These tests drive the game only through Program: Deliver sends a named event, Run advances time,
 * Contact and Trigger touch two objects, and EngineHost.Frame steps one frame. GameTest's
 * constructor clears PlayerPrefs, seeds Random with 1 and starts the program, so each test begins
 * from the same first launch. Most tests send "Alpha1" or "Alpha2" first to leave the menu. In the
 * rule tests, Decide pins both torsos each frame and reads the CPU's turn from the sign of its
 * torso's angular velocity.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starting a game, lives, levels, hues, costumes, the intro, keys, the CPU and grabs: one short
/// test each, played through the example's scene.
/// </summary>
public class SetupAndControlTests : GameTest {
	[Fact]
	public void TapOnTheTwoPlayerButtonStartsATwoPlayerGame() {
		// The "wait" event alone leaves the menu up and the second player at its start x of 3;
		// only "tap2" starts the game.
		Program.Deliver("wait");
		Assert.True(S.MainMenu.activeSelf);
		Assert.Equal(3f, S.P2.Torso.transform.position.x);
		Program.Deliver("tap2");
		Assert.False(S.MainMenu.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GM.GetIsTwoPlayerGame());
	}

	[Fact]
	public void FirstLoadStartsWithThreeLivesEach() {
		// Scores of 1 and 2 are saved before a second Program.Start, yet both players read 3
		// afterwards and the intro title stays active.
		PlayerPrefs.SetInt("ScoreP1", 1);
		PlayerPrefs.SetInt("ScoreP2", 2);
		Program.Start();
		Assert.Equal(3, S.Score.GetScoreP1());
		Assert.Equal(3, S.Score.GetScoreP2());
		Assert.True(Object.FindObjectOfType<DecreaseAlpha>().UITexts[0].gameObject.activeSelf);
	}

	[Fact]
	public void FirstLaunchShowsTheHomeLevelWithOneObjectOfEachSet() {
		Assert.True(S.Levels.LevelsArray[0].activeSelf);
		Assert.False(S.Levels.LevelsArray[1].activeSelf);
		// Assert.Single with a predicate passes only when exactly one object in the set is active.
		Assert.Single(S.Levels.LevelsArray[0].GetComponent<Level>().OptionalObjectSet1, o => o.activeSelf);
		Assert.True(PlayerPrefs.HasKey("OneRoundHasBeenPlayed"));
	}

	[Fact]
	public void LevelAndPlayersShareAHueAndTheLoserFades() {
		Program.Deliver("Alpha1");
		// The third child's colour is the reference hue; it must not be white, or matching torso
		// colours would prove nothing.
		Color ground = S.Levels.LevelsArray[0].transform.GetChild(2).GetComponent<SpriteRenderer>().color;
		Assert.NotEqual(Color.white, ground);
		Assert.Equal(ground, S.P1.Torso.GetComponent<SpriteRenderer>().color);
		Assert.Equal(ground, S.P2.Torso.GetComponent<SpriteRenderer>().color);
		Program.Deliver("lava2");
		// After "lava2" only the loser's alpha drops below 0.5; the first player's colour still
		// equals the ground's.
		Assert.True(S.P2.Torso.GetComponent<SpriteRenderer>().color.a < 0.5f);
		Assert.Equal(ground, S.P1.Torso.GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void CostumesShowOneHeadRetextureTheParticlesAndABalloonGruntsHigh() {
		// Array.Find takes the first enabled sprite; Assert.Single then checks the first player
		// has exactly one.
		SpriteRenderer p1Head = System.Array.Find(GM.Player1Head.OptionalSprites, s => s.enabled);
		SpriteRenderer p2Head = System.Array.Find(GM.Player2Head.OptionalSprites, s => s.enabled);
		Assert.Single(GM.Player1Head.OptionalSprites, s => s.enabled);
		Assert.Same(p1Head.sprite, S.Score.P1ScoreSymbolsInOrder[0].GetComponent<Image>().sprite);
		Assert.Same(p2Head.sprite.texture, S.VictoryParticleHeads.GetTexture("_MainTex"));
		// The balloon head is set before the game starts; the grab that follows must play the
		// grunt at a pitch of 1.6.
		GM.Player1Head.SetSpriteByIndex(GM.BalloonHeadIndex);
		Program.Deliver("Alpha1");
		Program.Deliver("grab1");
		Assert.True(S.Sounds.GruntSound.isPlaying);
		Assert.Equal(1.6f, S.Sounds.GruntSound.pitch);
	}

	[Fact]
	public void IntroTextsFadeOnTheFirstRound() {
		Text title = Object.FindObjectOfType<DecreaseAlpha>().UITexts[0];
		Program.Deliver("Alpha1");
		// Alpha is still 1 right after the start and reaches 0 after 1.5 seconds.
		Assert.Equal(1f, title.color.a);
		Program.Run(1.5f);
		Assert.Equal(0f, title.color.a);
	}

	[Fact]
	public void KeysMoveAndGrabBothPlayersInATwoPlayerGame() {
		Program.Deliver("Alpha2");
		// "D" moves only the first player, and "LeftArrow" moves only the second, which starts at
		// x 3.
		Program.Deliver("D");
		Assert.True(S.P1.Torso.transform.position.x > -2f);
		Assert.Equal(3f, S.P2.Torso.transform.position.x);
		Program.Deliver("LeftArrow");
		Assert.True(S.P2.Torso.transform.position.x < 2f);
		// "hit2" does not grab; "grab2" does.
		Program.Deliver("hit2");
		Assert.False(GM.IsP2GrabbingP1());
		Program.Deliver("grab2");
		Assert.True(GM.IsP2GrabbingP1());
	}

	[Fact]
	public void CPUMovesTowardTheHumanAndMeansToGrab() {
		Program.Deliver("Alpha1");
		Assert.True(S.P2.Torso.transform.position.x < 2f);
		bool tries = false;
		// Waits at most 600 frames, stopping on the first frame the CPU is trying to grab.
		for (int i = 0; i < 600 && !tries; i++) {
			EngineHost.Frame();
			tries = GM.GetP2TryingToGrab();
		}
		Assert.True(tries);
	}

	[Fact]
	public void HandHoldsTheBatThatFliesUpAndTheOpponent() {
		HingeJoint2D joint = S.P1.RightHand.GetComponent<HingeJoint2D>();
		Program.Deliver("Alpha1");
		Program.Deliver("bat1");
		Assert.True(S.Bat.transform.position.y > 5f);
		// The joint is off after the bat flies above y 5; "grab1" turns it on with the second
		// player's torso as its body.
		Assert.False(joint.enabled);
		Program.Deliver("grab1");
		Assert.True(joint.enabled);
		Assert.Same(GM.GetPlayer2TorsoRB(), joint.connectedBody);
		Assert.True(GM.IsOnePlayerGrabbingTheOther());
	}
}

/// <summary>
/// The rules under those: levels per launch, the CPU's priorities and stun, grab time and
/// cooldown, the first load and later rounds.
/// </summary>
public class SetupAndControlRuleTests : GameTest {
	/// <summary>
	/// Holds both torsos in place until the CPU decides (while its grab of the human is on or
	/// off, as asked); gives the way it turned to move.
	/// </summary>
	static string Decide(float x, float y, float humanX, bool grab) {
		Rigidbody2D cpu = GM.GetPlayer2TorsoRB(), human = GM.GetPlayer1TorsoRB();
		// Each frame the grab is reset as asked, then spin, positions and velocities are zeroed,
		// so any spin after the frame is the CPU's own choice; a positive spin counts as "left".
		// The result is taken only once the grab state matches, and "none" after 3000 frames.
		for (int i = 0; i < 3000; i++) {
			if (!grab) {
				GM.ReleaseGrabP2();
			} else if (!GM.IsP2GrabbingP1()) {
				// The grab is made by setting the try flag and touching the CPU's left hand to the
				// human's torso.
				GM.SetP2TryingToGrab(true);
				Program.Contact(S.P2.LeftHand, S.P1.Torso, Vector2.zero);
			}
			cpu.angularVelocity = 0f;
			cpu.transform.position = new Vector3(x, y, 0f);
			human.transform.position = new Vector3(humanX, 0f, 0f);
			cpu.velocity = human.velocity = Vector2.zero;
			EngineHost.Frame();
			if (cpu.angularVelocity != 0f && GM.IsP2GrabbingP1() == grab) return cpu.angularVelocity > 0f ? "left" : "right";
		}
		return "none";
	}

	static void HoldGrabAndTouch(GameObject hand, GameObject target) {
		// W is held for one frame before the contact, so the grab key is down when the hand meets
		// the target.
		EngineHost.Press(KeyCode.W);
		Program.Run(EngineHost.FrameTime);
		Program.Contact(hand, target, Vector2.zero);
	}

	[Fact]
	public void LaterLaunchesDrawTheLevelAndGiveItsCliffToTheCPU() {
		// Each extra Program.Start is a later launch, tried up to 50 times until the second level
		// is drawn.
		for (int i = 0; i < 50 && !S.Levels.LevelsArray[1].activeSelf; i++) Program.Start();
		Assert.True(S.Levels.LevelsArray[1].activeSelf);
		Assert.False(S.Levels.LevelsArray[0].activeSelf);
		Program.Deliver("Alpha1");
		// Past Volcano's cliff at 8 it heads back; the default 9.5 would send it on to the human.
		Assert.Equal("left", Decide(8.5f, 1f, 9.5f, false));
	}

	[Fact]
	public void CPUOnACliffHeadsToTheCentreOrWrestles() {
		Program.Deliver("Alpha1");
		// With the human further out at -12, the CPU turns right toward the centre, or left while
		// it holds the human.
		Assert.Equal("right", Decide(-10.5f, 0f, -12f, false));
		Assert.Equal("left", Decide(-10.5f, 0f, -12f, true));
	}

	[Fact]
	public void CPUHoldingTheHumanWrestlesAtLavaHeightElseMovesAwayFromTheCentre() {
		Program.Deliver("Alpha1");
		float lava = S.Lava.transform.position.y;
		// At x 3 with the human at 1: free, it turns left; holding the human at lava height plus
		// 0.5 it still turns left; holding at y 0 it turns right.
		Assert.Equal("left", Decide(3f, 0f, 1f, false));
		Assert.Equal("left", Decide(3f, lava + 0.5f, 1f, true));
		Assert.Equal("right", Decide(3f, 0f, 1f, true));
	}

	[Fact]
	public void FullConfusionStunsTheCPUAndDropsItsGrab() {
		Program.Deliver("Alpha1");
		CPUPlayer cpu = S.Levels.CPUPlayerScript;
		Rigidbody2D torso = GM.GetPlayer2TorsoRB();
		Decide(3f, 0f, 1f, true);
		// 0.9 alone keeps the grab; a further 0.3 drops it. The torso then stays still for 10
		// seconds and spins again within the next 35.
		cpu.IncreaseConfusion(0.9f);
		Assert.True(GM.IsP2GrabbingP1());
		cpu.IncreaseConfusion(0.3f);
		Assert.False(GM.IsP2GrabbingP1());
		torso.angularVelocity = 0f;
		Program.Run(10f);
		Assert.Equal(0f, torso.angularVelocity);
		Assert.True(torso.velocity.magnitude < 0.01f);
		Program.Run(35f);
		Assert.NotEqual(0f, torso.angularVelocity);
	}

	[Fact]
	public void AnOpponentIsHeldAboutTwoAndAHalfSecondsAGrabbableAboutHalfASecond() {
		HingeJoint2D joint = S.P1.RightHand.GetComponent<HingeJoint2D>();
		Program.Deliver("Alpha1");
		HoldGrabAndTouch(S.P1.RightHand, S.P2.Torso);
		// Still held at 2.2 seconds and let go by 2.8. After a 0.3-second wait, the bat is held at
		// 0.4 seconds and dropped by 0.8.
		Program.Run(2.2f);
		Assert.True(GM.IsOnePlayerGrabbingTheOther());
		Program.Run(0.6f);
		Assert.False(joint.enabled);
		EngineHost.Release(KeyCode.W);
		Program.Run(0.3f);
		Program.Trigger(S.P1.RightHand, S.Bat);
		Program.Run(0.4f);
		Assert.Same(S.Bat.GetComponent<Rigidbody2D>(), joint.connectedBody);
		Assert.True(joint.enabled);
		Program.Run(0.4f);
		Assert.False(joint.enabled);
	}

	[Fact]
	public void NoGrabOrStrikeForAFifthOfASecondAfterARelease() {
		Program.Deliver("Alpha2");
		Rigidbody2D head = S.P2.Head.GetComponent<Rigidbody2D>();
		HoldGrabAndTouch(S.P1.RightHand, S.P2.Torso);
		// Neither of these contacts leaves a grab in place.
		Program.Contact(S.P2.LeftHand, S.P1.Head, Vector2.zero);
		Assert.False(GM.IsOnePlayerGrabbingTheOther());
		Program.Contact(S.P1.RightHand, S.P2.Torso, Vector2.zero);
		Assert.False(GM.IsOnePlayerGrabbingTheOther());
		EngineHost.Release(KeyCode.W);
		Program.Run(EngineHost.FrameTime);
		// One frame after releasing W, a strike on the head does not move it; after 0.3 seconds
		// the same strike lifts it.
		head.velocity = Vector2.zero;
		Program.Contact(S.P1.RightHand, S.P2.Head, Vector2.zero);
		Assert.Equal(Vector2.zero, head.velocity);
		Program.Run(0.3f);
		Program.Contact(S.P1.RightHand, S.P2.Head, Vector2.zero);
		Assert.True(head.velocity.y > 0f);
	}

	[Fact]
	public void ANextRoundKeepsTheLivesLostAndHidesTheIntro() {
		Program.Deliver("Alpha1");
		Program.Deliver("lava2");
		// After the second player loses a life, "wait" moves to round 1 with scores 3 and 2 kept
		// and the intro title hidden.
		Program.Deliver("wait");
		Assert.Equal(1, GM.GetRoundNumber());
		Assert.Equal(2, S.Score.GetScoreP2());
		Assert.Equal(3, S.Score.GetScoreP1());
		Assert.False(Object.FindObjectOfType<DecreaseAlpha>().UITexts[0].gameObject.activeSelf);
	}
}
