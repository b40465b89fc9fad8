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
        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public void Play()
        {
            Print(clip, volume);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Print(clip, volume);
        }

        private void Print(AudioClip played, float level)
        {
            if (level > 0f)
            {
                Console.WriteLine("[audio] " + played.name);
            }
        }
    }
}
