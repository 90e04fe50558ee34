// Stand-in for Unity's UnityEngine.AudioClip (engine not available here).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; no sound data is kept.
        public float length;

        // Stand-in only: the host makes clips directly (the engine imports them).
        public AudioClip()
        {
        }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }
}
