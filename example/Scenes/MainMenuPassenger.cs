/*
 * Builds the passenger tab: a camera panel with three face buttons and a preview panel with
 * skin-tone swatches, both sliding in from below and joined under PassengerPictureAndPreviewUI,
 * along with their popups. It ends by reaching into the quick-nav bar for the gacha button, so the
 * nav must be built first.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The passenger tab: the camera view with the three face buttons, the preview with the skin-tone
	/// swatches (a shake swaps in the bonus palette), their warnings; and the first-use shake of the
	/// gacha nav button.
	/// </summary>
	public static partial class MainMenuScene
	{
		static partial void PassengerTab(Transform passengerTab)
		{
			CanvasScaler scaler = passengerTab.parent.GetComponent<CanvasScaler>();
			// Every panel made here starts off screen and enters from below.
			AnimatedRectTransform Panel(string name)
			{
				return Add<AnimatedRectTransform>(Ui(name, passengerTab), a =>
				{
					a.canvasScaler = scaler;
					a.startOffScreen = true;
					a.startOffScreenFrom = AnimatedRectTransform.AnimationDirection.Down;
				});
			}
			// The text, the close button and the back-button handler all point at the popup that
			// is returned.
			GameObject Popup(string name, string text)
			{
				GameObject popup = Ui(name, passengerTab, false);
				Text(name + "Text", popup.transform, text);
				Add<CloseButton>(Button(name + "Close", popup.transform, "Close").gameObject, c => c.toBeClosed = popup);
				Add<DisableObjectUsingAndroidBackButton>(popup, d => d.obj = popup);
				return popup;
			}

			// The camera view.
			AnimatedRectTransform pictureAnim = Panel("PassengerPictureUI");
			Transform picture = pictureAnim.transform;
			// The button's own Image serves as the frame, and sprites come by name, e.g.
			// "NeutralFace" and "NeutralFaceSelected".
			FacePictureUIButton Face(string name, string label)
			{
				Button b = Button(name, picture, label);
				return Add<FacePictureUIButton>(b.gameObject, f =>
				{
					f.myButton = b;
					f.frameImage = b.GetComponent<Image>();
					f.faceImage = Add<RawImage>(Ui(name + "Photo", b.transform));
					f.cameraReadyIcon = Ui(name + "CameraIcon", b.transform);
					f.bubbleFace = Ui(name + "Bubble", b.transform);
					f.selectedSprite = Sprite(name + "Selected");
					f.unselectedSprite = Sprite(name);
				});
			}
			// Built before the picture UI so it can be passed in, along with its own
			// AnimatedRectTransform, which sets only the scaler.
			Button preview = Button("PreviewButton", picture, "Preview");
			// Made first so the delete button can be placed inside it.
			GameObject deleteWarning = Popup("DeletePassengerWarning", "Delete your passenger?");
			PassengerPictureUI pictureUI = Add<PassengerPictureUI>(picture.gameObject, p =>
			{
				p.cameraFeed = Add<UIWebCamFeed>(Ui("CameraFeed", picture));
				p.takePictureButton = Button("TakePictureButton", picture, "Take photo");
				p.previewButton = preview;
				p.previewButtonAnim = Add<AnimatedRectTransform>(preview.gameObject, a => a.canvasScaler = scaler);
				p.neutralFaceButton = Face("NeutralFace", "Neutral");
				p.happyFaceButton = Face("HappyFace", "Happy");
				p.sadFaceButton = Face("SadFace", "Sad");
				p.anim = pictureAnim;
				// The flash gets its own Animator on a child of the camera panel.
				p.flashAnim = Add<Animator>(Ui("Flash", picture));
				p.deleteWarning = deleteWarning;
				p.deletePassengerButton = Button("DeletePassengerButton", deleteWarning.transform, "Yes, delete");
				p.noCameraWarning = Popup("NoCameraWarning", "The camera is not ready yet.");
			});

			// The preview with the skin-tone swatches: the selector copies the template once a tone.
			AnimatedRectTransform previewAnim = Panel("PassengerPreviewUI");
			PassengerPreviewUI previewUI = Add<PassengerPreviewUI>(previewAnim.gameObject, p =>
			{
				p.photoModeButton = Button("PhotoModeButton", previewAnim.transform, "Photos");
				p.anim = previewAnim;
			});
			GameObject swatches = Ui("SkinTones", previewAnim.transform);
			// The single swatch used as the copy template.
			Button swatch = Button("SkinTone", swatches.transform);
			Add<PassengerSkinToneSelector>(swatches, s =>
			{
				s.buttonTemplate = Add<PassengerSkinToneButton>(swatch.gameObject, t =>
				{
					t.myButton = swatch;
					t.myImage = swatch.GetComponent<Image>();
					t.mySkinImage = Add<Image>(Ui("Skin", swatch.transform));
					t.selected = Sprite("SkinToneSelected");
					t.unselected = Sprite("SkinTone");
				});
				s.shakeCheat = Add<DetectShake>(swatches);
			});

			// Joins the two panels and a background Animator on the tab itself.
			Add<PassengerPictureAndPreviewUI>(passengerTab.gameObject, p =>
			{
				p.pictureUI = pictureUI;
				p.previewUI = previewUI;
				p.bg = Add<Animator>(Ui("PassengerBackground", passengerTab));
			});
			Add<PassengerIncompletePopup>(passengerTab.gameObject, p => p.popup = Popup("PassengerIncompletePopup", "Your passenger needs all three photos."));

			// Looks up the nav button by the names MainMenuScene.Build gives it; Transform.Find
			// returns null if either name changes.
			GameObject gachaNav = passengerTab.parent.Find("QuickNav").Find("GachaNavButton").gameObject;
			Add<FUEButtonShake>(gachaNav, f => f.anim = Add<Animator>(gachaNav));
		}
	}
}
