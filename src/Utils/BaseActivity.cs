/*
 * Base class for screens shown before login. By default, OnCreate sends a member who is already
 * logged in to the home screen and finishes the current one. OnCreateMenu then shows or hides the
 * header back button and the privacy policy footer according to the constructor flags.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanteLor.Shared.Managers;
using LanteLor.Shared.Utilities;

namespace LanteLor.Droid.Utils
{
	/// <summary>
	/// Base of the screens shown before login: optional header back button and privacy footer.
	/// </summary>
	public class BaseActivity : Activity
	{
		bool _withLoginCheck;
		bool _showFooter;

		protected Configurations AppConfigurations { get; private set; }

		public BaseActivity (bool withLoginCheck = true, bool showFooter = false)
		{
			this._withLoginCheck = withLoginCheck;
			this._showFooter = showFooter;
			this.AppConfigurations = Configurations.Instance;
		}

		/// <summary>
		/// With the check on, a member already logged in goes straight to home.
		/// </summary>
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			if (this._withLoginCheck)
			{
				IProfileManager profileManager = new ProfileManager ();
				var profile = profileManager.GetCurrentLoggedProfile ();

				if (profile != null && profile.IsLoggedIn)
				{
					this.StartActivity (new Intent (this, typeof(HomeActivity)));
					// Finish does not stop the subclass's OnCreate, which still runs after
					// base.OnCreate returns.
					this.Finish ();
				}
			}
		}

		/// <summary>
		/// Call after SetContentView; views missing from the layout are skipped.
		/// </summary>
		protected void OnCreateMenu (bool showBackButton = false)
		{
			// FindViewById returns null when the layout lacks the view, hence the checks; each
			// call adds another click handler, so call this method once.
			var backButton = this.FindViewById<ImageButton> (Resource.Id.header_back_button);
			if (backButton != null)
			{
				if (showBackButton)
				{
					backButton.Visibility = ViewStates.Visible;
					backButton.Click += (object sender, EventArgs e) => {
						this.Finish ();
					};
				}
				else
				{
					backButton.Visibility = ViewStates.Gone;
				}
			}

			var footerPrivacyPolicy = this.FindViewById<TextView> (Resource.Id.footer_privacy_policy);
			if (footerPrivacyPolicy != null)
			{
				if (this._showFooter)
				{
					footerPrivacyPolicy.Visibility = ViewStates.Visible;
					footerPrivacyPolicy.Text = this.AppConfigurations.PrivacyPolicyTitle;
					footerPrivacyPolicy.Click += (object sender, EventArgs e) => {
						// PrivacyPolicyContent is parsed as a URI and opened with a view intent,
						// so it must hold an address a browser can open.
						Intent browserIntent = new Intent (Intent.ActionView, Android.Net.Uri.Parse (this.AppConfigurations.PrivacyPolicyContent));
						this.StartActivity (browserIntent);
					};
				}
				else
				{
					footerPrivacyPolicy.Visibility = ViewStates.Gone;
				}
			}
		}
	}
}
