// Stand-in for the Unity engine's audio (plain, in-process, silent): sources record what they play and for how long.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, minDistance = 1;
        public bool loop;
        public AudioRolloffMode rolloffMode;
        float start = float.NegativeInfinity;

        public float time { get => isPlaying ? Time.time - start : 0; set { if (isPlaying) start = Time.time - value; } }
        public bool isPlaying => clip != null && Time.time - start < (loop ? float.PositiveInfinity : clip.length);
        public void Play() => start = Time.time;
        public void Stop() => start = float.NegativeInfinity;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }
}
