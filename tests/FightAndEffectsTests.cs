/*
 * Drives the game through its scene, one xunit fact per behaviour: strikes, kicks, lava, lost
 * lives, victory, camera, music, UI effects and the moving background. Each fact acts only through
 * Program and EngineHost, by delivering named inputs such as "Alpha1", "hit1" or "wait", sending
 * contacts and triggers between fighter parts, pressing keys and running simulated seconds. It
 * then reads the results back through S, GM and the scene's components. Many run lengths are
 * picked to fall on either side of a game threshold, so a check at 0.4 s and another at 0.6 s
 * bracket a 0.5 s limit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the fight and effects tests share.
/// </summary>
public abstract class PlayTest : GameTest {
	/// <summary>
	/// Read from MusicPlayer.MP on every access rather than kept, so after a round reload it still
	/// reaches the current player's AudioSource.
	/// </summary>
	protected static AudioSource Music {
		get { return MusicPlayer.MP.GetComponent<AudioSource>(); }
	}

	protected static Rigidbody2D Body(GameObject part) {
		return part.GetComponent<Rigidbody2D>();
	}
}

/// <summary>
/// Strikes, kicks, lava, lost lives, the victory screen, the camera, music, UI effects and the
/// moving scene: one short test each, played through the example's scene.
/// </summary>
public class FightAndEffectsTests : PlayTest {
	[Fact]
	public void StrikeKnocksBackScoresAndConfusesTheCPU() {
		Program.Deliver("Alpha1");
		Vector3 head = S.P2.Head.transform.position;
		// The head must both move more than one unit toward +x and rise, so the knock-back is
		// checked for a sideways and an upward part.
		Program.Deliver("hit1");
		Assert.True(S.P2.Head.transform.position.x > head.x + 1f && S.P2.Head.transform.position.y > head.y);
		Assert.True(S.Sounds.PunchSound.isPlaying && S.Sounds.ExplosionSound.isPlaying && S.Sounds.GruntSound.isPlaying);
		Assert.Contains(GM.StrikeParticles.GetComponentsInChildren<ParticleSystem>(), p => p.isPlaying);
		List<string> said = new List<string>(GM.StrikeStrings);
		said.AddRange(GM.CelebrationStrings);
		// The message is drawn from either list, so only membership in their union is checked.
		Assert.Contains(Program.LastBonusMessage, said);
		// GetComponentsInChildren skips inactive objects, so this asserts that no bonus text is
		// active at this point.
		Assert.Empty(S.Bonus.GetComponentsInChildren<tk2dTextMesh>());
		// Four decimal places let float rounding pass while still telling 1.05 apart from 1.0.
		Assert.Equal(1.05f, GM.GetStrikeForceMultiplierP1(), 4);
		// Each fast hit confuses the CPU by 0.3; the fourth stuns it, and it stops moving.
		for (int i = 0; i < 3; i++) Program.Deliver("hit1");
		// With the hit above that makes four hits, 4 × 0.3 = 1.2 of confusion, and a torso speed
		// under 0.05 is taken as standing still.
		Assert.True(Body(S.P2.Torso).velocity.magnitude < 0.05f);
	}

	[Fact]
	public void KickKnocksTheOtherBack() {
		Program.Deliver("Alpha1");
		Vector3 torso = S.P1.Torso.transform.position;
		Program.Deliver("kick2");
		// The mirror of the strike: player 1's torso must go over a unit toward -x and rise, and
		// it is player 2's multiplier that grows.
		Assert.True(S.P1.Torso.transform.position.x < torso.x - 1f && S.P1.Torso.transform.position.y > torso.y);
		Assert.True(S.Sounds.PunchSound.isPlaying && S.Sounds.ExplosionSound.isPlaying);
		Assert.Equal(1.05f, GM.GetStrikeForceMultiplierP2(), 4);
	}

	[Fact]
	public void LavaCostsALifeThenTheNextRoundLoads() {
		Program.Deliver("Alpha1");
		float x = S.P2.Torso.transform.position.x;
		Program.Deliver("lava2");
		// A new game gives three lives each (see the "3 3" check below), so one loss leaves 2.
		Assert.Equal("2", S.Score.ScoreTextP2.text);
		foreach (ParticleSystem p in S.Lava.GetComponent<EndLevelOnCollision>().ParticlesOnCollision) {
			Assert.True(p.isPlaying);
			// Each burst is moved to the torso's x, read before the lava touch.
			Assert.Equal(x, p.transform.position.x);
		}
		Assert.True(S.Sounds.BurnSound.isPlaying && S.Sounds.SplashSound.isPlaying && S.Sounds.ExplosionSound.isPlaying);
		// The old scene is kept so that NotSame can prove "wait" loads a new scene instead of
		// resetting this one.
		GameScene round1 = S;
		Program.Deliver("wait");
		Assert.NotSame(round1, S);
		Assert.Equal(1, GM.GetRoundNumber());
		// The score carries into the new scene instead of going back to 3.
		Assert.Equal(2, S.Score.GetScoreP2());
		Assert.False(S.MainMenu.activeSelf || S.VictoryScreen.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LostLifeGrowsFadesAndPops() {
		Program.Deliver("Alpha1");
		// With three lives, the first loss takes the symbol at index 2.
		GameObject life = S.Score.P1ScoreSymbolsInOrder[2];
		Program.Trigger(S.Lava, S.P1.Torso);
		// Only one loss a round reaches ScoreUI through the lava; a second within 1.5 s must not take over the first.
		S.Score.AddScoreP2();
		// At 1 s the symbol is mid-effect: grown past 1.2 and partly faded, with the pop sound not
		// yet played.
		Program.Run(1f);
		Assert.True(life.transform.localScale.x > 1.2f);
		Assert.True(life.GetComponent<Image>().color.a < 0.8f);
		Assert.True(S.Score.HeadIconParticles.isPlaying);
		Assert.False(S.Sounds.LifePopSound.isPlaying);
		// 1 + 0.6 = 1.6 s passes the 1.5 s mark, so both third symbols are gone, the pop has
		// sounded and the head particles have stopped.
		Program.Run(0.6f);
		Assert.False(life.activeSelf || S.Score.P2ScoreSymbolsInOrder[2].activeSelf);
		Assert.True(S.Score.P1ScoreSymbolsInOrder[1].activeSelf);
		Assert.Equal("2", S.Score.ScoreTextP1.text);
		Assert.True(S.Sounds.LifePopSound.isPlaying);
		Assert.False(S.Score.HeadIconParticles.isPlaying);
	}

	[Fact]
	public void VictoryScreenKeysStartANewGameOnlyAfterASecond() {
		Program.Deliver("Alpha1");
		// Two losses with a reload after each, then a third with no wait, leave player 2 with no
		// lives.
		for (int i = 0; i < 2; i++) {
			Program.Deliver("lava2");
			Program.Deliver("wait");
		}
		Program.Deliver("lava2");
		// The screen appears after a delay, so this polls one frame at a time for up to 120
		// frames.
		for (int i = 0; i < 120 && !S.VictoryScreen.activeSelf; i++) Program.Run(EngineHost.FrameTime);
		Assert.True(S.VictoryScreen.activeSelf);
		Assert.True(S.Sounds.VictoryMusic.isPlaying);
		// Held and released within 0.5 s, the key is ignored and the screen stays.
		EngineHost.Press(KeyCode.Alpha2);
		Program.Run(0.5f);
		EngineHost.Release(KeyCode.Alpha2);
		Assert.True(S.VictoryScreen.activeSelf);
		// At least 0.5 + 0.6 = 1.1 s have now passed since the screen opened, so Alpha2 counts.
		Program.Run(0.6f);
		Program.Deliver("Alpha2");
		Assert.False(S.VictoryScreen.activeSelf || S.MainMenu.activeSelf);
		Assert.True(GM.GetIsTwoPlayerGame());
		Assert.Equal("3 3", S.Score.GetScoreP1() + " " + S.Score.GetScoreP2());
	}

	[Fact]
	public void CameraFollowsBothThenZoomsOnTheWinner() {
		Program.Deliver("Alpha2");
		S.P1.Torso.transform.position = new Vector3(1f, 1f, 0f);
		S.P2.Torso.transform.position = new Vector3(5f, 2f, 0f);
		Program.Run(4f);
		// The midpoint of (1, 1) and (5, 2) is (3, 1.5); the camera keeps z at -10.
		Assert.True(Vector3.Distance(S.Camera.transform.position, new Vector3(3f, 1.5f, -10f)) < 0.01f);
		Program.Deliver("lava1");
		// Vector2 distance drops z, so only x and y must match player 2's torso after player 1's
		// loss.
		Assert.True(Vector2.Distance(S.Camera.transform.position, S.P2.Torso.transform.position) < 0.01f);
		Assert.True(S.Camera.GetComponent<tk2dCamera>().ZoomFactor > 1.3f);
	}

	[Fact]
	public void OneMusicAcrossRoundsShiftsAndComesBack() {
		Program.Deliver("Alpha1");
		MusicPlayer music = MusicPlayer.MP;
		Program.Deliver("lava2");
		// A loss dips the volume below about 0.8.
		Assert.True(Music.volume < 0.81f);
		float pitch = Music.pitch;
		Program.Run(EngineHost.FrameTime);
		// The pitch shift may begin on the frame after the loss, so a change seen in either
		// reading passes.
		Assert.True(pitch != 1f || Music.pitch != 1f);
		Program.Deliver("wait");
		// The same MusicPlayer instance survives the reload and keeps playing, with pitch and
		// volume restored.
		Assert.Same(music, MusicPlayer.MP);
		Assert.True(music && Music.isPlaying);
		Assert.Equal(1f, Music.pitch);
		Assert.True(Music.volume >= 1f);
	}

	[Fact]
	public void UIEffectsRunInRealTime() {
		SpriteRenderer lava = S.Lava.GetComponent<SpriteRenderer>();
		float g = lava.color.g;
		S.VictoryScreen.SetActive(true);
		// Activating the victory screen starts its scale-in at 0.95 at once.
		Assert.Equal(0.95f, S.VictoryScreen.transform.localScale.x, 4);
		Text title = S.VictoryScreen.GetComponent<RandomHueTint>().TextsToUse[0];
		Program.Run(EngineHost.FrameTime);
		Color tint = title.color;
		Program.Run(0.3f);
		// Time scale stays 0 while the screen shows, yet the lava tint and the scale-in still
		// advance, so these effects run on real time.
		Assert.Equal(0f, Time.timeScale);
		Assert.NotEqual(g, lava.color.g);
		Assert.Equal(1f, S.VictoryScreen.transform.localScale.x);

		VertexHelper mesh = new VertexHelper();
		mesh.AddVert(new UIVertex());
		mesh.AddVert(new UIVertex { position = new Vector3(0f, 100f, 0f) });
		S.VictoryGradient.ModifyMesh(mesh);
		List<UIVertex> v = new List<UIVertex>();
		mesh.GetUIVertexStream(v);
		// The vertex at y 0 gets red and blue 0 and the one at y 100 gets 255 for both, so the
		// gradient spans the lowest to the highest vertex.
		Assert.Equal(new byte[] { 0, 0, 255, 255 }, new[] { v[0].color.r, v[0].color.b, v[1].color.r, v[1].color.b });

		GameObject life = S.Score.P2ScoreSymbolsInOrder[0];
		ScaleUpEffect pop = life.GetComponent<ScaleUpEffect>();
		// The ping-pong link is set before the scale effect starts, so it applies when the
		// scale-up ends.
		pop.ActivateRelatedPingPongRealTimeAfterScaleEffect();
		pop.StartScaleEffect();
		Assert.Equal(1.1f, life.transform.localScale.y, 4);
		Program.Run(0.3f);
		// By 0.3 s the scale-up has ended and the ping-pong scaling has taken over, and it keeps
		// changing the scale over the next 0.3 s.
		Assert.True(life.GetComponent<PingPongScaleWithRealTime>().enabled);
		float scale = life.transform.localScale.x;
		Program.Run(0.3f);
		Assert.NotEqual(scale, life.transform.localScale.x);
		// The victory title's hue cycles.
		Assert.NotEqual(tint, title.color);
	}

	[Fact]
	public void SceneMovesWithTimeAndTheCamera() {
		for (int i = 1; i <= 4; i++) GM.PlaceStrikeParticles(new Vector2(i, 0f));
		Program.Run(0.5f);
		ParticleSystem first = GM.StrikeParticles.transform.GetChild(0).GetComponent<ParticleSystem>();
		// Four placements at x = 1, 2, 3, 4 leave child 0 at the last one's x, and its simulated
		// time advances with the 0.5 s run.
		Assert.Equal(4f, first.transform.position.x);
		Assert.Equal(0.5f, first.time, 2);
		Program.Deliver("Alpha2");
		Assert.True(S.Lava.transform.position.y > -5.95f);
		Rigidbody2D torso = Body(S.P1.Torso);
		Assert.Equal(new Vector2(0f, -0.5f), torso.centerOfMass);
		torso.velocity = new Vector2(100f, 0f);
		Program.Run(0.05f);
		// A speed of 100 is held to 15 or less within 0.05 s.
		Assert.True(torso.velocity.magnitude <= 15f);
		// Torsos at x 20 and 24 push the camera toward its right limit, so the followers are
		// checked far from their start.
		S.P1.Torso.transform.position = new Vector3(20f, 0f, 0f);
		S.P2.Torso.transform.position = new Vector3(24f, 0f, 0f);
		Program.Run(3f);
		Transform cam = S.Camera.transform;
		// This object keeps an offset of (4, 3) from the camera, within 0.05.
		Assert.True(Vector2.Distance(Object.FindObjectOfType<KeeoRelativePosition>().transform.position, cam.position + new Vector3(4f, 3f, 0f)) < 0.05f);
		Transform hills = Object.FindObjectOfType<MoveHorizonBG>().transform;
		// The hills move at the camera's x divided by 1.2, slower than the camera, while their
		// first child stays at local x 10.
		Assert.Equal(cam.position.x / 1.2f, hills.position.x, 3);
		Assert.Equal(10f, hills.GetChild(0).localPosition.x);
	}
}

/// <summary>
/// The rules under those, related cases grouped.
/// </summary>
public class FightAndEffectsRuleTests : PlayTest {
	[Fact]
	public void SameContactStrikesWithoutGrabAndGrabsWithIt() {
		Program.Deliver("Alpha2");
		Rigidbody2D p2 = Body(S.P2.Torso);
		tk2dCamera zoom = S.Camera.GetComponent<tk2dCamera>();
		float z = zoom.ZoomFactor;
		// With no grab held, this contact strikes: the torso goes up, the hand joint stays off,
		// zoom gains 0.025 and time slows to 0.05.
		Program.Contact(S.P1.RightHand, S.P2.Torso, Vector2.zero);
		Assert.True(p2.velocity.y > 3f);
		Assert.False(S.P1.RightHand.GetComponent<HingeJoint2D>().enabled);
		Assert.Equal(z + 0.025f, zoom.ZoomFactor, 4);
		Assert.Equal(0.05f, Time.timeScale);
		// 0.1 s later time runs at full speed again.
		Program.Run(0.1f);
		Assert.Equal(1f, Time.timeScale);
		// With grab held, the same kind of touch joins the hand to p2's body instead of striking.
		Program.Deliver("grab1");
		Assert.True(GM.IsOnePlayerGrabbingTheOther());
		Assert.Same(p2, S.P1.RightHand.GetComponent<HingeJoint2D>().connectedBody);
		Assert.True(S.Sounds.GrabSound.isPlaying);
		// Player 2 doesn't hold grab: its touch strikes, and the struck player 1 lets go.
		Program.Contact(S.P2.LeftHand, S.P1.Head, Vector2.zero);
		Assert.False(GM.IsOnePlayerGrabbingTheOther());
	}

	[Fact]
	public void KickNeedsRelativeSpeedOver15AndHalfASecondSinceTheLast() {
		Program.Deliver("Alpha1");
		// Exactly 15 is not over 15, so nothing happens, while 16 kicks.
		Assert.False(Kick(15f));
		Assert.True(Kick(16f));
		// An immediate second kick fails, and so does one after 0.3 s; after 0.6 s in total the
		// 0.5 s gap has passed and it works.
		Assert.False(Kick(16f));
		Program.Run(0.3f);
		Assert.False(Kick(16f));
		Program.Run(0.3f);
		Assert.True(Kick(16f));
	}

	/// <summary>
	/// Player 2's leg meets player 1's torso at that relative speed; tells whether the torso flew.
	/// </summary>
	static bool Kick(float speed) {
		Vector2 before = Body(S.P1.Torso).velocity;
		Program.Contact(S.P2.Leg, S.P1.Torso, new Vector2(-speed, 0f));
		// Any change in the torso's velocity counts as a kick.
		return Body(S.P1.Torso).velocity != before;
	}

	[Fact]
	public void LavaCountsOnlyTheFirstFighterPart() {
		Program.Deliver("Alpha1");
		// Player 2's torso and then its head: only the first part costs a life.
		Program.Trigger(S.Lava, S.P2.Torso);
		Program.Trigger(S.Lava, S.P2.Head);
		Body(S.P1.Torso).velocity = new Vector2(0f, -10f);
		Program.Trigger(S.Lava, S.P1.Torso);
		// Player 1's torso meeting the lava in the same round only has its velocity set to (0,
		// -0.5); it loses no life.
		Assert.Equal(new Vector2(0f, -0.5f), Body(S.P1.Torso).velocity);
		Program.Run(3.5f);
		Assert.Equal(1, GM.GetRoundNumber());
		// After 3.5 s the next round has loaded; only player 2 lost, once.
		Assert.Equal("3 2", S.Score.GetScoreP1() + " " + S.Score.GetScoreP2());
	}

	[Fact]
	public void LastLifePulsesAndTheLostSymbolShakesBackIntoPlace() {
		Program.Deliver("Alpha1");
		// Two losses leave player 1 with only the symbol at index 0, which pulses, while player
		// 2's does not.
		for (int i = 0; i < 2; i++) {
			Program.Deliver("lava1");
			Program.Deliver("wait");
		}
		GameObject last = S.Score.P1ScoreSymbolsInOrder[0];
		Assert.False(S.Score.P1ScoreSymbolsInOrder[1].activeSelf);
		Assert.True(last.GetComponent<PingPongScaleWithRealTime>().enabled);
		Assert.False(S.Score.P2ScoreSymbolsInOrder[0].GetComponent<PingPongScaleWithRealTime>().enabled);
		Vector3 place = last.transform.localPosition;
		// The third touch stops the pulse and shakes the symbol; after 0.6 s in total it is back
		// in place and still active.
		Program.Trigger(S.Lava, S.P1.Torso);
		Assert.False(last.GetComponent<PingPongScaleWithRealTime>().enabled);
		Program.Run(0.2f);
		Assert.NotEqual(place, last.transform.localPosition);
		Program.Run(0.4f);
		Assert.True(last.activeSelf);
		Assert.Equal(place, last.transform.localPosition);
	}

	[Fact]
	public void CameraZoomStaysIn08To1AndTheCameraWithinItsLimits() {
		Program.Deliver("Alpha2");
		// Torsos 2 apart give zoom 1, 11.1 apart give 0.9 and 20 apart reach the 0.8 floor.
		Assert.Equal(1f, Zoom(-1f, 1f, 0f), 2);
		Assert.Equal(0.9f, Zoom(-5.55f, 5.55f, 0f), 2);
		Assert.Equal(0.8f, Zoom(-10f, 10f, 0f), 2);
		// Far right at height 20 the camera stops at (6, 4), and far left at height -20 at (-6,
		// -4).
		Zoom(30f, 34f, 20f);
		Assert.Equal("6.00 4.00", S.Camera.transform.position.x.ToString("F2") + " " + S.Camera.transform.position.y.ToString("F2"));
		Zoom(-34f, -30f, -20f);
		Assert.Equal("-6.00 -4.00", S.Camera.transform.position.x.ToString("F2") + " " + S.Camera.transform.position.y.ToString("F2"));
	}

	/// <summary>
	/// Places both torsos (a two-player game: nothing else moves them) and lets the camera settle.
	/// </summary>
	static float Zoom(float x1, float x2, float y) {
		S.P1.Torso.transform.position = new Vector3(x1, y, 0f);
		S.P2.Torso.transform.position = new Vector3(x2, y, 0f);
		Program.Run(4f);
		return S.Camera.GetComponent<tk2dCamera>().ZoomFactor;
	}

	[Fact]
	public void MusicMuteIsSavedAndAppliedToTheVictoryMusicOfANewScene() {
		Program.Deliver("Alpha1");
		Program.Deliver("mute");
		Assert.True(Music.mute && S.Sounds.VictoryMusic.mute);
		Program.Deliver("lava2");
		Program.Deliver("wait");
		Assert.True(S.Sounds.VictoryMusic.mute);
		// The saved mute survives Start and is applied to the new scene's music and victory music;
		// unmuting and restarting clears both.
		Program.Start();
		Assert.True(Music.mute && S.Sounds.VictoryMusic.mute);
		Program.Deliver("mute");
		Program.Start();
		Assert.False(Music.mute || S.Sounds.VictoryMusic.mute);
	}

	[Fact]
	public void BonusMessageHidesAfterItsTimeButNotWhileANewerOneShows() {
		GameObject first = S.Bonus.transform.GetChild(0).gameObject;
		// The first message takes child 0 of the pool, and the first flag turns it red.
		S.Bonus.PlaceNewBonusMessage("POW!", Vector3.zero, true, false, 0.5f);
		Assert.Equal(Color.red, first.GetComponent<tk2dTextMesh>().color);
		// Its 0.5 s hide time falls between the 0.4 s and 0.6 s checks.
		Program.Run(0.4f);
		Assert.True(first.activeSelf);
		Program.Run(0.2f);
		Assert.False(first.activeSelf);
		// Four more wrap the pool of four round; the next reuses the second text.
		for (int i = 0; i < 4; i++) S.Bonus.PlaceNewBonusMessage("WHAM!", Vector3.zero, false, false, 0.5f);
		S.Bonus.PlaceNewBonusMessage("LEGENDARY!", Vector3.zero, false, true, 1f);
		Program.Run(0.6f);
		// At 0.6 s the four 0.5 s messages have hidden, but the newer one on the reused text
		// outlives the older timer, and it is gone by 1.1 s.
		Assert.Single(S.Bonus.GetComponentsInChildren<tk2dTextMesh>());
		Assert.Equal("LEGENDARY!", Program.LastBonusMessage);
		Program.Run(0.5f);
		Assert.Empty(S.Bonus.GetComponentsInChildren<tk2dTextMesh>());
	}
}
