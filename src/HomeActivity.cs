/*
 * Builds the logged-in home screen: configured colours, fonts and title, two buttons that open the
 * store locator and notifications screens, and a label with the unread notification count.
 * OnCreate finds the label, and RefreshNotificationsCount fills it from the notifications manager.
 * A nested receiver calls that refresh whenever the notification-changed broadcast arrives. The
 * receiver listens only between OnResume and OnPause, so OnResume refreshes once more to catch
 * changes made while the screen was hidden.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using LanteLor.Shared.Managers;
using LanteLor.Droid.Utils;

namespace LanteLor.Droid
{
	/// <summary>
	/// Home screen: entries to the store locator and to the notifications, with the unread count.
	/// </summary>
	[Activity(Label = "HomeActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
	public class HomeActivity : BaseActivitySliding
	{
		/// <summary>
		/// Refreshes the count when a notification arrives or is read while home is shown;
		/// OnReceive runs on the UI thread.
		/// </summary>
		private class NotificationChangedReceiver : BroadcastReceiver
		{
			/// <summary>
			/// The owning activity whose count the receiver refreshes; the receiver holds no other
			/// state.
			/// </summary>
			HomeActivity _homeActivity;

			public NotificationChangedReceiver (HomeActivity homeActivity)
			{
				this._homeActivity = homeActivity;
			}

			public override void OnReceive (Context context, Intent intent)
			{
				this._homeActivity.RefreshNotificationsCount ();
			}
		}

		INotificationsManager _notificationsManager;
		NotificationChangedReceiver _notificationChangedReceiver;
		TextView _notificationsCountLabel;

		public HomeActivity ()
		{
			this._notificationsManager = new NotificationsManager ();
			// One instance for the activity's whole life, so OnPause unregisters the same object
			// that OnResume registered.
			this._notificationChangedReceiver = new NotificationChangedReceiver (this);
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			this.SetContentView (Resource.Layout.activity_home);
			// Runs after SetContentView so the menu overlay lands on top of the home layout.
			base.OnCreateMenu ();

			var homeLayout = base.FindViewById<LinearLayout> (Resource.Id.home_layout);
			homeLayout.SetBackgroundColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardViewBackgroundColor));

			var homeTitle = base.FindViewById<TextView> (Resource.Id.home_title);
			homeTitle.Text = AppConfigurations.HomeMenuTitle;
			homeTitle.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardTitleBoxTextColor));
			homeTitle.SetTypeface (FontsConverter.StandardFont.Font, TypefaceStyle.Normal);

			var storeLocatorButton = base.FindViewById<Button> (Resource.Id.home_store_locator_button);
			storeLocatorButton.Text = AppConfigurations.StoreLocatorHomeLabel;
			storeLocatorButton.SetTypeface (FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
			storeLocatorButton.Click += (object sender, EventArgs e) => {
				this.StartActivity (new Intent (this, typeof(StoreLocatorActivity)));
			};

			var notificationsButton = base.FindViewById<Button> (Resource.Id.home_notifications_button);
			notificationsButton.Text = AppConfigurations.NotificationsHomeLabel;
			notificationsButton.SetTypeface (FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
			notificationsButton.Click += (object sender, EventArgs e) => {
				this.StartActivity (new Intent (this, typeof(NotificationsActivity)));
			};

			// Stored because the refresh runs later, both from OnResume and from the receiver.
			this._notificationsCountLabel = base.FindViewById<TextView> (Resource.Id.home_notifications_count);
			this._notificationsCountLabel.SetTypeface (FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			this.RegisterReceiver (this._notificationChangedReceiver, new IntentFilter (NotificationServiceBroadcast.NotificationChangedAction));
			this.RefreshNotificationsCount ();
		}

		protected override void OnPause ()
		{
			// Pairs with the registration in OnResume; unregistering before base.OnPause stops
			// refreshes of a screen that is no longer shown.
			this.UnregisterReceiver (this._notificationChangedReceiver);
			base.OnPause ();
		}

		private void RefreshNotificationsCount ()
		{
			// Plain digits, e.g. 3 unread shows "3" and none shows "0"; the label is never hidden.
			this._notificationsCountLabel.Text = string.Format ("{0}", this._notificationsManager.GetUnreadCount ());
		}
	}
}
