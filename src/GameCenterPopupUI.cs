/*
 * Shows root when LeaderboardManager raises OnLoginSecondTime, subscribing only while enabled; if
 * no instance exists at OnEnable, nothing subscribes until the next enable.
 */
using UnityEngine;

public class GameCenterPopupUI : MonoBehaviour {
    public GameObject root;
    
    private void OnEnable() {
        if(LeaderboardManager.Instance != null) {
            LeaderboardManager.Instance.OnLoginSecondTime += HandleOnLoginSecondTime;
        }
    }
    
    private void OnDisable() {
        if(LeaderboardManager.Instance != null) {
            LeaderboardManager.Instance.OnLoginSecondTime -= HandleOnLoginSecondTime;
        }
    }
    
    private void HandleOnLoginSecondTime()
    {
        root.SetActive(true);
    }
}
