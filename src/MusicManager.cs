/*
 * Plays the menu music, stings and microgame music in step with ChallengeManager events. Each
 * handler first stops running coroutines, and most also stop every source, so a new event cancels
 * waits queued by the previous one. Timed sequences run as coroutines using Yielders waits. The
 * waiting coroutines poll isPlaying until earlier stings end before starting the next piece.
 * StopAll also resets every source's pitch to Time.timeScale, so pieces started after it follow
 * the current game speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour {
    public AudioSource menuMusic,
                       gameStartSpeedUp,
                       gameStartLevelUp,
                       gameStartBoss,
                       gameFailed,
                       gamePassed,
                       challengeFailed,
                       challengePassed,
                       bossMusic,
                       genericMicrogameMusic;

	// Use this for initialization
	void Start () {
        // Menu music starts even when ChallengeManager is absent; only the subscriptions depend on
        // it.
        menuMusic.Play();

        if (ChallengeManager.Instance) {
            ChallengeManager.Instance.OnShowPrePostUI += HandleOnShowPrePostUI;
            ChallengeManager.Instance.OnStartMicrogame += HandleOnStartMicrogame;
            ChallengeManager.Instance.OnChallengeSetComplete += HandleOnChallengeSetComplete;
            ChallengeManager.Instance.OnShowResultsUI += this.HandleOnShowResultsUI;
        }
    }

    void HandleOnShowPrePostUI(bool isFirstGame, bool wasLastGame, bool wasMicrogameSuccessful, ChallengeSet.ChallengeEvent challengeEvent, int coinsEarned) {
        StopAllCoroutines();

        StopAll();

        StartCoroutine(PrePostSequence(isFirstGame, wasLastGame, wasMicrogameSuccessful, challengeEvent));
    }

    /// <summary>
    /// Trace for a first game that is not the last: wait 2.5 s, play gamePassed and wait 2 s, wait
    /// 0.1 s, then play the event's start sting, about 4.6 s in all. A failed last game plays only
    /// gameFailed; a successful last game plays nothing.
    /// </summary>
    IEnumerator PrePostSequence(bool isFirstGame, bool wasLastGame, bool wasMicrogameSuccessful, ChallengeSet.ChallengeEvent challengeEvent) {
        if (isFirstGame) {
            yield return Yielders.Get(2.5f);
        }

        // isFirstGame forces the pass sting whatever wasMicrogameSuccessful holds.
        if ((wasMicrogameSuccessful || isFirstGame) && !wasLastGame) {
            gamePassed.Play();
            yield return Yielders.Get(2.0f);
        }
        else if (!wasMicrogameSuccessful) {
            gameFailed.Play();
            yield return Yielders.Get(2.0f);
        }

        if (!wasLastGame) {
            yield return Yielders.Get(0.1f);

            // StopAll runs only when a start sting follows. With no event, a pass or fail sting
            // still playing is left alone.
            if (challengeEvent != ChallengeSet.ChallengeEvent.None) {
                StopAll();
            }

            if (challengeEvent == ChallengeSet.ChallengeEvent.SpeedUp) {
                gameStartSpeedUp.Play();
            }
            else if (challengeEvent == ChallengeSet.ChallengeEvent.LevelUp) {
                gameStartLevelUp.Play();
            }
            else if (challengeEvent == ChallengeSet.ChallengeEvent.MegaGame) {
                gameStartBoss.Play();
            }
        }
    }

    void HandleOnStartMicrogame() {
        StopAllCoroutines();

        // The two checks are independent. A mega challenge using generic music starts both
        // coroutines, and each calls StopAll before playing its own piece.
        if (ChallengeManager.Instance.IsMegaChallengeActive) {
            StartCoroutine(WaitUntilFinishedToPlay(gameStartBoss, bossMusic));
        }

        if (ChallengeManager.Instance.CurrentMicrogamePlayer.useGenericMusic) {
            StartCoroutine(WaitUntilAllFinishedToPlay(genericMicrogameMusic));
        }
    }

    private IEnumerator WaitUntilFinishedToPlay(AudioSource originalPiece, AudioSource nextPiece) {
        // WaitUntil checks once per frame; if the sting is not playing, the wait ends at the first
        // check.
        yield return new WaitUntil(() => { return !originalPiece.isPlaying; });

        StopAll();
        nextPiece.Play();
    }

    private IEnumerator WaitUntilAllFinishedToPlay(AudioSource nextPiece) {
        yield return new WaitUntil(() => { return !gameFailed.isPlaying && !gamePassed.isPlaying && !gameStartBoss.isPlaying && !gameStartLevelUp.isPlaying && !gameStartSpeedUp.isPlaying; });

        StopAll();
        nextPiece.Play();
    }

    void HandleOnChallengeSetComplete(bool wasSuccessful) {
        StopAllCoroutines();
        StopAll();
        StartCoroutine(HandleOnReturnToMainMenu());
    }

    IEnumerator HandleOnReturnToMainMenu() {
        yield return Yielders.Get(2.5f);

        menuMusic.Play();
    }

    void HandleOnShowResultsUI(bool wasSuccessful, int[] coinAmounts, bool isNewTopScore) {
        StopAllCoroutines();
        StopAll();

        // In endless mode, a positive second coin amount counts as a pass even when wasSuccessful
        // is false. coinAmounts is indexed only in that mode and must have at least two entries.
        if (wasSuccessful || (ChallengeManager.Instance.CurrentChallengeType == ChallengeManager.ChallengeType.Endless && coinAmounts[1] > 0)) {
            challengePassed.Play();
        }
        else {
            challengeFailed.Play();
        }
    }

    void StopAll() {
        menuMusic.Stop();
        gameStartSpeedUp.Stop();
        gameStartLevelUp.Stop();
        gameStartBoss.Stop();
        gameFailed.Stop();
        gamePassed.Stop();
        challengeFailed.Stop();
        challengePassed.Stop();
        bossMusic.Stop();
        genericMicrogameMusic.Stop();

        // Pitch follows Time.timeScale: at 1.5, every source plays one and a half times faster and
        // higher.
        menuMusic.pitch = Time.timeScale;
        gameStartSpeedUp.pitch = Time.timeScale;
        gameStartLevelUp.pitch = Time.timeScale;
        gameStartBoss.pitch = Time.timeScale;
        gameFailed.pitch = Time.timeScale;
        gamePassed.pitch = Time.timeScale;
        challengeFailed.pitch = Time.timeScale;
        challengePassed.pitch = Time.timeScale;
        bossMusic.pitch = Time.timeScale;
        genericMicrogameMusic.pitch = Time.timeScale;
    }
}
