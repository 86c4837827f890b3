/*
 * Shows a popup when the passenger screen is hidden while the picture view was open and the
 * passenger has only some of its face photos. It tracks the picture view through OnShowPictureUI
 * and reacts on OnHide. OnHide's flag is true only when one or two of the three faces are filled.
 */
using UnityEngine;

public class PassengerIncompletePopup : MonoBehaviour
{    
    public GameObject popup;

    private PassengerPictureAndPreviewUI passengerUI;
    private bool isPictureUIActive;


    void OnEnable()
    {
        if (passengerUI == null)
            passengerUI = FindObjectOfType<PassengerPictureAndPreviewUI>();
        if (passengerUI != null)
        {
            passengerUI.OnHide += HandleOnPassengerUIHide;
            passengerUI.OnShowPictureUI += HandleOnShowPictureUI;
        }
    }


    void OnDisable()
    {
        if (passengerUI != null)
        {
            passengerUI.OnHide -= HandleOnPassengerUIHide;
            passengerUI.OnShowPictureUI -= HandleOnShowPictureUI;
        }    
    }


    private void HandleOnShowPictureUI()
    {
        isPictureUIActive = true;
    }

    
    private void HandleOnPassengerUIHide(bool isPassengerInProgress)
    {
        if (isPassengerInProgress && isPictureUIActive)
        {
            popup.SetActive(true);
        }
        // The flag is cleared on every hide, so the popup shows once per visit to the camera view.
        isPictureUIActive = false;
    }
}
