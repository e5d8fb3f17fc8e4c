/*
 * Privacy policy screen that applies the configured background and title, then loads
 * PrivacyPolicyContent into a WebView.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using LanteLor.Droid.Utils;

namespace LanteLor.Droid
{
	[Activity(Label = "PrivacyPolicyActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class PrivacyPolicyActivity : BaseActivitySliding
	{
		public PrivacyPolicyActivity ()
		{
		}

		protected override void OnCreate(Bundle bundle)
		{		
			base.OnCreate(bundle);
			this.SetContentView(Resource.Layout.activity_privacy_policy);
			base.OnCreateMenu ();

			var mainLayout = base.FindViewById<LinearLayout> (Resource.Id.privacy_policy_layout);
			mainLayout.SetBackgroundColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardViewBackgroundColor));

			var title = base.FindViewById<TextView>(Resource.Id.privacy_policy_title);
			title.Text = AppConfigurations.PrivacyPolicyTitle;
			title.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);

			var privacyPolicyView = base.FindViewById<WebView>(Resource.Id.privacy_policy_view_url);
			// LoadUrl treats the configured value as an address to fetch, so it has to be a URL
			// rather than HTML text.
			privacyPolicyView.LoadUrl (AppConfigurations.PrivacyPolicyContent);
		}
	}
}
