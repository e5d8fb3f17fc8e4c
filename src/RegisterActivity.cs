/*
 * Collects a first name, last name and email, and submits them together with the configured
 * customer code and password to the registration web service. OnCreate binds the layout views,
 * fills their texts, hints and colors from the configuration, and wires the button to Register.
 * Register locks the form behind a progress dialog and awaits the service. It reports success or
 * failure with a toast and closes the activity on success, then re-enables the inputs in either
 * case.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using System;
using LanteLor.Droid.Utils;
using LanteLor.Shared.Entities;
using LanteLor.Shared.Utilities;
using LanteLor.Shared.WebServices;

namespace LanteLor.Droid
{
    [Activity(Label = "RegisterActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RegisterActivity : BaseActivity
    {
        /// <summary>
        /// Captured in the constructor. Register clears a flag on this instance, while display
        /// texts are read through the base class AppConfigurations property.
        /// </summary>
        private Configurations _appConfigurations;

        // layout elements
        private TextView _registerLabel;
        private EditText _registerFirstName;
        private EditText _registerLastName;
        private EditText _registerEmail;
        private Button _registerButton;


        public RegisterActivity()
            : base(showFooter: true)
        {
            this._appConfigurations = Configurations.Instance;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            this.SetContentView(Resource.Layout.RegisterLayout);

            this.OnCreateMenu(true);

            this._registerLabel = FindViewById<TextView>(Resource.Id.RegisterLabel);
            this._registerLabel.Text = this.AppConfigurations.RegisterText;
            this._registerLabel.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardTitleTextColor));

            this._registerFirstName = FindViewById<EditText>(Resource.Id.RegisterFirstName);
            this._registerFirstName.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
            this._registerFirstName.Hint = this.AppConfigurations.RegisterNameHint;
            // Clearing Error makes each field start without a validation message.
            this._registerFirstName.Error = null;

            this._registerLastName = FindViewById<EditText>(Resource.Id.RegisterLastName);
            this._registerLastName.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
            this._registerLastName.Hint = this.AppConfigurations.RegisterSurnameHint;
            this._registerLastName.Error = null;

            this._registerEmail = FindViewById<EditText>(Resource.Id.RegisterEmail);
            this._registerEmail.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
            this._registerEmail.Hint = this.AppConfigurations.RegisterEmailHint;
            this._registerEmail.Error = null;

            this._registerButton = FindViewById<Button>(Resource.Id.RegisterButton);
            this._registerButton.Text = this.AppConfigurations.RegisterTitle;
            this._registerButton.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
            // Each tap calls Register. Register disables the button while a request is in flight,
            // so a second submission cannot start until the first one has finished.
            this._registerButton.Click += (object sender, EventArgs e) =>
                {
                    this.Register();
                };
          
        }


        // Private methods

        private async void Register()
        {
            // The indeterminate dialog is shown before any other step. It stays up until the code
            // after the await hides it.
            ProgressDialog progressDialog = ProgressDialog.Show(this, this.AppConfigurations.RegisterDialogTitle, this.AppConfigurations.RegisterDialogMessage, true);

            this._registerFirstName.Enabled = false;
            this._registerLastName.Enabled = false;
            this._registerEmail.Enabled = false;
            this._registerButton.Enabled = false;

            // The flag is cleared before the request is sent and is not restored afterwards,
            // whatever the outcome.
            this._appConfigurations.GpsEnabledCheck = false;

            // Values are sent exactly as typed, along with the customer credentials taken from the
            // configuration.
            RegisterProfile registerProfile = new RegisterProfile()
            {
                FirstName = this._registerFirstName.Text,
                LastName = this._registerLastName.Text,
                Email = this._registerEmail.Text,
                CustomerCode = this.AppConfigurations.CustomerCode,
                CustomerPassword = this.AppConfigurations.CustomerPassword
            };


            // Awaiting releases the UI thread while the request runs. The code below resumes on
            // the UI thread, which lets it touch the views and show toasts.
            JsonRequestResult<GenericMessage> registerResult = await WebService.Instance.Register(registerProfile);


            if (registerResult.Success)
            {
                Toast.MakeText(this, this.AppConfigurations.RegisterSuccessMessage, ToastLength.Long).Show();
                // Finish closes the screen on success. The lines below still run, dismissing the
                // dialog and re-enabling the views of the finishing activity.
                this.Finish();
            }
            else
            {
                // On failure the activity stays open with the entered text kept, so the user can
                // submit again.
                Toast.MakeText(this, this.AppConfigurations.RegisterFailedMessage, ToastLength.Long).Show();
            }


            progressDialog.Hide();
            // Hide followed by Dismiss removes the dialog from the window, whichever branch ran
            // above.
            progressDialog.Dismiss();

            this._registerFirstName.Enabled = true;
            this._registerLastName.Enabled = true;
            this._registerEmail.Enabled = true;
            this._registerButton.Enabled = true;
        }
    }


}
