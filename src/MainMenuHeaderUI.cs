/*
 * Drives the main-menu header bar. It listens to the nav bar, the challenge menu, the gacha screen
 * and the passenger photo screen, and maps each of their events to a HeaderState. The State setter
 * then animates the coin, options, challenge-details and passenger-photo headers for that change.
 * Which animation runs depends on both the previous and the new state, so every change must go
 * through State. Clicks on the challenge-detail back button and the passenger delete button are
 * raised again as this class's own events. Subscriptions to other components are made in OnEnable
 * and removed in OnDisable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuHeaderUI : MonoBehaviour
{
    public delegate void VoidDelegate();
    /// <summary>
    /// Raised from HandleOnBackButtonClicked when challengeDetailBackButton is clicked.
    /// </summary>
    public event VoidDelegate OnChallengeDetailsButtonClicked;
    /// <summary>
    /// Raised when passengerDeleteButton is clicked; PassengerPictureUI subscribes to it to open
    /// its delete warning.
    /// </summary>
    public event VoidDelegate OnPassengerDeleteButtonClicked;

    // Menu transform objects start above the visible screen. Individual menus animate down into view 
    // when active. We should never need to animate Up but we may need to animate into
    // place, or to a position down the screen when moving between menus
    public AnimatedRectTransform coinHeader;
    public AnimatedRectTransform optionsHeader;
    public AnimatedRectTransform challengeDetailsHeader;
    public Button challengeDetailBackButton;
    public AnimatedRectTransform passengerPhotoHeader;
    public Button passengerDeleteButton;


    /// <summary>
    /// One value per header layout; Disabled is both the starting value and the state set while a
    /// gacha item is being revealed.
    /// </summary>
    private enum HeaderState
    {
        ChallengeMenu,
        ChallengeDetails,
        Gacha,
        PassengerPhoto,
        PassengerEdit,
        Disabled
    }

    private QuickNavUI navUI;
    private ChallengeMenuUI challengeMenuUI;
    private GachaUI gachaUI;
    private PassengerPictureAndPreviewUI passengerUI;


    // This must be set using the property for animations to work properly
    private HeaderState state = HeaderState.Disabled;
    /// <summary>
    /// The setter records the previous state, then picks animations from the (previous, new) pair:
    /// headers belonging to the new screen get Restore, and those that don't get Move. Pairs not
    /// listed leave the headers untouched. For example, Gacha to ChallengeMenu matches no inner
    /// branch, and assigning Gacha while already in Gacha does nothing, but assigning Disabled
    /// again repeats its Move calls.
    /// </summary>
    private HeaderState State
    {
        get => state;
        set
        {

            // Must be captured before state is overwritten, since every branch below tests
            // lastState.
            lastState = state;
            state = value;
            if (state == HeaderState.ChallengeMenu)
            {
                if (lastState == HeaderState.ChallengeDetails)
                {
                    // Leaving the details view brings the options header back; leaving either
                    // passenger view also brings back the coin header, which those views moved
                    // away.
                    challengeDetailsHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                    optionsHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                }
                else if (lastState == HeaderState.PassengerPhoto)
                {
                    passengerPhotoHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                    optionsHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                    coinHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                }
                else if (lastState == HeaderState.PassengerEdit)
                {
                    optionsHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                    coinHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                }
            }
            else if (state == HeaderState.ChallengeDetails)
            {
                if (lastState == HeaderState.ChallengeMenu)
                {
                    optionsHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                    challengeDetailsHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                }
                else
                    challengeDetailsHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
            }
            else if (state == HeaderState.Gacha)
            {
                if (lastState == HeaderState.ChallengeDetails)
                {
                    challengeDetailsHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                    optionsHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                }
                else if (lastState == HeaderState.Disabled || lastState == HeaderState.PassengerEdit)
                {
                    // Returning from a gacha reveal (Disabled) or from the passenger edit view,
                    // the coin and options headers were both moved away earlier and are restored
                    // together.
                    coinHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                    optionsHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                }
                else if (lastState == HeaderState.PassengerPhoto)
                {
                    passengerPhotoHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                    optionsHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                    coinHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                }
            }
            else if (state == HeaderState.PassengerPhoto)
            {
                // From Disabled, which is also the initial state, entering the photo view animates
                // nothing.
                if (lastState == HeaderState.PassengerEdit)
                {
                    passengerPhotoHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                }
                else if (lastState != HeaderState.Disabled)
                {
                    // From the challenge or gacha screens, all three other headers are moved
                    // before the photo header is restored.
                    challengeDetailsHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                    optionsHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                    coinHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                    passengerPhotoHeader.Restore(AnimatedRectTransform.AnimationDirection.Up, 0.6f);
                }
            }
            else if (state == HeaderState.PassengerEdit)
            {
                // The edit view has no header of its own, so entering it only moves headers away:
                // the photo header when coming from the photo view, or the coin and options
                // headers when coming from the challenge or gacha screens.
                if (lastState == HeaderState.PassengerPhoto)
                {
                    passengerPhotoHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                }
                else if (lastState == HeaderState.ChallengeMenu || lastState == HeaderState.Gacha)
                {
                    coinHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                    optionsHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                }
            }
            else if (state == HeaderState.Disabled)
            {
                // Disabled moves every header, whatever the previous state was.
                coinHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                optionsHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                challengeDetailsHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
                passengerPhotoHeader.Move(AnimatedRectTransform.AnimationDirection.Up, 1.5f);
            }
        }
    }
    /// <summary>
    /// Written only by the State setter; holds the state that was current just before the latest
    /// assignment.
    /// </summary>
    private HeaderState lastState = HeaderState.Disabled;


    /// <summary>
    /// Button listeners are added once here rather than in OnEnable, so re-enabling the header does
    /// not register them twice.
    /// </summary>
    void Start()
    {
        challengeDetailBackButton.onClick.AddListener(() => { HandleOnBackButtonClicked(); });
        passengerDeleteButton.onClick.AddListener(() => { HandleOnPassengerDeleteClicked(); });
    }


    /// <summary>
    /// Each source is found once with FindObjectOfType and cached. If one is not found, its events
    /// are simply not handled, and the lookup is tried again on the next enable.
    /// </summary>
    void OnEnable()
    {
        if (navUI == null)
            navUI = FindObjectOfType<QuickNavUI>();
        if (navUI != null)
            navUI.OnStateChanged += HandleOnNavUIStateChanged;

        if (challengeMenuUI == null)
            challengeMenuUI = FindObjectOfType<ChallengeMenuUI>();
        if (challengeMenuUI != null)
            challengeMenuUI.OnInfoViewStateChanged += HandleOnChallengeInfoMenuStateChanged;

        if (gachaUI == null)
            gachaUI = FindObjectOfType<GachaUI>();
        if (gachaUI != null)
        {
            gachaUI.OnItemReveal += HandleOnGachaItemReveal;
            gachaUI.OnReturnFromReveal += HandleOnReturnFromGachaReveal;
        }

        if (passengerUI == null)
            passengerUI = FindObjectOfType<PassengerPictureAndPreviewUI>();
        if (passengerUI != null)
        {
            passengerUI.OnShowPictureUI += HandleOnShowPassengerPictureUI;
            passengerUI.OnShowPreviewUI += HandleOnShowPassengerPreviewUI;
        }
    }


    /// <summary>
    /// Removes exactly the handlers OnEnable added, so a later re-enable does not leave duplicate
    /// handlers.
    /// </summary>
    void OnDisable()
    {
        if (navUI != null)
            navUI.OnStateChanged -= HandleOnNavUIStateChanged;

        if (challengeMenuUI != null)
            challengeMenuUI.OnInfoViewStateChanged -= HandleOnChallengeInfoMenuStateChanged;

        if (gachaUI != null)
        {
            gachaUI.OnItemReveal -= HandleOnGachaItemReveal;
            gachaUI.OnReturnFromReveal -= HandleOnReturnFromGachaReveal;
        }

        if (passengerUI != null)
        {
            passengerUI.OnShowPictureUI -= HandleOnShowPassengerPictureUI;
            passengerUI.OnShowPreviewUI -= HandleOnShowPassengerPreviewUI;
        }
    }


    /// <summary>
    /// Nav bar states other than these three leave the header state unchanged.
    /// </summary>
    private void HandleOnNavUIStateChanged(QuickNavUI.NavBarState navState)
    {
        if (navState == QuickNavUI.NavBarState.ChallengeMenuOn)
        {
            State = HeaderState.ChallengeMenu;
        }
        else if (navState == QuickNavUI.NavBarState.GachaMenuOn)
        {
            State = HeaderState.Gacha;
        }
        else if (navState == QuickNavUI.NavBarState.PassengerMenuOn)
        {
            State = HeaderState.PassengerPhoto;
        }
    }


    /// <summary>
    /// The event is null when nobody has subscribed, hence the check before raising it.
    /// </summary>
    void HandleOnBackButtonClicked()
    {
        if (OnChallengeDetailsButtonClicked != null)
            OnChallengeDetailsButtonClicked();
    }


    /// <summary>
    /// Only isShowing is used. Opening the info view selects ChallengeDetails, and closing it
    /// returns to ChallengeMenu, which restores the options header.
    /// </summary>
    private void HandleOnChallengeInfoMenuStateChanged(bool isShowing, ChallengeManager.ChallengeType challengeType)
    {
        if (isShowing)
        {
            State = HeaderState.ChallengeDetails;
        }
        else
        {
            State = HeaderState.ChallengeMenu;
        }
    }


    /// <summary>
    /// A gacha reveal moves every header away by switching to Disabled.
    /// </summary>
    private void HandleOnGachaItemReveal()
    {
        State = HeaderState.Disabled;
    }


    /// <summary>
    /// Returning from the reveal goes from Disabled to Gacha, so the coin and options headers are
    /// restored.
    /// </summary>
    private void HandleOnReturnFromGachaReveal()
    {
        State = HeaderState.Gacha;
    }


    private void HandleOnPassengerDeleteClicked()
    {
        if (OnPassengerDeleteButtonClicked != null)
            OnPassengerDeleteButtonClicked();
    }


    private void HandleOnShowPassengerPictureUI()
    {
        State = HeaderState.PassengerPhoto;
    }


    /// <summary>
    /// The preview view maps to PassengerEdit; coming from PassengerPhoto, that moves the photo
    /// header away.
    /// </summary>
    private void HandleOnShowPassengerPreviewUI()
    {
        State = HeaderState.PassengerEdit;
    }
}
