/*
 * Shows the support request page. After the base setup and menu, OnCreate colors the root layout
 * and sets the title text and font from the shared configuration. It then loads the configured
 * support address into a WebView. The page body therefore comes entirely from that configured URL,
 * and nothing on the screen is changed after OnCreate.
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

    [Activity(Label = "SupportRequestActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SupportRequestActivity : BaseActivitySliding
    {
        public SupportRequestActivity()
            : base()
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.SupportRequestActivity);
            base.OnCreateMenu();

            LinearLayout templateView = base.FindViewById<LinearLayout>(Resource.Id.supportRequestView);
            templateView.SetBackgroundColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardViewBackgroundColor));

            TextView titleBox = base.FindViewById<TextView>(Resource.Id.supportRequestTitleBox);
            titleBox.Text = AppConfigurations.SupportRequestTitle;
            titleBox.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);

            WebView webView = base.FindViewById<WebView>(Resource.Id.supportRequestContent);
            webView.LoadUrl(AppConfigurations.SupportRequestContent);
        }
    }
}
