using Android.Content;
using Gcm.Client;
using LanteLor.Shared.Utilities;

namespace LanteLor.Droid.Utils
{
	/// <summary>
	/// Registers the device for push messages with the configured sender id, or drops it.
	/// </summary>
	public static class PushNotificationRegister
	{
		public static void RegisterOnGcm (Context context)
		{
			GcmClient.Register (context, Configurations.Instance.GcmSenderId);
		}

		public static void UnregisterOnGcm (Context context)
		{
			GcmClient.UnRegister (context);
		}
	}
}
