using UnityEngine;
using System.Collections;

/// <summary>
/// Button handler that schedules a repeating notification.
/// </summary>
public class UTNotificationForDMC : MonoBehaviour 
{
	// Use this for initialization
	private void Start()
	{
		/// call the Initialization function for UTNotifications
		UTNotifications.Manager.Instance.Initialize(false, 0, false);
	}

	public void OnClick ()
    {
        // First shown in 5 seconds and repeated every 30 seconds, with ID 1.
        UTNotifications.Manager.Instance.ScheduleNotificationRepeating(5, 30, "test", "this is a test", 1, (System.Collections.Generic.IDictionary<string, string>)null);
    }
}
