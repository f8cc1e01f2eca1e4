using UnityEngine;

#if UNITY_IPHONE

using NotificationServices = UnityEngine.iOS.NotificationServices;
using NotificationType = UnityEngine.iOS.NotificationType;
using LocalNotification = UnityEngine.iOS.LocalNotification;

public class PushNotificatorIOS : MonoBehaviour
{
}

#endif
