using UnityEngine;

/// <summary>
/// Plays sounds for everyone: each Play gets its own AudioSource at the given transform. One-shot
/// sounds are removed when their clip ends; looping ones stay for the caller to drive.
/// </summary>
public class BB_AudioSys : MonoBehaviour
{
    public static BB_AudioSys instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// follow keeps the sound on parent (it moves with it); otherwise it stays where it started.
    /// </summary>
    public AudioSource Play(AudioClip clip, Transform parent, float volume = 1f, float pitch = 1f, bool follow = true, bool loop = false)
    {
        GameObject go = new GameObject("Sound");
        go.transform.position = parent.position;
        if (follow)
            go.transform.parent = parent;

        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.loop = loop;
        source.Play();

        if (!loop)
            Destroy(go, clip != null ? clip.length / pitch : 0f);

        return source;
    }
}
