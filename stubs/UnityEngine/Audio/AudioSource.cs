// Stand-in for UnityEngine.AudioSource: playing state and playback position, advanced by the pitch in real time; no sound.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		public AudioRolloffMode rolloffMode;
		public float maxDistance = 500f;
		public bool ignoreListenerVolume;
		/// Keeps playing while AudioListener.pause is set.
		public bool ignoreListenerPause;
		[NonSerialized] bool m_playing;
		[NonSerialized] float m_time;

		public bool isPlaying { get { return m_playing; } }
		/// The playback position in seconds.
		public float time { get { return m_time; } set { m_time = value; } }
		public int timeSamples
		{
			get { return clip == null ? 0 : Mathf.RoundToInt(m_time * clip.frequency); }
			set { m_time = clip == null ? 0f : (float)value / clip.frequency; }
		}

		/// Plays the clip from the position set by time (a playing source restarts from 0); without a clip nothing plays.
		public void Play()
		{
			if (clip == null) return;
			if (m_playing || m_time < 0f || m_time > clip.length) m_time = 0f;
			m_playing = true;
		}
		public void Stop() { m_playing = false; m_time = 0f; }

		void OnEnable() { if (playOnAwake) Play(); }
		void OnDisable() { m_playing = false; }

		void Update()
		{
			if (!m_playing || (AudioListener.pause && !ignoreListenerPause)) return;
			if (clip == null) { m_playing = false; return; }
			m_time += Time.unscaledDeltaTime * pitch;
			if (m_time >= 0f && m_time < clip.length) return;
			if (loop) m_time = clip.length > 0f ? Mathf.Repeat(m_time, clip.length) : 0f;
			else { m_playing = false; m_time = 0f; }
		}
	}
}
