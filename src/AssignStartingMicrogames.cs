/*
 * Makes sure every entry in the starting microgame and megagame lists is present in the saved
 * unlocked lists, and adds a copy of any missing one with an unlock count of one. Awake runs the
 * microgame pass and then the megagame pass. Both passes set a shared flag when they add anything,
 * and the save is written once only if that flag is set. Entries are matched by ScenePath alone,
 * so a saved entry with the same path counts as present even if its other fields differ.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssignStartingMicrogames : MonoBehaviour {
    public MicrogameDefinitionList StartingMicrogameList;
    public MicrogameDefinitionList StartingMegagameList;
    public MicrogameDefinitionList DebugStartingMegagameList;
    public bool DebugAutoLevelUp;

    /// <summary>
    /// Set by either unlock pass when an entry is added and never cleared, so Awake writes the save
    /// at most once.
    /// </summary>
    private bool needsSave;

    private void Awake() {
        // With no save instance, both passes and the save are skipped.
        if (GameSave.Instance == null) { return;}

        UnlockMicrogames();
        UnlockMegagames();

        if (needsSave) {
            GameSave.Instance.Save();
        }
    }

    private void UnlockMicrogames() {
        List<Microgame> savedUnlockedMicrogames = GameSave.Instance.Data.MicrogameSave.UnlockedMicrogames;
        bool hasMicrogame = false;

        // Linear search by ScenePath for each starting entry, so the cost is the starting count
        // times the saved count.
        for (int i = 0, c = StartingMicrogameList.Count; i < c; i++) {
            // The saved count is read each time the inner loop starts, so it includes entries
            // added earlier in this pass; a repeated path later in the starting list is found and
            // not added twice.
            for (int j = 0, d = savedUnlockedMicrogames.Count; j < d; j++) {
                if (StartingMicrogameList.Microgames[i].ScenePath.Equals(savedUnlockedMicrogames[j].ScenePath)) {
                    hasMicrogame = true;
                    break;
                }
            }

            if (!hasMicrogame) {
                // The saved entry is a new Microgame built from the definition and marked as
                // unlocked once.
                Microgame newMg = new Microgame(StartingMicrogameList.Microgames[i]);
                newMg.NumberOfTimesUnlocked = 1;
                savedUnlockedMicrogames.Add(newMg);
                needsSave = true;
            }

            // Reset before the next starting entry, because the flag is declared outside the outer
            // loop.
            hasMicrogame = false;
        }
    }

    private void UnlockMegagames() {
        // Same matching and adding as UnlockMicrogames, applied to the megagame lists.
        List<Microgame> savedUnlockedMegagames = GameSave.Instance.Data.MicrogameSave.UnlockedMegaGames;
        bool hasMegagame = false;

        for (int i = 0, c = StartingMegagameList.Count; i < c; i++) {
            for (int j = 0, d = savedUnlockedMegagames.Count; j < d; j++) {
                if (StartingMegagameList.Microgames[i].ScenePath.Equals(savedUnlockedMegagames[j].ScenePath)) {
                    hasMegagame = true;
                    break;
                }
            }

            if (!hasMegagame) {
                Microgame newMg = new Microgame(StartingMegagameList.Microgames[i]);
                newMg.NumberOfTimesUnlocked = 1;
                savedUnlockedMegagames.Add(newMg);
                needsSave = true;
            }

            hasMegagame = false;
        }
    }
}
