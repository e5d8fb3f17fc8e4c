/*
 * Shows the FAQ page in portrait: the title gets its configured text and the standard font, and a
 * WebView loads the FAQ address from the app configuration.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using LanteLor.Droid.Utils;

namespace LanteLor.Droid
{
    [Activity(Label = "FaqActivity", Theme = "@android:style/Theme.NoTitleBar",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class FaqActivity : BaseActivitySliding
    {
        public FaqActivity()
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.FaqLayout);
            base.OnCreateMenu();

            // Views are used without null checks, so the FAQ layout must define all three ids.
            var boxInfo = this.FindViewById<LinearLayout>(Resource.Id.boxFaq);
            boxInfo.SetBackgroundColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardViewBackgroundColor));

            var titleTextView = this.FindViewById<TextView>(Resource.Id.faqTitle);
            titleTextView.Text = AppConfigurations.FaqTitle;
            titleTextView.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);


            var wvFaqContent = this.FindViewById<WebView>(Resource.Id.wvFaqContent);

            // LoadUrl treats the configured value as an address, which the WebView fetches and
            // renders.
            wvFaqContent.LoadUrl(AppConfigurations.FaqContent);
        }
    }
}
