using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Used in scenes to show the audio listener.
/// </summary>
public class DebugAudioListener : MonoBehaviour
{
    public AudioMixerSnapshot[] audioMixer;

    public AudioMixer Mixer;
}
