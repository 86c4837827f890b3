/*
 * Tracks play sessions. At Start and on each resume it records baseline counters from GameSave and
 * increments the session counters. On a pause that is not caused by an ad, it saves the pause time
 * and logs a "Session End" event with the session length and the gachas, rewarded ads and
 * power-ups since the baseline.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecordAppPauseTime : MonoBehaviour {

  private float sessionStartTime;
  private float sessionLength;
  private int sessionStartGachasPerformed;
  private int sessionGachasPerformed;
  private int sessionStartIncentivizedAdsViewed;
  private int sessionIncentivizedAdsViewed;
  private int sessionStartPowerupsUsed;
  private int sessionPowerupsUsed;
  /// <summary>
  /// Stops a resume from starting a second session when a baseline is already recorded; a logged
  /// pause clears it.
  /// </summary>
  private bool sessionStartRecorded;

  private void Start() {
    if (!sessionStartRecorded) {
      CaptureInitialStats();
    }
  }

  void OnApplicationPause(bool pauseState) {
    if (GameSave.Instance != null && HeyzapController.Instance != null) {
      // Pauses while IsAdShowing is true are ignored, so showing an ad does not end the session.
      if (pauseState && !HeyzapController.Instance.IsAdShowing) {
        if (GameSave.Instance != null) {
          GameSave.Instance.Data.PlayerSave.LastSessionPauseTime =
            UnbiasedTime.Instance.Now();
          GameSave.Instance.Save();
        }

        //Setting up data for Amplitude session end event
        {
          sessionLength = Time.realtimeSinceStartup - sessionStartTime;
          // Converts seconds to minutes; for example, 90 s is logged as 1.5.
          sessionLength /= 60f;
          sessionGachasPerformed = GameSave.Instance.Data.PlayerSave.NumOfTrunksOpened - sessionStartGachasPerformed;
          sessionIncentivizedAdsViewed = GameSave.Instance.Data.PlayerSave.RewardedAdsViewed - sessionStartIncentivizedAdsViewed;
          sessionPowerupsUsed = GameSave.Instance.Data.PlayerSave.TotalPowerupsUsed - sessionStartPowerupsUsed;
          // Cleared so that the next resume captures a new baseline and counts a new session.
          sessionStartRecorded = false;

          if (AmplitudeWrapper.Instance != null) {
            var sessionEndDict = new Dictionary<string, object>();
            sessionEndDict.Add("Session Length (minutes)", sessionLength);
            sessionEndDict.Add("Incentivized Ads Viewed", sessionIncentivizedAdsViewed);
            sessionEndDict.Add("Gacha Performed", sessionGachasPerformed);
            sessionEndDict.Add("Powerups Activated", sessionPowerupsUsed);
            AmplitudeWrapper.Instance.LogEvent("Session End", sessionEndDict);
          }
        }
      } else {
        if (!sessionStartRecorded) {
          CaptureInitialStats();
        }
      }
    }
  }

  void CaptureInitialStats() {
    if (GameSave.Instance != null) {
      // Incremented in memory only; the value is written when GameSave.Save is next called, for
      // example on the next logged pause.
      GameSave.Instance.Data.PlayerSave.SessionsPlayed++;
      sessionStartTime = Time.realtimeSinceStartup;
      sessionStartGachasPerformed = GameSave.Instance.Data.PlayerSave.NumOfTrunksOpened;
      sessionStartIncentivizedAdsViewed = GameSave.Instance.Data.PlayerSave.RewardedAdsViewed;
      sessionStartPowerupsUsed = GameSave.Instance.Data.PlayerSave.TotalPowerupsUsed;
      sessionStartRecorded = true;
      GameSave.Instance.Data.PlayerSave.NumOfSessionSinceLastRate++;
      // The first-session event is sent only while SessionsPlayed is exactly 1.
      if(GameSave.Instance.Data.PlayerSave.SessionsPlayed == 1 && AmplitudeWrapper.Instance != null) {
        AmplitudeWrapper.Instance.LogEvent("First Session Start");
      }
    }
  }
}
