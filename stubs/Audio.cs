// Stands in for the Unity engine's audio: sources keep their state (playing, volume, pitch, mute);
// no sound is made.
namespace UnityEngine {
	public class AudioClip : Object {
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}
}

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
	}

	public class AudioMixerGroup : Object {
		public AudioMixer audioMixer;
	}

	public class AudioMixerSnapshot : Object {
		public AudioMixer audioMixer;
	}
}
