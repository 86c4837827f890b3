using UnityEngine;
using UnityEngine.UI;

public class GameCenterButton : MonoBehaviour {
    public Sprite androidSprite;
    public Sprite iOSSprite;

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
        // The object's active state follows enableAndroid alone; enableIOS is not read here, so
        // clearing enableAndroid hides the button on every platform.
        gameObject.SetActive(enableAndroid);

        // Set the button's onClick()
        myButton = GetComponent<Button>();
        if(myButton != null)
        {
            myButton.onClick.AddListener(() => { HandleOnClick(); });
        }

        // Set the image's sprite
        myImage = GetComponent<Image>();
        if(myImage != null && androidSprite != null)
        {
            myImage.sprite = androidSprite;
        }
    }
    
    // ----------------------------------------------------------------
    //  private members
    // ----------------------------------------------------------------
    
    private void HandleOnClick()
    {
        // Clicks before the manager exists do nothing.
        if(LeaderboardManager.Instance == null)
        {
            return;
        }
        
        // None, and any other value, falls through with no UI opened.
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
