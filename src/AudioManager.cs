/*
 * Switches the audio mixer between snapshots in response to challenge flow, ad display and the
 * saved sound setting. The first instance becomes the shared Instance, and any later copy destroys
 * its GameObject. Start wires the event handlers, builds the two snapshot groups and applies the
 * saved setting. Every later change goes through Mixer.TransitionToSnapshots, with one weight per
 * snapshot in the chosen group. Every method except ToggleAllAudio does nothing when no save
 * exists or SoundOff is set, so game and ad events cannot unmute a player who turned sound off.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour {
    public static AudioManager Instance;

    public AudioListener Listener;
    public AudioMixer Mixer;
    public AudioMixerSnapshot DefaultSnapshot;
    public AudioMixerSnapshot MicrogameActiveSnapshot;
    public AudioMixerSnapshot MuteAllSnapshot;
    public AudioMixerSnapshot LowMixedMusicSnapshot;

    /// <summary>
    /// Weight arrays passed with allSnapshots are read in this order: default, microgame, low
    /// music; for example, {0,0,1} is fully the low-music mix.
    /// </summary>
    private AudioMixerSnapshot[] allSnapshots;
    private AudioMixerSnapshot[] mutedSnapshots;

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
        else if (Instance != this) {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start () {
        // Without these managers no handlers are attached, and only the saved setting below
        // decides the mix.
        if (ChallengeManager.Instance != null) {
            ChallengeManager.Instance.OnShowPrePostUI += HandleOnShowPrePostUI;
            ChallengeManager.Instance.OnStartMicrogame += HandleOnStartMicrogame;
        }

        // Audio is muted while an ad is showing and restored when the ad is hidden.
        if (HeyzapController.Instance != null) {
            HeyzapController.Instance.OnAdIsShowing += DisableAudio;
            HeyzapController.Instance.OnAdIsHidden += EnableAudio;
        }

        allSnapshots = new AudioMixerSnapshot[] {
            DefaultSnapshot,
            MicrogameActiveSnapshot,
            LowMixedMusicSnapshot,
        };

        mutedSnapshots = new AudioMixerSnapshot[] {
            MuteAllSnapshot,
        };

        // When no save is available, audio defaults to on.
        if (GameSave.Instance != null) {
            if (GameSave.Instance.Data.PlayerSave.SoundOff) {
                ToggleAllAudio(false);
            }
            else {
                ToggleAllAudio(true);
            }
        }
        else {
            ToggleAllAudio(true);
        }
    }

    void HandleOnShowPrePostUI(bool isFirstMicrogame, bool wasLastGame, bool wasMicrogameSuccessful, ChallengeSet.ChallengeEvent challengeEvent, int coinsEarned) {
        if (GameSave.Instance != null && !GameSave.Instance.Data.PlayerSave.SoundOff) {
            // A transition time of zero switches at once, and the weights 1,0,0 select the default
            // snapshot alone.
            Mixer.TransitionToSnapshots(allSnapshots, new float[] { 1.0f, 0.0f, 0.0f }, 0.0f);
        }
    }

    void HandleOnStartMicrogame() {
        if (GameSave.Instance != null && !GameSave.Instance.Data.PlayerSave.SoundOff) {
            Mixer.TransitionToSnapshots(allSnapshots, new float[] { 0.0f, 1.0f, 0.0f }, 0.0f);
        }
    }

    void DisableAudio() {
        if (GameSave.Instance != null && !GameSave.Instance.Data.PlayerSave.SoundOff) {
            ToggleAllAudio(false);
        }
    }

    void EnableAudio() {
        if (GameSave.Instance != null && !GameSave.Instance.Data.PlayerSave.SoundOff) {
            ToggleAllAudio(true);
        }
    }

    public void ToggleAllAudio(bool isAudioOn) {
        if (isAudioOn) {
            Mixer.TransitionToSnapshots(allSnapshots, new float[] { 1.0f, 0.0f, 0.0f }, 0.0f);
        }
        else {
            // Muting uses its own one-snapshot group, so the weight array has a single entry.
            Mixer.TransitionToSnapshots(mutedSnapshots, new float[] { 1.0f }, 0.0f);
        }
    }

    /// <summary>
    /// time is the fade length in seconds and defaults to one. Raising the music fades back to the
    /// default snapshot, not to the microgame mix.
    /// </summary>
    public void LowerMusicVolume(bool doLower, float time = 1.0f) {
        if (GameSave.Instance != null && !GameSave.Instance.Data.PlayerSave.SoundOff) {
            if (doLower) {
                Mixer.TransitionToSnapshots(allSnapshots, new float[] { 0.0f, 0.0f, 1.0f }, time);
            }
            else {
                Mixer.TransitionToSnapshots(allSnapshots, new float[] { 1.0f, 0.0f, 0.0f }, time);
            }
        }
    }
}
