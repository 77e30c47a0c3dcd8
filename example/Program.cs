// The engine's part: loads the scene "Game", then for each event on the command line delivers it
// (keys, pointer presses on the menu, contacts as the physics engine would report them), runs two
// seconds of game time and prints one status line. Every rule of the game stays in src/.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program {
	public static string LastBonusMessage = "";

	public static void Main(string[] args) {
		Start();
		Console.WriteLine("start: " + Status());
		foreach (string e in args) {
			Console.WriteLine(Deliver(e) ? e + ": " + Status() : "unknown event: " + e + " (skipped)");
		}
	}

	/// <summary>
	/// A fresh start of the player: registers and loads the scene (at the end of the first frame),
	/// then runs its first frame.
	/// </summary>
	public static void Start() {
		EngineHost.Reset();
		LastBonusMessage = "";
		GameScene.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
		Run(2f * EngineHost.FrameTime);
	}

	/// <summary>
	/// Runs frames, noting the bonus message shown, as a player would read it off the screen.
	/// </summary>
	public static void Run(float seconds) {
		for (float t = 0f; t < seconds - 0.001f; t += EngineHost.FrameTime) {
			EngineHost.Frame();
			foreach (tk2dTextMesh text in GameScene.Current.Bonus.GetComponentsInChildren<tk2dTextMesh>()) {
				LastBonusMessage = text.text;
			}
		}
	}

	public static bool Deliver(string e) {
		GameScene s = GameScene.Current;
		if (Enum.TryParse(e, out KeyCode key) && Enum.IsDefined(key) && key != KeyCode.None) {
			EngineHost.Press(key);
			Run(2f);
			EngineHost.Release(key);
			return true;
		}
		switch (e) {
		case "tap1": Tap(s.OnePlayerButton); break;
		case "tap2": Tap(s.TwoPlayerButton); break;
		case "hit1": Strike(s.P1.RightHand, s.P2.Head); break;
		case "hit2": Strike(s.P2.LeftHand, s.P1.Head); break;
		case "kick1": Strike(s.P1.Leg, s.P2.Torso); break;
		case "kick2": Strike(s.P2.Leg, s.P1.Torso); break;
		case "grab1": Grab(s.P1.RightHand, s.P2.Torso, KeyCode.W); return true;
		case "grab2": Grab(s.P2.LeftHand, s.P1.Torso, KeyCode.UpArrow); return true;
		case "bat1": Trigger(s.P1.RightHand, s.Bat); break;
		case "lava1": Trigger(s.Lava, s.P1.Torso); break;
		case "lava2": Trigger(s.Lava, s.P2.Torso); break;
		case "mute": MusicPlayer.MP.MuteMusic(!MusicPlayer.MP.GetMusicIsMuted()); break;
		case "wait": break;
		default: return false;
		}
		Run(2f);
		return true;
	}

	static void Tap(PressHandler button) {
		if (button.gameObject.activeInHierarchy) button.OnPointerDown(new PointerEventData());
	}

	/// <summary>
	/// Both bodies are told of the contact, each with the other's collider.
	/// </summary>
	public static void Contact(GameObject a, GameObject b, Vector2 relativeVelocity) {
		Vector2 point = (a.transform.position + b.transform.position) / 2f;
		a.SendMessage("OnCollisionEnter2D", new Collision2D(b.GetComponent<Collider2D>(), relativeVelocity, point));
		b.SendMessage("OnCollisionEnter2D", new Collision2D(a.GetComponent<Collider2D>(), -relativeVelocity, point));
	}

	/// <summary>
	/// The part swings fast into the target and stops there, as a limb held by its joints would.
	/// </summary>
	static void Strike(GameObject part, GameObject target, float speed = 25f) {
		Rigidbody2D rb = part.GetComponent<Rigidbody2D>();
		rb.velocity = (target.transform.position - part.transform.position).normalized * speed;
		Contact(part, target, rb.velocity);
		rb.velocity = Vector2.zero;
	}

	/// <summary>
	/// The player holds grab (a person's key; the CPU decides for itself) while the hand touches.
	/// </summary>
	static void Grab(GameObject hand, GameObject target, KeyCode grabKey) {
		EngineHost.Press(grabKey);
		Run(EngineHost.FrameTime);
		Contact(hand, target, Vector2.zero);
		Run(2f);
		EngineHost.Release(grabKey);
	}

	public static void Trigger(GameObject trigger, GameObject other) {
		if (trigger.activeInHierarchy && other.activeInHierarchy) {
			trigger.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
		}
	}

	public static string Status() {
		GameScene s = GameScene.Current;
		GameMaster gm = GameMaster.GM;
		string level = Array.Find(s.Levels.LevelsArray, l => l.activeSelf).name;
		string screen = s.MainMenu.activeSelf ? "main menu" : s.VictoryScreen.activeSelf ? "victory screen" : "playing";
		return string.Format("round {0} | lives P1 {1} P2 {2} | level {3} | {4} | {5} | P1 torso {6} P2 torso {7} | bonus \"{8}\" | music {9}",
			gm.GetRoundNumber() + 1, s.Score.GetScoreP1(), s.Score.GetScoreP2(), level, screen,
			gm.GetIsTwoPlayerGame() ? "two-player" : "one-player", s.P1.Torso.transform.position, s.P2.Torso.transform.position,
			LastBonusMessage, MusicPlayer.MP.GetMusicIsMuted() ? "muted" : "on");
	}
}
