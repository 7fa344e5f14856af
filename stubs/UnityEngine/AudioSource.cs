// Stands in for UnityEngine.AudioSource: PlayOneShot records and prints the clip; nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] bool m_Mute;

        [NonSerialized] public readonly List<AudioClip> playedClips = new List<AudioClip>();

        public bool mute { get => m_Mute; set => m_Mute = value; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            playedClips.Add(clip);
            Console.WriteLine("PlayOneShot: " + (clip != null ? clip.name : "null") + (m_Mute ? " (muted)" : ""));
        }
    }
}
