/*
 * Displays one face-photo slot, with a frame that marks selection and a face image that appears
 * once a photo is loaded. Fill and Init read photo bytes through SimplePhotoTaker.LoadPhoto,
 * replace the slot's texture and mark it filled. Select swaps the frame sprite, toggles the
 * camera-ready icon and raises OnSelected. ResetSelf returns the slot to the empty, unselected
 * state that Awake sets up.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacePictureUIButton : MonoBehaviour
{
    public Button myButton;
    public Image frameImage;
    public RawImage faceImage;
    public GameObject cameraReadyIcon;
    public GameObject bubbleFace;

    public Sprite selectedSprite;
    public Sprite unselectedSprite;

    public delegate void BoolDelegate(bool wasSelected);
    public event BoolDelegate OnSelected;

    private bool _isFilled;

    /// <summary>
    /// Setting this keeps the face image and bubble visibility in step with whether a photo is
    /// loaded.
    /// </summary>
    public bool IsFilled
    {
        get
        {
            return _isFilled;
        }

        private set
        {
            _isFilled = value;

            if(_isFilled)
            {
                faceImage.enabled = true;
                bubbleFace.SetActive(true);
            }
            else
            {
                faceImage.enabled = false;
                bubbleFace.SetActive(false);
            }
        }
    }

    public bool IsSelected { get; private set; }

    private void Awake()
    {
        IsFilled = false;
        Select(false);
    }

    public void Select(bool isSelected)
    {
        IsSelected = isSelected;

        // The camera-ready icon is shown on selection whether or not the slot is filled.
        if(isSelected)
        {
            frameImage.sprite = selectedSprite;

            if(IsFilled)
            {
                cameraReadyIcon.SetActive(true);
            }
            else
            {
                cameraReadyIcon.SetActive(true);
            }
        }
        else
        {
            frameImage.sprite = unselectedSprite;
            cameraReadyIcon.SetActive(false);
        }

        // Raised on every call, including deselection and the call made from Awake.
        if(OnSelected != null)
            OnSelected(isSelected);
    }

    public void Fill(string imagePath)
    {
        byte[] imageBytes = SimplePhotoTaker.LoadPhoto(imagePath);

        // A null result leaves the current texture and fill state unchanged.
        if (imageBytes != null)
        {
            if (faceImage.texture != null)
            {
                // Textures created at runtime are not freed automatically, so the old one is
                // destroyed before it is replaced.
                Destroy(faceImage.texture);
            }

            // LoadImage resizes the texture to the decoded image's dimensions, so the starting
            // size does not matter.
            Texture2D t2D = new Texture2D(2, 2);
            t2D.LoadImage(imageBytes);

            faceImage.texture = t2D;

            IsFilled = true;
        }
    }

    /// <summary>
    /// Set the face picture for this button without trying to select this face icon.
    /// </summary>
    /// <param name="imagePath">The image path.</param>
    public void Init(string imagePath)
    {
        byte[] imageBytes = SimplePhotoTaker.LoadPhoto(imagePath);

        if (imageBytes != null)
        {
            if (faceImage.texture != null)
            {
                Destroy(faceImage.texture);
            }

            Texture2D t2D = new Texture2D(2, 2);
            t2D.LoadImage(imageBytes);

            faceImage.texture = t2D;

            IsFilled = true;
        }
    }

    /// <summary>
    /// Restores the button back to it's original state.
    /// </summary>
    public void ResetSelf()
    {
        if (faceImage.texture != null)
        {
            Destroy(faceImage.texture);
        }

        IsFilled = false;
        Select(false);
    }
}
