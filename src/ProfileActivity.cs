/*
 * Read-only profile screen that reads the stored logged-in profile once in OnCreate. It shows
 * first name, last name, email and card code beside configured labels. Section titles, field
 * labels and field values each get their own configured text color, so labels and values can be
 * told apart. Free-form OtherData is rendered as HTML in a WebView when present.
 * OpenEditProfileLink hands a URL to another app through a view intent.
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
using LanteLor.Shared.Managers;
using LanteLor.Shared.Entities;
using LanteLor.Droid.Utils;

namespace LanteLor.Droid
{
	[Activity(Label = "ProfileActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class ProfileActivity : BaseActivitySliding
	{
		IProfileManager _profileManager;

		public ProfileActivity () : base(loginCheck: false)
		{
			this._profileManager = new ProfileManager ();
		}

		protected override void OnCreate(Bundle bundle)
		{		
			base.OnCreate(bundle);
			this.SetContentView(Resource.Layout.activity_profile);
			base.OnCreateMenu ();

			// The profile's fields are read below without a null check, so this screen expects a
			// logged-in profile to exist when it opens.
			var profile = this._profileManager.GetCurrentLoggedProfile ();

			var profileLayout = base.FindViewById<LinearLayout> (Resource.Id.profile_layout);
			profileLayout.SetBackgroundColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardViewBackgroundColor));

			var profileTitle = base.FindViewById<TextView>(Resource.Id.profile_title);
			profileTitle.Text = AppConfigurations.ProfileTitle;
			profileTitle.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
			profileTitle.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardTitleBoxTextColor));
				
			var profileAppDataLabel = base.FindViewById<TextView>(Resource.Id.profile_app_data_label);
			profileAppDataLabel.Text = AppConfigurations.ProfileAppDataLabel;
			profileAppDataLabel.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardTitleTextColor));

			// Detail labels use StandardLabelTextColor, while the matching values use
			// AlternativeLabelTextColor.
			var profileFirstNameDetailLabel = base.FindViewById<TextView>(Resource.Id.profile_first_name_detail_label);
			profileFirstNameDetailLabel.Text = AppConfigurations.ProfileCardDetailNameLabel;
			profileFirstNameDetailLabel.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardLabelTextColor));			

			var profileLastNameDetailLabel = base.FindViewById<TextView>(Resource.Id.profile_last_name_detail_label);
			profileLastNameDetailLabel.Text = AppConfigurations.ProfileCardDetailSurnameLabel;
			profileLastNameDetailLabel.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardLabelTextColor));			

			var profileFirstNameDetailData = base.FindViewById<TextView>(Resource.Id.profile_first_name_detail);
			profileFirstNameDetailData.Text = profile.FirstName;
			profileFirstNameDetailData.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.AlternativeLabelTextColor));			

			var profileLastNameDetailData = base.FindViewById<TextView>(Resource.Id.profile_last_name_detail);
			profileLastNameDetailData.Text = profile.LastName;
			profileLastNameDetailData.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.AlternativeLabelTextColor));			

			var profileEmailDetailLabel = base.FindViewById<TextView>(Resource.Id.profile_email_detail_label);
			profileEmailDetailLabel.Text = AppConfigurations.ProfileCardDetailEmailLabel;
			profileEmailDetailLabel.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardLabelTextColor));			

			var profileEmailDetail = base.FindViewById<TextView>(Resource.Id.profile_email_detail);
			profileEmailDetail.Text = profile.Email;
			profileEmailDetail.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.AlternativeLabelTextColor));			

			var profileCardCodeDetailLabel = base.FindViewById<TextView>(Resource.Id.profile_cardcode_detail_label);
			profileCardCodeDetailLabel.Text = AppConfigurations.ProfileCardDetailCodeLabel;
			profileCardCodeDetailLabel.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardLabelTextColor));			

			var profileCardCodeDetailData = base.FindViewById<TextView>(Resource.Id.profile_cardcode_detail);
			profileCardCodeDetailData.Text = profile.CardCode;
			profileCardCodeDetailData.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.AlternativeLabelTextColor));

			var profileOtherDataLabel = base.FindViewById<TextView>(Resource.Id.profile_other_data_label);
			profileOtherDataLabel.Text = AppConfigurations.ProfileOtherPersonalDataLabel;
			profileOtherDataLabel.SetTextColor (ColorEncConverter.ConvertToColor (AppConfigurations.StandardTitleTextColor));

			// When OtherData is null or empty, the WebView is never loaded and stays blank.
			if (!string.IsNullOrEmpty (profile.OtherData)) {

				var otherDataWebView = base.FindViewById<WebView>(Resource.Id.profile_other_data);
				// Renders the string itself as HTML, using the configured MIME type and encoding.
				// An empty base URL and a null history URL are passed.
				otherDataWebView.LoadDataWithBaseURL (string.Empty, profile.OtherData, AppConfigurations.HtmlMimeType, AppConfigurations.UTF8Encoding, null);

			}
		}

		/// <summary>
		/// ActionView lets Android choose the app for the parsed URI; for an https address this is
		/// normally a browser.
		/// </summary>
		private void OpenEditProfileLink(string url)
		{
			var uri = Android.Net.Uri.Parse (url);
			var intent = new Intent (Intent.ActionView, uri);
			StartActivity(intent);
		}
	}
}
