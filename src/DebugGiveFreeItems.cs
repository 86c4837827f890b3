/*
 * Adds 1000 coins to the in-memory player save each time A is pressed, as long as the GameSave
 * singleton exists.
 */
using UnityEngine;

public class DebugGiveFreeItems : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (GameSave.Instance != null)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                GameSave.Instance.Data.PlayerSave.Coins += 1000;
            }
        }
    }
}
