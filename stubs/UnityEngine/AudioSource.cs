// Stand-in for Unity's UnityEngine.AudioSource (engine not available here).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        bool playing;
        float startTime;
        int startFrame;

        // No sound here: a play lasts its clip's length (at least to the end of its frame), a loop until stopped.
        public bool isPlaying
        {
            get
            {
                if (!playing)
                    return false;
                float length = clip == null ? 0f : clip.length;
                return loop || Time.frameCount == startFrame || Time.time - startTime < length;
            }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
            startFrame = Time.frameCount;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
