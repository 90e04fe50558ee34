// Stand-in for Unity's UnityEngine.AnimationClip (engine not available here).
namespace UnityEngine
{
    // Keyframes are not kept here; the clip's length is what the asset data would give it.
    public class AnimationClip : Object
    {
        public float length;
    }
}
