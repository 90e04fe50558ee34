using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cockpit voice of the local pilot: phrases are queued and spoken one after another.
/// Voice 1 = low altitude, 3 = kill confirmed.
/// </summary>
public class AircraftVoiceComputer : MonoBehaviour
{
    public AudioClip[] _voices = new AudioClip[0];
    public float _volume = 1f;

    private VehShip _vehicle;
    private Queue<AudioClip> _queue = new Queue<AudioClip>();
    private AudioSource _speaking;

    public void StartVoiceComputer(VehShip v)
    {
        _vehicle = v;
    }

    public AudioClip GetVoice(int index)
    {
        return index < _voices.Length ? _voices[index] : null;
    }

    public void AddVoice(AudioClip clip)
    {
        if (clip != null)
            _queue.Enqueue(clip);
    }

    void Update()
    {
        if (_vehicle == null || _queue.Count == 0)
            return;

        if (_speaking != null && _speaking.isPlaying)
            return;

        _speaking = BB_AudioSys.instance.Play(_queue.Dequeue(), transform, _volume, 1f, true, false);
    }
}
