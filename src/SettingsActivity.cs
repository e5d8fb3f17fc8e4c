/*
 * Settings screen with two checkbox rows, one for location notifications and one for push
 * notifications. The rows come from two inflated layouts appended to the main layout. Each
 * checkbox starts from the stored settings and, on every tap, writes its new state back through
 * the settings manager. Each handler reads the current settings again before changing its one
 * flag, so saving one option keeps the stored value of the other.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using LanteLor.Shared.Entities;
using LanteLor.Shared.Managers;
using LanteLor.Shared.Utilities;
using LanteLor.Droid.Utils;

namespace LanteLor.Droid
{
	[Activity(Label = "SettingsActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class SettingsActivity : BaseActivitySliding
	{
		ISettingsManager _settingsManager;
		Configurations _appConfigurations;

		public SettingsActivity ()
		{
			this._settingsManager = new SettingsManager ();
			this._appConfigurations = Configurations.Instance;
		}

		protected override void OnCreate(Bundle bundle)
		{		
			base.OnCreate(bundle);
			this.SetContentView(Resource.Layout.activity_settings);
			base.OnCreateMenu ();

			var settings = _settingsManager.GetCurrentSettings ();

			var settingsLayout = base.FindViewById<LinearLayout> (Resource.Id.settings_layout);
			settingsLayout.SetBackgroundColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardViewBackgroundColor));

			// Inflated without a parent; it is attached to settingsLayout at the end of OnCreate.
			var generalSettingContainer = LayoutInflater.From (this).Inflate (Resource.Layout.container_settings_row_checkbox, null);

			var titleGeneralSetting = generalSettingContainer.FindViewById<TextView>(Resource.Id.settings_general_account_title);
			titleGeneralSetting.Text = _appConfigurations.GeneralSettingsTitle;
			titleGeneralSetting.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardTitleTextColor));

			var locationNotificationTextView = generalSettingContainer.FindViewById<TextView> (Resource.Id.settings_general_location_label);
			locationNotificationTextView.Text = this._appConfigurations.GeneralSettingsLocationService;
			locationNotificationTextView.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardLabelTextColor));

			var locationNotificationCheckBox = generalSettingContainer.FindViewById<CheckBox> (Resource.Id.settings_general_location_checkbox);
			// Click fires only on user taps, so assigning Checked on the next line does not
			// trigger a save.
			locationNotificationCheckBox.Click += LocationNotificationCheckBoxClicked;
			locationNotificationCheckBox.Checked = settings.LocationNotificationEnabled;

			var pushNotificationContainer = LayoutInflater.From (this).Inflate (Resource.Layout.container_settings_push_notification, null);

			var titlePushNotification = pushNotificationContainer.FindViewById<TextView>(Resource.Id.settings_push_notification_title);
			titlePushNotification.Text = _appConfigurations.PushNotificationSettingsTitle;
			titlePushNotification.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardTitleTextColor));

			var getPushNotificationTextView = pushNotificationContainer.FindViewById<TextView> (Resource.Id.settings_push_notification_get_push_notification_label);
			getPushNotificationTextView.Text = this._appConfigurations.PushNotificationGetPushNotification;
			getPushNotificationTextView.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardLabelTextColor));

			var getPushNotificationCheckBox = pushNotificationContainer.FindViewById<CheckBox> (Resource.Id.settings_push_notification_get_push_notification_checkbox);
			getPushNotificationCheckBox.Click += PushNotificationGetPushNotificationCheckBoxClicked;
			getPushNotificationCheckBox.Checked = settings.PushNotificationEnabled;

			// The order of these AddView calls sets the display order: general settings above push
			// notification settings.
			settingsLayout.AddView (generalSettingContainer);
			settingsLayout.AddView (pushNotificationContainer);
		}

		void PushNotificationGetPushNotificationCheckBoxClicked (object sender, EventArgs e)
		{		
			// Sender is the tapped checkbox, whose Checked property already holds the new state
			// when Click fires.
			var checkBox = (CheckBox)sender;

			if (checkBox != null)
			{
				// This is a fresh read rather than the copy loaded in OnCreate, so a change saved
				// by the other checkbox is not overwritten.
				var settings = this._settingsManager.GetCurrentSettings();
				settings.PushNotificationEnabled = checkBox.Checked;
				this._settingsManager.UpdateSettings(settings);
			}
		}

		void LocationNotificationCheckBoxClicked (object sender, EventArgs e)
		{		
			var checkBox = (CheckBox)sender;

			if (checkBox != null)
			{
				var settings = this._settingsManager.GetCurrentSettings();
				settings.LocationNotificationEnabled = checkBox.Checked;
				this._settingsManager.UpdateSettings(settings);
			}
		}
	}
}
