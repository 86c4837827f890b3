/*
 * Runs the photo screen where the player takes neutral, happy and sad face pictures from a web cam
 * feed. Taking a picture saves the camera image to the selected face's file under the persistent
 * data path, fills that button and reloads the passenger's face texture. After each change,
 * CheckIfAllFilled shows or hides the preview button and moves the selection to the first face
 * still missing. Photos are therefore normally taken in neutral, happy, sad order. Deleting the
 * passenger, started from the header's delete button and confirmed in a warning dialog, removes
 * all three files and resets the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassengerPictureUI : MonoBehaviour
{
    // Some shared variables
    public UIWebCamFeed cameraFeed;

    // Photo taker
    public Button takePictureButton;
    public Button previewButton;
    public AnimatedRectTransform previewButtonAnim;

    // A group of photo choosing buttons
    public FacePictureUIButton neutralFaceButton;
    public FacePictureUIButton happyFaceButton;
    public FacePictureUIButton sadFaceButton;

    // Animates when appearing when disappearing
    public AnimatedRectTransform anim;

    public Animator flashAnim;

    public GameObject deleteWarning;
    public Button deletePassengerButton;

    public GameObject noCameraWarning;

    private Passenger myPassenger;

    private string neutralFacePath;
    private string happyFacePath;
    private string sadFacePath;

    // A bit hackish but was unable to find an alternative
    private MainMenuHeaderUI headerUI;

    /// <summary>
    /// Set only by CheckIfAllFilled; PassengerPictureAndPreviewUI reads it to decide which panel to
    /// open.
    /// </summary>
    public bool AreAllPicturesTaken { get; private set; }

    private enum PictureType
    {
        Neutral, Happy, Sad
    }


    /// <summary>
    /// Finds the header once and listens for its passenger delete click, so the warning dialog can
    /// be opened from the header.
    /// </summary>
    void OnEnable()
    {
        if (headerUI == null)
            headerUI = FindObjectOfType<MainMenuHeaderUI>();
        if (headerUI != null)
            headerUI.OnPassengerDeleteButtonClicked += ShowDeleteWarning;
    }


    void OnDisable()
    {
        if (headerUI != null)
            headerUI.OnPassengerDeleteButtonClicked -= ShowDeleteWarning;
    }


    void Start()
    {
        takePictureButton.onClick.AddListener(() => { HandleOnTakePictureClicked(); });
        neutralFaceButton.myButton.onClick.AddListener(() => { HandleOnNeutralFaceClicked(); });
        happyFaceButton.myButton.onClick.AddListener(() => { HandleOnHappyFaceClicked(); });
        sadFaceButton.myButton.onClick.AddListener(() => { HandleOnSadFaceClicked(); });
        deletePassengerButton.onClick.AddListener(() => { HandleOnDeletePassengerClicked(); });

        // May be null; every use below is guarded.
        myPassenger = FindObjectOfType<Passenger>();

        // Init all the paths to save the pictures.
        neutralFacePath = Application.persistentDataPath + "/neutral.jpg";
        happyFacePath = Application.persistentDataPath + "/happy.jpg";
        sadFacePath = Application.persistentDataPath + "/sad.jpg";

        // Each face button receives the same file path that SimplePhotoTaker later writes to and
        // deletes.
        neutralFaceButton.Init(neutralFacePath);
        happyFaceButton.Init(happyFacePath);
        sadFaceButton.Init(sadFacePath);

        // Neutral is selected first; CheckIfAllFilled then moves the selection to the first face
        // without a picture.
        HandleOnNeutralFaceClicked();

        CheckIfAllFilled();
    }


    /// <summary>
    /// Take the picture!
    /// </summary>
    void HandleOnTakePictureClicked()
    {
        // Stopping running coroutines cancels a photo still in progress, so a quick second tap
        // replaces it instead of running two captures.
        StopAllCoroutines();
        flashAnim.SetTrigger("DoFlash"); 
        // If no face button is selected, only the flash plays.
        if (neutralFaceButton.IsSelected)
        {
            StartCoroutine(DoTakePhoto(PictureType.Neutral));
        }
        else if (happyFaceButton.IsSelected)
        {
            StartCoroutine(DoTakePhoto(PictureType.Happy));
        }
        else if (sadFaceButton.IsSelected)
        {
            StartCoroutine(DoTakePhoto(PictureType.Sad));
        }
    }


    /// <summary>
    /// Handle the web cam to take a snapshot
    /// </summary>
    /// <param name="type">The type of picture to take</param>
    private System.Collections.IEnumerator DoTakePhoto(PictureType type)
    {
        // Without a ready feed the warning is shown and no file is written, but CheckIfAllFilled
        // still runs.
        if (cameraFeed.isCameraFeedReady)
        {
            // We should wait till actually we are at the end of frame,
            // coz after taking a record we need to get it on screen / texture.
            yield return new WaitForEndOfFrame();

            if (type == PictureType.Neutral)
            {
                SimplePhotoTaker.TakePhoto(cameraFeed.webCamTexture, neutralFacePath);
                yield return Yielders.Get(0.3f);
                neutralFaceButton.Fill(neutralFacePath);

                if (myPassenger != null)
                    myPassenger.LoadFaceTexture(Passenger.PassengerFaces.Neutral);
            }
            else if (type == PictureType.Happy)
            {
                SimplePhotoTaker.TakePhoto(cameraFeed.webCamTexture, happyFacePath);
                yield return Yielders.Get(0.3f);
                happyFaceButton.Fill(happyFacePath);

                if (myPassenger != null)
                    myPassenger.LoadFaceTexture(Passenger.PassengerFaces.Happy);
            }
            else if (type == PictureType.Sad)
            {
                SimplePhotoTaker.TakePhoto(cameraFeed.webCamTexture, sadFacePath);
                yield return Yielders.Get(0.3f);
                sadFaceButton.Fill(sadFacePath);

                if (myPassenger != null)
                    myPassenger.LoadFaceTexture(Passenger.PassengerFaces.Sad);
            }
        }
        else
        {
            noCameraWarning.SetActive(true);
            Debug.Log("Camera feed is not ready. Will not take picture");
            yield return null;
        }

        CheckIfAllFilled();
    }


    /// <summary>
    /// Each of the three select handlers marks one face button selected and the other two
    /// unselected.
    /// </summary>
    void HandleOnNeutralFaceClicked()
    {
        neutralFaceButton.Select(true);
        happyFaceButton.Select(false);
        sadFaceButton.Select(false);
    }


    void HandleOnHappyFaceClicked()
    {
        neutralFaceButton.Select(false);
        happyFaceButton.Select(true);
        sadFaceButton.Select(false);
    }


    void HandleOnSadFaceClicked()
    {
        neutralFaceButton.Select(false);
        happyFaceButton.Select(false);
        sadFaceButton.Select(true);
    }


    /// <summary>
    /// Check if all face pictures are filled in.
    /// If so, enable the preview button. if not, disablee the preview button
    /// </summary>
    void CheckIfAllFilled()
    {        
        // All three faces must be filled; the preview button scales back up when they are and
        // shrinks to zero otherwise.
        if (neutralFaceButton.IsFilled && happyFaceButton.IsFilled && sadFaceButton.IsFilled)
        {
            AreAllPicturesTaken = true;
            previewButtonAnim.ScaleRestore(0.3f, 0f, LeanTweenType.easeOutBack);
        }
        else
        {
            AreAllPicturesTaken = false;
            previewButtonAnim.Scale(Vector3.zero, 0.3f, 0f, LeanTweenType.easeInBack);
        }

        // Selection moves to the first unfilled face in neutral, happy, sad order; after the
        // neutral photo is filled, for example, the happy button becomes selected. When all are
        // filled, the current selection is kept.
        if (!neutralFaceButton.IsFilled)
        {
            HandleOnNeutralFaceClicked();
        }
        else if (!happyFaceButton.IsFilled)
        {
            HandleOnHappyFaceClicked();
        }
        else if (!sadFaceButton.IsFilled)
        {
            HandleOnSadFaceClicked();
        }
    }


    /// <summary>
    /// Animate when showing and hiding this setup
    /// </summary>
    /// <param name="doShow">Show or hide</param>
    /// <param name="delay">Delay before the animation starts</param>
    public void Show(bool doShow, float delay = 0f)
    {
        // The camera runs only while this panel is shown; showing also re-checks fills so the
        // preview button and selection are current.
        if (doShow)
        {
            cameraFeed.TurnOn();
            anim.Restore(AnimatedRectTransform.AnimationDirection.Down, 0.3f, delay, LeanTweenType.easeOutBack);
            CheckIfAllFilled();
        }
        else
        {
            cameraFeed.TurnOff();
            anim.Move(AnimatedRectTransform.AnimationDirection.Down, 0.3f, delay, LeanTweenType.easeInBack);
        }
    }


    private void ShowDeleteWarning()
    {
        deleteWarning.SetActive(true);
    }


    /// <summary>
    /// Removes all three saved pictures and resets the buttons, selects the neutral face and
    /// re-checks fills. The passenger then reloads its face textures and the warning closes.
    /// </summary>
    private void HandleOnDeletePassengerClicked()
    {
        SimplePhotoTaker.Delete(neutralFacePath);
        SimplePhotoTaker.Delete(happyFacePath);
        SimplePhotoTaker.Delete(sadFacePath);
        neutralFaceButton.ResetSelf();
        happyFaceButton.ResetSelf();
        sadFaceButton.ResetSelf();

        neutralFaceButton.Select(true);
        CheckIfAllFilled();

        if (myPassenger != null)
            myPassenger.LoadFaceTextures();

        deleteWarning.SetActive(false);
    }
}
