/*
 * On wake, stamps the save with the running application version and, if the stored version
 * differs, resets the per-version counters.
 */
using UnityEngine;

public class SaveDataVersionManager : MonoBehaviour {
    private void Awake() {
        if (GameSave.Instance == null) { return; }

        // An empty stamp is filled in first, so a save without one is treated as current and
        // nothing is reset.
        if (string.IsNullOrEmpty(GameSave.Instance.Data.Version)) {
            GameSave.Instance.Data.Version = Application.version;
        }

        if (!GameSave.Instance.Data.Version.Equals(Application.version)) {
            // Old version number overwrite
            GameSave.Instance.Data.Version = Application.version;

            // Reset the megagame level specific meagagameset tracking
            var mgs = GameSave.Instance.Data.MicrogameSave.UnlockedMegaGames;
            // Nothing is written to disk here; the reset counts are stored by the next Save.
            for (int i = 0, c = mgs.Count; i < c; i++) {
                mgs[i].NumberOfTimesIncludedInSet = 0;
            }

            // Reset rate tracking
            GameSave.Instance.Data.PlayerSave.NumOfRatingPromptsThisVersion = 0;
            GameSave.Instance.Data.PlayerSave.HasPlayerSelectedYesToRateThisVersion = false;
        }
    }
}
