/*
 * Keeps one music AudioSource alive across scene loads, restores its mute state from PlayerPrefs
 * and lets other code fade its volume or wobble its pitch. Volume fades are coroutines that change
 * the volume by a fixed step each frame. Pitch wobble runs in Update for as long as
 * PitchShiftEnabled is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class MusicPlayer : MonoBehaviour {

	private static MusicPlayer mp = null;
	public static MusicPlayer MP
	{
		get{ return mp;}
	}

	private AudioSource MusicSource;
	private AudioMixer MusicMixer;
	public AudioMixerSnapshot NormalMusicSnapshot;
	public AudioMixerSnapshot SnapshotLowVol;
	private bool MusicIsMuted;


	private bool PitchShiftEnabled;
	private bool PitchShiftReturnToNormal;
	private float NormalVolume;

	private float PitchShiftSpeed = 10f;
	private float PitchShiftCurrentAmount = 1f;
	private float PitchShiftMin = 0.8f;
	private float PitchShiftMax = 1.1f;
	private float LoweredVolumeGoal = 0.8f;
	private float VolumeTransitionSpeed = 0.025f;
	
	void Awake () 
	{
		//Singleton
		if(mp != null && mp != this )
		{
			Destroy (this.gameObject);
			return;
		}
		mp = this;
		DontDestroyOnLoad (this.gameObject);

		MusicSource = GetComponent<AudioSource> ();
		MusicMixer = MusicSource.outputAudioMixerGroup.audioMixer;

		NormalVolume = MusicSource.volume;
		// The lowered target is relative: an inspector volume of 0.5 gives a goal of 0.4.
		LoweredVolumeGoal *= NormalVolume;

	}

	void Start()
	{
		if (!PlayerPrefs.HasKey ("MusicMuted")) {
			PlayerPrefsX.SetBool ("MusicMuted", false);
			MuteMusic (false);
		} else {
			MuteMusic (PlayerPrefsX.GetBool ("MusicMuted"));
		}
		//Starting mute status is different based if practice or race
		if (MusicIsMuted) {
			GetComponent<AudioSource> ().mute = true;
		} else {
			GetComponent<AudioSource> ().mute = false;
		}
		//Start music when starts in FrontScene
		if (!GetComponent<AudioSource> ().isPlaying) {
			GetComponent<AudioSource> ().Play ();

		}
	}



	void Update()
	{
		if (PitchShiftEnabled) {
			//Can't simply use increasevalue with ==
			//if too high lower, else if too low increase, else decide randomly
			if (Random.Range (0f, 1f) < 0.5f && PitchShiftCurrentAmount < PitchShiftMax) {
				PitchShiftCurrentAmount += PitchShiftSpeed * Time.deltaTime;

			} else if (PitchShiftCurrentAmount > PitchShiftMin) {
				PitchShiftCurrentAmount -= PitchShiftSpeed * Time.deltaTime;
				
			} else {
				PitchShiftCurrentAmount += PitchShiftSpeed * Time.deltaTime;

			}
			MusicSource.pitch = PitchShiftCurrentAmount;
		}	else if (PitchShiftReturnToNormal) {
			PitchShiftCurrentAmount = 1f; 
			// The flag stays set, so pitch is pinned to 1 every frame until PitchShiftLevelEnding
			// enables shifting again.
			PitchShiftReturnToNormal = true; //To simply set Pitch to 1!!
			MusicSource.pitch = PitchShiftCurrentAmount;
		}
	}

	//Volume LERP
	public IEnumerator StartLoweringVolume()
	{
		// Going from 0.5 down to the 0.4 goal takes about four frames of 0.025 each.
		while (MusicSource.volume > LoweredVolumeGoal) {
			MusicSource.volume -= VolumeTransitionSpeed;
			yield return null; //Wait until next frame
		}
	}

	public IEnumerator StartNormalizingVolume()
	{
		while (MusicSource.volume < NormalVolume) {
			//Start faster for effect and to get there faster
			if (MusicSource.volume < NormalVolume / 2) {
				MusicSource.volume += VolumeTransitionSpeed;
			}
			MusicSource.volume += VolumeTransitionSpeed; 
			yield return null; //Wait until next frame
		}
	}
		
	public IEnumerator StartLoweringVolumeTOZERO()
	{
		while (MusicSource.volume > 0) {
			MusicSource.volume -= VolumeTransitionSpeed/2;
			yield return null; //Wait until next frame
		}
	}

	public void LowerVolumeTOZERO(){
		MusicSource.volume = 0;
	}

	public void LowerVolume(){
		StartCoroutine (StartLoweringVolume ());
	}

	public void NormalizeMusicMixer(){
		StartCoroutine (StartNormalizingVolume ());
	}

	public void PitchShiftLevelEnding(){
		PitchShiftEnabled = true;
	}

	public void StartPitchShiftReturnToNormal(){
		PitchShiftEnabled = false;
		PitchShiftReturnToNormal = true;
	}

	public void DestroyMusicPlayer(){
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Persists the choice and mirrors it to the victory music in AudioController.
	/// </summary>
	public void MuteMusic(bool iWantItMuted){
		//Avoid LEVer and 2 BGMUsic scripts conflict
		GetComponent<AudioSource> ().mute = iWantItMuted;
		MusicIsMuted = iWantItMuted;
		PlayerPrefsX.SetBool ("MusicMuted", iWantItMuted);
		//Bonus messages mute/unmute too 
		if (iWantItMuted) {
			AudioController.AC.MuteVictoryMusic ();
		} else {
			AudioController.AC.UnMuteVictoryMusic ();
		}

	}

	public bool GetMusicIsMuted(){
		return MusicIsMuted;
	}

}
