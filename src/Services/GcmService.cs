/*
 * Handles push messages through the Gcm.Client base service, which is registered with the
 * configured sender id. When push notifications are enabled in settings, each message's extras
 * become an unread Notification saved through the notifications manager. The id returned by the
 * save tags the status-bar notification, and a broadcast then lets listeners such as the home
 * screen refresh. The registration and error callbacks only write to the log.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Gcm.Client;
using LanteLor.Shared.Managers;
using LanteLor.Shared.Utilities;
using LanteLor.Droid.Factories;
using LanteLor.Droid.Utils;

namespace LanteLor.Droid.Services
{
	/// <summary>
	/// Receives push messages: stores each as a Notification and posts it in the status bar.
	/// </summary>
	[Service]
	public class GcmService : GcmServiceBase
	{
		const string Tag = "GcmService";

		public GcmService () : base (Configurations.Instance.GcmSenderId)
		{
		}

		/// <summary>
		/// Messages are dropped when push notifications are off in Settings.
		/// </summary>
		protected override void OnMessage (Context context, Intent intent)
		{
			ISettingsManager settingsManager = new SettingsManager ();
			// Settings are read for every message, so a change in Settings applies from the next
			// one.
			if (!settingsManager.GetCurrentSettings ().PushNotificationEnabled)
			{
				return;
			}

			string title = intent.GetStringExtra ("title");
			string message = intent.GetStringExtra ("message");

			var notification = new Shared.Entities.Notification
			{
				Date = DateTime.Now,
				Title = title,
				ShortDescription = message,
				Content = intent.GetStringExtra ("content"),
				Barcode = intent.GetStringExtra ("barcode"),
				Seen = false
			};

			INotificationsManager notificationsManager = new NotificationsManager ();
			// The saved notification's id links the status-bar entry to the stored record.
			int notificationId = notificationsManager.Save (notification);

			NotificationFactory.CreateNotification (this, NotificationService, title, message, notificationId);
			NotificationServiceBroadcast.NotifyNotificationChanged ();
		}

		protected override void OnRegistered (Context context, string registrationId)
		{
			Log.Debug (Tag, string.Format ("Registrato: {0}", registrationId));
		}

		protected override void OnUnRegistered (Context context, string registrationId)
		{
			Log.Debug (Tag, string.Format ("Registrazione rimossa: {0}", registrationId));
		}

		protected override void OnError (Context context, string errorId)
		{
			Log.Debug (Tag, string.Format ("Errore: {0}", errorId));
		}
	}
}
