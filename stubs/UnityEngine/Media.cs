// Stand-in for UnityEngine's Animator, AudioSource and AudioClip (no engine here): states are recorded, sounds printed.
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Not Unity's: the last state played, for the console and tests.
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
        }
    }

    public class AudioClip : Object
    {
    }

    // Prints "[audio] <clip name>" when a clip starts playing at a volume above 0.
    public class AudioSource : Behaviour
    {
        private bool m_Playing;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public bool mute { get; set; }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            m_Playing = true;
            Print(clip, volume);
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                Print(clip, volume * volumeScale);
            }
        }

        private void Print(AudioClip played, float level)
        {
            if (level > 0f && !mute)
            {
                Console.WriteLine("[audio] " + played.name);
            }
        }
    }
}
