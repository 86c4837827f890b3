/*
 * Fills the options panel built by MainMenuScene.Build with service buttons and adds two popups to
 * the canvas. It finds the panel by name, so it must run after that panel exists.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The services in the options panel: leaderboard and achievement buttons with the sign-in popup,
	/// the rate-the-app popup, a save button, the studio link and a test notification.
	/// </summary>
	public static partial class MainMenuScene
	{
		static partial void ServicePopups(Transform canvas)
		{
			// Transform.Find returns null for a missing name, so a renamed header or panel fails
			// on the next Find.
			Transform options = canvas.Find("Header").Find("OptionsHeader").Find("OptionsPanel");
			Add<GameCenterButton>(Button("LeaderboardsButton", options, "Leaderboards").gameObject, g => g.destination = GameCenterButton.LaunchDestinations.Leaderboards);
			Add<GameCenterButton>(Button("AchievementsButton", options, "Achievements").gameObject, g => g.destination = GameCenterButton.LaunchDestinations.Achievements);
			Add<SaveDataOnButtonClick>(Button("SaveButton", options, "Save").gameObject);
			Add<ApplicationOpenURL>(Button("WebsiteButton", options, "Website").gameObject);
			UTNotificationForDMC notify = Add<UTNotificationForDMC>(Button("NotificationButton", options, "Test Notification").gameObject);
			// The notification button's click is wired to the component's OnClick here.
			notify.GetComponent<Button>().onClick.AddListener(notify.OnClick);

			GameObject signIn = Ui("GameCenterPopup", canvas, false);
			Text("Message", signIn.transform, "Sign in to Game Center in the Settings app");
			Add<CloseButton>(Button("SignInOkButton", signIn.transform, "OK").gameObject, c => c.toBeClosed = signIn);
			// The popup's controller lives on its own object and is given the popup as its root.
			Add<GameCenterPopupUI>(Ui("GameCenterPopupUI", canvas), p => p.root = signIn);

			GameObject rate = Ui("RateTheAppPopup", canvas, false);
			Text("Question", rate.transform, "Enjoying the game? Rate it!");
			// Every answer button also closes the rate popup.
			Button Answer(string label) { return Add<CloseButton>(Button(label + "Button", rate.transform, label).gameObject, c => c.toBeClosed = rate).GetComponent<Button>(); }
			Add<RateTheAppMenuUI>(rate, r => { r.yesButton = Answer("Yes"); r.noButton = Answer("No"); r.laterButton = Answer("Later"); });
			// The Rate button in the options panel toggles the popup.
			Add<ToggleOnOrOffObjectWhenOnButtonClick>(Button("RateButton", options, "Rate").gameObject, t => t.toggleObjects = new[] { rate });
		}
	}
}
