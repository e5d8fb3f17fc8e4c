/*
 * Shows the terms of service page. After the base setup and menu, OnCreate colors the root layout
 * and takes the title text from the shared configuration, with the standard font. It then loads
 * the configured terms address into a WebView. All of the page body comes from that configured
 * URL, and nothing on the screen changes after OnCreate.
 */
namespace LanteLor.Droid
{
    using Android.App;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.OS;
    using Android.Widget;
    using Android.Webkit;

    using LanteLor.Droid.Utils;

    [Activity(Label = "TermsOfServiceActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TermsOfServiceActivity : BaseActivitySliding
    {
        public TermsOfServiceActivity()
            : base()
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.TermsOfServiceActivity);
            base.OnCreateMenu();

            LinearLayout templateView = base.FindViewById<LinearLayout>(Resource.Id.termsOfServiceView);
            templateView.SetBackgroundColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardViewBackgroundColor));

            TextView titleBox = base.FindViewById<TextView>(Resource.Id.termsOfServiceTitleBox);
            titleBox.Text = AppConfigurations.TermsOfServiceTitle;
            titleBox.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);

            WebView webView = base.FindViewById<WebView>(Resource.Id.termsOfServiceContent);
            webView.LoadUrl(AppConfigurations.TermsOfServiceContent);
        }
    }
}
