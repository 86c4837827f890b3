using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Schedules reminder notifications while the app is paused and clears them on resume.
/// </summary>
public class LocalNotificationRegistration : MonoBehaviour
{
	/// use static Instance varible to make object of the class gloabally accesible 
	public static LocalNotificationRegistration Instance;

	/// Varibales to register Notification (Title and Contents)
	public string[] titles;

	public string[] contents;

	/// varibale to set notification time in second from now
	public int[] secondsUntilShowing;

	void Awake()
	{

		// Keeps only the first instance and destroys later duplicates together with their
		// GameObject.
		if (Instance == null)
		{
			Instance = this;

		}
		else if (Instance != this)
		{
			Destroy(this.gameObject);
		}
	}

	// Initialization
	private void Start()
	{
		/// call the Initialization function for UTNotifications
		UTNotifications.Manager.Instance.Initialize(false, 0, false);
		// Clears reminders left over from an earlier pause.
		CancelNotifications();
	}
	/// <summary>
	/// function to register list of notification
	/// </summary> 
	public void RegisterNotifications()
	{
        // The player's setting overrides scheduling completely.
        if (GameSave.Instance.Data.PlayerSave.NotificationOff) return;
		/// check if titles array have any data and contents also have same 
		if (titles.Length > 0 && contents.Length > 0)
		{
			/// check if both array is of same length
			if (titles.Length == contents.Length)
			{
				// secondsUntilShowing needs at least titles.Length entries, or indexing it throws.
				for (int i = 0; i < titles.Length; i++)
				{
					// The loop index is the notification ID, so re-registering replaces entries
					// with the same ID.
					UTNotifications.Manager.Instance.ScheduleNotification(System.DateTime.Now.AddSeconds(secondsUntilShowing[i]), titles[i], contents[i], i, (IDictionary<string, string>)null);
				}
			}
			else
			{
				print("Titles and Contents should have same quatitiy. Will not register notifications.");
			}
		}
		else
		{
			print("Missing a notification title or body text. Will not register notifications.");
		}

	}
	/// function to cancel all notification
	public void CancelNotifications()
	{
		UTNotifications.Manager.Instance.CancelAllNotifications();
	}

	/// function to handle app when it goes in and out of focus
	private void OnApplicationPause(bool isPaused)
	{
		if (isPaused)
		{
			RegisterNotifications();
		}
		else
		{
			// Returning to the app cancels every scheduled reminder.
			CancelNotifications();
		}
	}

}
