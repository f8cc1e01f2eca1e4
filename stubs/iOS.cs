// Stand-in for the engine's iOS notification types; src/PushNotificatorIOS.cs only names them (under UNITY_IPHONE).
namespace UnityEngine.iOS
{
	public class LocalNotification { }
	public static class NotificationServices { }
	public enum NotificationType { }
}
