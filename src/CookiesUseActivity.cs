/*
 * Shows the cookie-use page on a portrait-only screen, with a styled title and a WebView that
 * loads the address held in the app configuration.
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
    [Activity(Label = "CookiesUseActivity", Theme = "@android:style/Theme.NoTitleBar",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class CookiesUseActivity : BaseActivitySliding
    {
        public CookiesUseActivity()
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.CookiesUseLayout);
            base.OnCreateMenu();

            // No view here is null-checked, so the layout must contain the box, the title and the
            // WebView, or OnCreate throws.
            var boxInfo = this.FindViewById<LinearLayout>(Resource.Id.boxCookiesUse);
            boxInfo.SetBackgroundColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardViewBackgroundColor));

            var titleTextView = this.FindViewById<TextView>(Resource.Id.cookiesUseTitle);
            titleTextView.Text = AppConfigurations.CookiesUseTitle;
            titleTextView.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);

            var wvCookiesUseContent = this.FindViewById<WebView>(Resource.Id.wvCookiesUseContent);

            // The configured value goes to LoadUrl unchanged, so it must be a loadable URL and not
            // raw HTML.
            wvCookiesUseContent.LoadUrl(AppConfigurations.CookiesUseContent);
        }
    }
}
