/*
 * Switches the passenger menu between its photo-taking panel and its preview panel, raising events
 * so the header and the incomplete-passenger popup can follow. The menu opens when the nav bar
 * shows the passenger menu and closes when it shows the challenge or gacha menu. The two active
 * flags record which panel is up; Hide uses them to close only that panel and then reports whether
 * the passenger is partly made.
 */
using UnityEngine;

public class PassengerPictureAndPreviewUI : MonoBehaviour
{
    public delegate void VoidDelegate();
    public delegate void BoolDelegate(bool isPassengerPartlyStarted);
    public event VoidDelegate OnShowPictureUI, OnShowPreviewUI;
    public event BoolDelegate OnHide;

    public bool isPictureUIActive { get; private set; }
    public bool isPreviewUIActive { get; private set; }
    public PassengerPictureUI pictureUI;
    public PassengerPreviewUI previewUI;
    public Animator bg;

    private QuickNavUI navUI;


    void Start()
    {
        // Each panel's button switches to the other panel through this class, which keeps the
        // active flags and the raised events in step.
        pictureUI.previewButton.onClick.AddListener(() => { PreviewMode(); });
        previewUI.photoModeButton.onClick.AddListener(() => { PictureMode(); });
    }


    void OnEnable()
    {
        if (navUI == null)
            navUI = FindObjectOfType<QuickNavUI>();
        if (navUI != null)
        {
            navUI.OnShowPassengerMenu += Show;
            navUI.OnShowChallengeMenu += Hide;
            navUI.OnShowGachaMenu += Hide;
        }
    }


    void OnDisable()
    {
        if (navUI != null)
        {
            navUI.OnShowPassengerMenu -= Show;
            navUI.OnShowChallengeMenu -= Hide;
            navUI.OnShowGachaMenu -= Hide;
        }
    }


    void PreviewMode()
    {
        pictureUI.Show(false);
        previewUI.Show(true, 0.3f);
        isPictureUIActive = false;
        isPreviewUIActive = true;

        if (OnShowPreviewUI != null)
            OnShowPreviewUI();
    }


    void PictureMode()
    {
        pictureUI.Show(true, 0.3f);
        previewUI.Show(false);
        isPictureUIActive = true;
        isPreviewUIActive = false;

        if (OnShowPictureUI != null)
            OnShowPictureUI();
    }


    /// <summary>
    /// Opens on the preview panel once all three faces are taken, otherwise on the picture panel.
    /// On the picture panel it also starts tutorial 6 if the save does not list it as performed.
    /// </summary>
    public void Show()
    {
        if (pictureUI.AreAllPicturesTaken)
        {
            previewUI.Show(true, 0.5f);
            isPictureUIActive = false;
            isPreviewUIActive = true;

            if (OnShowPreviewUI != null)
                OnShowPreviewUI();
        }
        else
        {
            pictureUI.Show(true, 0.5f);
            isPictureUIActive = true;
            isPreviewUIActive = false;

            if (GameSave.Instance != null)
            {
                if (!GameSave.Instance.Data.PlayerSave.TutorialsPerformed.Contains(6))
                    PassengerTalker.Instance.StartTutorial(6);
            }

            if (OnShowPictureUI != null)
                OnShowPictureUI();
        }

        bg.SetBool("IsOn", true);
    }


    /// <summary>
    /// Hide the menu
    /// </summary>
    public void Hide()
    {
        // Partly started means one or two of the three faces are filled; none or all three reports
        // false.
        bool isPassengerPartlyStarted = false;
        int numberOfFacesTaken = 0;
        if (pictureUI.neutralFaceButton.IsFilled) numberOfFacesTaken++;
        if (pictureUI.happyFaceButton.IsFilled) numberOfFacesTaken++;
        if (pictureUI.sadFaceButton.IsFilled) numberOfFacesTaken++;

        if (numberOfFacesTaken > 0 && numberOfFacesTaken < 3)
            isPassengerPartlyStarted = true;

        // Only the panel recorded as active is told to hide.
        if (isPictureUIActive)
        {
            pictureUI.Show(false);
        }
        else if (isPreviewUIActive)
        {
            previewUI.Show(false);
        }
        
        isPictureUIActive = false;
        isPreviewUIActive = false;
        bg.SetBool("IsOn", false);

        if (OnHide != null)
            OnHide(isPassengerPartlyStarted);
    }    
}
