/*
 * Persists across scenes. On pause, if notifications are enabled and lives are below the maximum,
 * it schedules one local notification for when lives should be full. Startup and resuming cancel
 * all pending notifications.
 */
using UnityEngine;

public class LocalNotificationController : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        ELANManager.CancelAllNotifications();
	}

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // The notification setting defaults to on and Lives defaults to 0 when never saved.
            if (PlayerPrefs.GetInt("NotificationsOn", 1) == 1 && PlayerPrefs.GetInt("Lives", 0) < Constants.MaxLives)
            {
                int livesNeeded = Constants.MaxLives - PlayerPrefs.GetInt("Lives", 0);
                // For example, if MaxLives were 5 with 3 saved lives, the delay is 2 recharge
                // periods in seconds.
                int timeNeeded = livesNeeded * Constants.LifeRechargeInSeconds;

                ELANNotification notificationProperties = new ELANNotification();

                notificationProperties.delayTypeTime = EnumTimeType.Seconds;
                notificationProperties.delay = timeNeeded;
                notificationProperties.title = LocalizationController.Instance().LocalizedString("LOC_KEY_Noti_Action");
                notificationProperties.message = LocalizationController.Instance().LocalizedString("LOC_KEY_Noti_Desc");
                notificationProperties.useSound = false;
                notificationProperties.useVibration = false;

                notificationProperties.send();
            }
        }
        else
        {
            ELANManager.CancelAllNotifications();
        }
    }

	// Update is called once per frame
	void Update () {
	}
}
