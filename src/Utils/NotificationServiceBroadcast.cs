using Android.App;
using Android.Content;

namespace LanteLor.Droid.Utils
{
	/// <summary>
	/// Tells open screens that the stored notifications changed (new or seen).
	/// </summary>
	public static class NotificationServiceBroadcast
	{
		public const string NotificationChangedAction = "LanteLor.Droid.NOTIFICATION_CHANGED";

		public static void NotifyNotificationChanged ()
		{
			Application.Context.SendBroadcast (new Intent (NotificationChangedAction));
		}
	}
}
