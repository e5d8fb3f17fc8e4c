/*
 * Login screen that collects a card code and last name, validates them locally, and signs in
 * through the web service. The card code can be typed or filled by scanning an EAN-8 or EAN-13
 * barcode. A successful login starts InitService, opens the home screen, registers push
 * notifications and finishes this activity. A failed one shows a toast and leaves the form ready
 * for another try. Register only stacks RegisterActivity on top, so Back returns here.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using ZXing.Mobile;
using ZXing;
using System.Collections.Generic;
using System;
using LanteLor.Droid.Utils;
using LanteLor.Shared.WebServices;
using LanteLor.Shared.Utilities;
using LanteLor.Shared.Entities;
using LanteLor.Droid.Services;
using Android.Net;

namespace LanteLor.Droid
{
	[Activity(Label = "LoginActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class LoginActivity : BaseActivity
	{
		private Configurations _appConfigurations;
		private TextView _loginInsertLabel;
		private Button _loginButton;
		private TextView _forgotPasswordButton;
		private Button _registerButton;
		private EditText _loginCardcode;
		private EditText _loginLastName;
		private ImageButton _scanButton;
		private TextView _reSendActivationButton;

		public LoginActivity() : base(true)
		{
			_appConfigurations = Configurations.Instance;
		}

		protected override void OnCreate(Bundle bundle)
		{		
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.activity_login);
			base.OnCreateMenu();

			_loginInsertLabel = base.FindViewById<TextView>(Resource.Id.loginInsertLabel);
			_loginInsertLabel.Text = AppConfigurations.LoginInsertYourData;
			_loginInsertLabel.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardTitleTextColor));

			_loginCardcode = base.FindViewById<EditText>(Resource.Id.loginCardcode);
			_loginCardcode.SetTypeface (FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
			_loginCardcode.Hint = AppConfigurations.LoginCardcodeHint;
			_loginCardcode.Error = null;

			_loginLastName = base.FindViewById<EditText>(Resource.Id.loginLastName);
			_loginLastName.SetTypeface (FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
			_loginLastName.Hint = AppConfigurations.LoginLastNameHint;
			_loginLastName.Error = null;

			_loginButton = base.FindViewById<Button>(Resource.Id.loginButton);
			_loginButton.Text = AppConfigurations.LoginButtonText;
			_loginButton.SetTypeface (FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
			// Login runs only when every field check passes; otherwise the messages set by
			// ValidateData stay visible on the fields.
			_loginButton.Click += (object sender, EventArgs e) => {
				if(ValidateData())
				{
					Login();
				}
			};

			_registerButton = base.FindViewById<Button>(Resource.Id.registerButton);
			_registerButton.Text = AppConfigurations.RegisterTitle;
			_registerButton.SetTypeface (FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
			_registerButton.Click += (object sender, EventArgs e) => {
				Register();
			};

			_scanButton = base.FindViewById<ImageButton>(Resource.Id.scan_button);
			// Scanning is limited to EAN-8 and EAN-13 formats. A null result leaves the current
			// card code unchanged.
			_scanButton.Click += async (object sender, EventArgs e) => {
				var scanner = new MobileBarcodeScanner(this);
				var options = new MobileBarcodeScanningOptions();

				options.PossibleFormats = new List<BarcodeFormat>()
				{
					BarcodeFormat.EAN_8,
					BarcodeFormat.EAN_13
				};

				var result = await scanner.Scan(options);

				if (result != null)
				{
					this._loginCardcode.Text = result.Text;
				}
			};
		}

		private bool ValidateData()
		{
			bool validated = true;

			// Messages from a previous attempt are cleared first. Every check then runs, so
			// several fields can be flagged at once.
			this._loginCardcode.Error = null;
			this._loginLastName.Error = null;

			if (string.IsNullOrEmpty (_loginCardcode.Text))
			{
				_loginCardcode.Error = AppConfigurations.LoginEmptyCardErrorMessage;
				validated = false;
			}

			// The format check runs only on a non-empty code, so it never replaces the empty-field
			// message. For example, an empty code with an empty last name returns false with two
			// messages, one per field.
			if (!string.IsNullOrEmpty (_loginCardcode.Text) && !Validators.CardCodeValid (this._loginCardcode.Text))
			{
				_loginCardcode.Error = AppConfigurations.LoginWrongEmailErrorMessage;
				validated = false;
			}

			if (string.IsNullOrEmpty (_loginLastName.Text))
			{
				_loginLastName.Error = AppConfigurations.LoginEmptyLastNameErrorMessage;
				validated = false;
			}

			return validated;
		}

		/// <summary>
		/// Declared async void because it is started from a click handler. The two fields and the
		/// login button are disabled until the request completes, so a second tap cannot send a
		/// parallel login.
		/// </summary>
		private async void Login()
		{
			var progress = ProgressDialog.Show (this, AppConfigurations.LoginDialogTitle, AppConfigurations.LoginDialogMessage, true);
			this._loginCardcode.Enabled = false;
			this._loginLastName.Enabled = false;
			this._loginButton.Enabled = false;

			this._appConfigurations.GpsEnabledCheck = false;

			// On success, Result carries the profile, which is passed on to
			// CheckApplicationStatus.
			var jsonRequestResult = await WebService.Instance.AccessByCardCodeNLastName(LastName: this._loginLastName.Text, CardCode: this._loginCardcode.Text);

			if (jsonRequestResult.Success)
			{
				CheckApplicationStatus (profile: jsonRequestResult.Result);
				StartActivity(new Intent(this, typeof(HomeActivity)));
				PushNotificationRegister.RegisterOnGcm (this.BaseContext);
				Finish ();
			}
			else
			{
				Toast.MakeText (this, AppConfigurations.LoginFailedMessage, ToastLength.Long).Show();
			}

			// This runs after both outcomes, so after a failure the fields and button are usable
			// again for a retry.
			progress.Hide ();
			progress.Dismiss ();
			this._loginCardcode.Enabled = true;
			this._loginLastName.Enabled = true;
			this._loginButton.Enabled = true;
		}

		private void CheckApplicationStatus(Shared.Entities.Profile profile)
		{
			StartService (new Intent (this, typeof(InitService)));
		}

		private void Register()
		{			
			this.StartActivity (new Intent (this, typeof(RegisterActivity)));
		}
	}
}
