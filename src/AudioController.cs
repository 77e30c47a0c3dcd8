using UnityEngine;

/// <summary>
/// One per scene: one AudioSource per sound effect, and the victory music.
/// </summary>
public class AudioController : MonoBehaviour {
	static AudioController ac;
	public static AudioController AC {
		get {
			return ac;
		}
	}

	public AudioSource BurnSound;
	public AudioSource ExplosionSound;
	public AudioSource SplashSound;
	public AudioSource GruntSound;
	public AudioSource GrabSound;
	public AudioSource PunchSound;
	public AudioSource LifePopSound;
	public AudioSource VictoryMusic;

	void Awake () {
		ac = this;
	}

	void Start () {
		// The saved music mute, so a reloaded scene keeps it for the victory music.
		VictoryMusic.mute = PlayerPrefsX.GetBool ("MusicMuted");
	}

	public void PlayBurnSound () {
		BurnSound.Play ();
	}

	public void PlayExplosionSound () {
		ExplosionSound.Play ();
	}

	public void PlaySplashSound () {
		SplashSound.Play ();
	}

	public void PlayGruntSound (float pitch) {
		GruntSound.pitch = pitch;
		GruntSound.Play ();
	}

	public void PlayGrabSound () {
		GrabSound.Play ();
	}

	public void PlayPunchSound () {
		PunchSound.Play ();
	}

	public void PlayLifePopSound () {
		LifePopSound.Play ();
	}

	public void PlayVictoryMusic () {
		VictoryMusic.Play ();
	}

	public void MuteVictoryMusic () {
		VictoryMusic.mute = true;
	}

	public void UnMuteVictoryMusic () {
		VictoryMusic.mute = false;
	}
}
