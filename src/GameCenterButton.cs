/*
 * Shows or hides its object by platform, gives its Image the platform's sprite, and makes its
 * Button open the leaderboard or achievement UI through LeaderboardManager.Instance. Start does
 * all of this wiring once; each later click goes to HandleOnClick, which reads the destination
 * field at click time.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCenterButton : MonoBehaviour {
    public Sprite androidSprite;
    public Sprite iOSSprite;

    /// <summary>
    /// None makes a click do nothing, since HandleOnClick acts only on the other two values.
    /// </summary>
    public enum LaunchDestinations
    {
        None,
        Leaderboards,
        Achievements,
    }

    public LaunchDestinations destination;
    
    // Private Member Variables
    private Button myButton;
    private Image myImage;

    public bool enableIOS = true;
    public bool enableAndroid = true;

    private void Start()
    {
        // The object's active state and sprite follow the iOS settings on iOS and the Android
        // settings elsewhere.
        bool isIOS = Application.platform == RuntimePlatform.IPhonePlayer;
        // Deactivating the object does not stop this method, so the listener and sprite are still
        // set.
        gameObject.SetActive(isIOS ? enableIOS : enableAndroid);

        // Set the button's onClick()
        myButton = GetComponent<Button>();
        if(myButton != null)
        {
            myButton.onClick.AddListener(() => { HandleOnClick(); });
        }

        // Set the image's sprite
        myImage = GetComponent<Image>();
        Sprite sprite = isIOS ? iOSSprite : androidSprite;
        // With no sprite for the current platform, the Image keeps its existing one.
        if(myImage != null && sprite != null)
        {
            myImage.sprite = sprite;
        }
    }
    
    // ----------------------------------------------------------------
    //  private members
    // ----------------------------------------------------------------
    
    private void HandleOnClick()
    {
        // With no manager instance, the click is ignored.
        if(LeaderboardManager.Instance == null)
        {
            return;
        }
        
        if(destination == LaunchDestinations.Achievements)
        {
            LeaderboardManager.Instance.ShowAchievementUI();
        }
        else if(destination == LaunchDestinations.Leaderboards)
        {
            LeaderboardManager.Instance.ShowLeaderboardUI();
        }
    }
}
