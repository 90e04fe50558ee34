// Stand-in for Unity's UnityEngine.Animation (legacy animation; engine not available here).
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        // No clips are kept here, so a play ends at once.
        public bool isPlaying
        {
            get { return false; }
        }

        public bool Play()
        {
            return true;
        }

        public bool Play(string animation)
        {
            return true;
        }

        public void Stop()
        {
        }

        public void Stop(string name)
        {
        }

        public bool IsPlaying(string name)
        {
            return false;
        }
    }
}
