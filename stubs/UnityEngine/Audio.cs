// Stand-in for the Unity engine: audio (a device: nothing is heard, but sources play for the clip's length).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Channels and stream are ignored; length is samples over frequency, so 44100 samples at
        /// 22050 Hz give 2 seconds.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        [NonSerialized] float playingUntil;

        public bool isPlaying => Time.time < playingUntil;

        public void Play() => playingUntil = clip == null ? 0 : Time.time + clip.length / Math.Max(Math.Abs(pitch), 0.01f);

        public void Stop() => playingUntil = 0;

        /// <summary>A temporary "One shot audio" object plays the clip and is removed when it ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip.length);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        internal AudioMixerSnapshot snapshot;

        /// <summary>
        /// Any name is accepted and true is returned, unlike Unity, which returns false for a
        /// parameter the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;

        /// <summary>
        /// Switches at once and ignores timeToReach, whereas Unity blends over that many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) => audioMixer.snapshot = this;
    }
}
