// Stands in for UnityEngine.AudioSource: PlayOneShot prints the clip; nothing is heard.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] bool muted;

        public bool mute { get => muted; set => muted = value; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Console.WriteLine("PlayOneShot: " + (clip != null ? clip.name : "null") + (muted ? " (muted)" : ""));
        }
    }
}
