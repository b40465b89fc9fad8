using UnityEngine;

namespace com.audio
{
    /// <summary>
    /// 音效管理: background music and effects from Resources/Audio, each with an on/off volume
    /// </summary>
    public static class AudioManager
    {
        public static bool flag;

        static AudioSource s_Background;
        static AudioSource s_Effect;
        static float s_BackgroundVolumn = 1;
        static float s_EffectVolumn = 1;

        static void Init()
        {
            if (s_Background != null)
            {
                return;
            }
            GameObject go = new GameObject("AudioManager");
            s_Background = go.AddComponent<AudioSource>();
            s_Background.loop = true;
            s_Background.volume = s_BackgroundVolumn;
            s_Effect = go.AddComponent<AudioSource>();
            s_Effect.volume = s_EffectVolumn;
        }

        public static void PlayBackground(string name)
        {
            Init();
            s_Background.clip = Resources.Load<AudioClip>("Audio/" + name);
            s_Background.Play();
        }

        public static void PlayAudioEffect(string name)
        {
            Init();
            s_Effect.PlayOneShot(Resources.Load<AudioClip>("Audio/" + name));
        }

        public static void PlayClickAudio(uint sound)
        {
            PlayAudioEffect("click" + sound);
        }

        public static bool isEffOpen()
        {
            return s_EffectVolumn > 0;
        }

        public static bool isBGMOpen()
        {
            return s_BackgroundVolumn > 0;
        }

        public static void SetAudioEffectVolumns(float volumn)
        {
            Init();
            s_EffectVolumn = volumn;
            s_Effect.volume = volumn;
        }

        public static void SetAudioBackgroundVolumns(float volumn)
        {
            Init();
            s_BackgroundVolumn = volumn;
            s_Background.volume = volumn;
        }
    }
}
