/*
 * Builds the info screen: applies the configured background, title text, colour and font, then
 * uses one shared helper to turn five buttons into links to the FAQ, cookie use, privacy policy,
 * support request and terms of service screens.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using LanteLor.Droid.Utils;

namespace LanteLor.Droid
{
	/// <summary>
	/// Info screen: one button for each information page.
	/// </summary>
	[Activity(Label = "InfoActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
	public class InfoActivity : BaseActivitySliding
	{
		public InfoActivity ()
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			this.SetContentView (Resource.Layout.activity_info);
			// Adds the side menu over the layout just set, so it must follow SetContentView.
			base.OnCreateMenu ();

			var infoLayout = base.FindViewById<LinearLayout> (Resource.Id.info_layout);
			infoLayout.SetBackgroundColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardViewBackgroundColor));

			var infoTitle = base.FindViewById<TextView> (Resource.Id.info_title);
			infoTitle.Text = AppConfigurations.InfoMenuTitle;
			infoTitle.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardTitleBoxTextColor));
			infoTitle.SetTypeface (FontsConverter.StandardFont.Font, TypefaceStyle.Normal);

			// Each call pairs a layout id with its configured label and target screen; adding a
			// page means a new button in activity_info plus one call here.
			this.SetUpButton (Resource.Id.info_faq_button, AppConfigurations.FaqTitle, typeof(FaqActivity));
			this.SetUpButton (Resource.Id.info_cookies_use_button, AppConfigurations.CookiesUseTitle, typeof(CookiesUseActivity));
			this.SetUpButton (Resource.Id.info_privacy_policy_button, AppConfigurations.PrivacyPolicyTitle, typeof(PrivacyPolicyActivity));
			this.SetUpButton (Resource.Id.info_support_request_button, AppConfigurations.SupportRequestTitle, typeof(SupportRequestActivity));
			this.SetUpButton (Resource.Id.info_terms_of_service_button, AppConfigurations.TermsOfServiceTitle, typeof(TermsOfServiceActivity));
		}

		/// <summary>
		/// Gives the button its label and opens the page screen on click.
		/// </summary>
		private void SetUpButton (int buttonId, string label, Type activityType)
		{
			// The id must exist in activity_info; otherwise FindViewById returns null and the next
			// line throws.
			var button = base.FindViewById<Button> (buttonId);
			button.Text = label;
			button.SetTypeface (FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
			// The lambda captures activityType, so each button keeps its own target screen.
			button.Click += (object sender, EventArgs e) => {
				this.StartActivity (new Intent (this, activityType));
			};
		}
	}
}
