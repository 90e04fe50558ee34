// Stand-in for Unity's UnityEngine.Animation (legacy animation; engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        // The clips the scene gives the component; a clip plays for its length. Without clips a play ends at once.
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        float playEnd;

        public bool isPlaying
        {
            get { return Time.time < playEnd; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            clips[newName] = clip;
        }

        public bool Play(string animation)
        {
            AnimationClip clip;
            if (!clips.TryGetValue(animation, out clip))
                return false;
            playEnd = Time.time + clip.length;
            return true;
        }
    }
}
