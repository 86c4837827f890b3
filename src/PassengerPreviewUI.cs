/*
 * Shows and hides the passenger preview panel, moving the passenger to its preview position on
 * show and off screen on hide when a PassengerMover instance exists. Hiding also saves the game
 * when a GameSave instance exists.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PassengerPreviewUI : MonoBehaviour
{
    public Button photoModeButton;

    public AnimatedRectTransform anim;

    public void Show(bool doShow, float delay = 0f)
    {
        if (doShow)
        {
            anim.Restore(AnimatedRectTransform.AnimationDirection.Down, 0.3f, delay, LeanTweenType.easeOutBack);
            if (PassengerMover.Instance != null)
                PassengerMover.Instance.PassengerPreviewPosition(0.3f);
        }
        else
        {
            anim.Move(AnimatedRectTransform.AnimationDirection.Down, 0.3f, delay, LeanTweenType.easeInBack);
            if (PassengerMover.Instance)
                PassengerMover.Instance.OffScreenMenuPosition(0.3f);

            if (GameSave.Instance != null)
                GameSave.Instance.Save();
        }
    }
}
