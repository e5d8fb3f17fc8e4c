/*
 * Shows a social-links screen. OnCreate applies the configured background, title and caption
 * colors and hooks five buttons to private open methods. For Facebook, Twitter and Instagram, the
 * open methods first try an app-specific URI scheme. When no activity resolves that scheme, they
 * switch the same intent to a web address. YouTube and Pinterest go straight to a web address.
 * Each method asks the package manager whether some activity can handle the intent before calling
 * StartActivity. If none can, it shows a short toast and returns.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Linq;
using LanteLor.Droid.Utils;

namespace LanteLor.Droid
{
    [Activity(Label = "SocialActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SocialActivity : BaseActivitySliding
    {
        public SocialActivity()
            : base()
        {
        }
	
        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);
			
            this.SetContentView(Resource.Layout.Social);
            this.OnCreateMenu();

            LinearLayout mainLayout = FindViewById<LinearLayout>(Resource.Id.MainLayout);
            // Configuration colors are stored in an encoded form, and ColorEncConverter turns them
            // into Android colors.
            mainLayout.SetBackgroundColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardViewBackgroundColor));

            TextView TitleLabel = FindViewById<TextView>(Resource.Id.SocialLabel);
            TitleLabel.Text = this.AppConfigurations.SocialButtonLabel;
            TitleLabel.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
            TitleLabel.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardTitleBoxTextColor));

            // Converted once and reused for every caption below, so all captions share the title
            // text color.
            Android.Graphics.Color standardTextColor = ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardTitleTextColor);

            TextView FacebookLabel = FindViewById<TextView>(Resource.Id.SocialFacebookLabelCaption);
            FacebookLabel.SetTextColor(standardTextColor);

            TextView TwitterLabel = FindViewById<TextView>(Resource.Id.SocialTwitterLabelCaption);
            TwitterLabel.SetTextColor(standardTextColor);

            TextView InstagramLabel = FindViewById<TextView>(Resource.Id.SocialInstagramLabelCaption);
            InstagramLabel.SetTextColor(standardTextColor);

            TextView YoutubeLabel = FindViewById<TextView>(Resource.Id.SocialYoutubeLabelCaption);
            YoutubeLabel.SetTextColor(standardTextColor);

            TextView PinterestLabel = FindViewById<TextView>(Resource.Id.SocialPinterestLabelCaption);
            PinterestLabel.SetTextColor(standardTextColor);

            TextView LinkedinLabel = FindViewById<TextView>(Resource.Id.SocialLinkedinLabelCaption);
            LinkedinLabel.SetTextColor(standardTextColor);

            // Every tap runs its open method again, which repeats the package query. An app
            // installed or removed while this screen is open is therefore taken into account on
            // the next tap.
            View FacebookButton = FindViewById<View>(Resource.Id.SocialFacebookButton);
            FacebookButton.Click += (sender, e) =>
                {
                    this.OpenFacebookPage();
                };

            View TwitterButton = FindViewById<View>(Resource.Id.SocialTwitterButton);
            TwitterButton.Click += (sender, e) =>
            {
                this.OpenTwitterPage();
            };

            View InstagramButton = FindViewById<View>(Resource.Id.SocialInstagramButton);
            InstagramButton.Click += (sender, e) =>
            {
                this.OpenInstagramPage();
            };

            View YoutubeButton = FindViewById<View>(Resource.Id.SocialYoutubeButton);
            YoutubeButton.Click += (sender, e) =>
            {
                this.OpenYoutubePage();
            };

            View PinterestButton = FindViewById<View>(Resource.Id.SocialPinterestButton);
            PinterestButton.Click += (sender, e) =>
            {
                this.OpenPinterestPage();
            };
        }


        // Private methosd

        private void OpenFacebookPage()
        {
            // Numeric page id placed into the app URI below.
            string fbId = "100000000000001";

            string facebookUrl = "fb://page/" + fbId;
            var intent = new Intent(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse(facebookUrl));
            // MatchDefaultOnly limits the query to activities that accept the DEFAULT category,
            // which are the ones an implicit StartActivity can reach. An empty list means no
            // installed app handles this scheme.
            var facebookApp = this.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);

            if (facebookApp.Count() == 0)
            {
                string fbUrl = "https://it-it.facebook.com/ExampleBrandPage";
                // The same intent object is reused. Replacing its data turns it into a plain web
                // view request, so the StartActivity call below launches whichever URI was set
                // last.
                intent.SetData(Android.Net.Uri.Parse(fbUrl));
                var browserApp = this.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
                // With neither the app nor a browser able to resolve the intent, StartActivity
                // would throw ActivityNotFoundException. The method shows a toast and returns
                // instead.
                if (browserApp.Count() == 0)
                {
                    Toast.MakeText(this, "Internet browser non installato", ToastLength.Short).Show();
                    return;
                }
            }

            // Reached with the app URI when the app resolved it, or with the web URI when only a
            // browser did.
            this.StartActivity(intent);
        }

        private void OpenTwitterPage()
        {
            string twId = "1000000001";
            // Follows the same two-step fallback as the Facebook method: a numeric user id in the
            // app scheme first, then the web profile.
            string twUrl = "twitter://user?id=" + twId;
            var intent = new Intent(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse(twUrl));
            var twitterApp = this.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);

            if (twitterApp.Count() == 0)
            {
                string url = "https://twitter.com/ExampleBrand";
                intent.SetData(Android.Net.Uri.Parse(url));
                var browserApp = this.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
                if (browserApp.Count() == 0)
                {
                    Toast.MakeText(this, "Internet browser non installato", ToastLength.Short).Show();
                    return;
                }
            }

            this.StartActivity(intent);
        }

        private void OpenInstagramPage()
        {
            // This scheme takes a username instead of a numeric id. The fallback works as in the
            // methods above.
            string instagramUrl = "instagram://user?username=example_brand";
            var intent = new Intent(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse(instagramUrl));
            var instagramAppList = this.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);

            if (instagramAppList.Count() == 0)
            {
                // This fallback address uses http rather than https. Either one resolves to a
                // browser that handles web URIs.
                string url = "http://instagram.com/example_brand";
                intent.SetData(Android.Net.Uri.Parse(url));
                var browserApp = this.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
                if (browserApp.Count() == 0)
                {
                    Toast.MakeText(this, "Internet browser non installato", ToastLength.Short).Show();
                    return;
                }
            }

            this.StartActivity(intent);
        }

        private void OpenYoutubePage()
        {
            // This method makes no app-scheme attempt. Android's resolver may still hand the web
            // address to an installed app that claims such links.
            var intent = new Intent(Intent.ActionView);
            string url = "https://www.youtube.com/channel/UCexampleBrandChannel00";
            intent.SetData(Android.Net.Uri.Parse(url));
            var browserApp = this.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            if (browserApp.Count() == 0)
            {
                Toast.MakeText(this, "Internet browser non installato", ToastLength.Short).Show();
                return;
            }

            this.StartActivity(intent);
        }

        private void OpenPinterestPage()
        {
            // Follows the same browser-only pattern as the YouTube method: one query, then a toast
            // and return if nothing can handle the address.
            var intent = new Intent(Intent.ActionView);
            string url = "https://it.pinterest.com/examplebrand/";
            intent.SetData(Android.Net.Uri.Parse(url));
            var browserApp = this.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            if (browserApp.Count() == 0)
            {
                Toast.MakeText(this, "Internet browser non installato", ToastLength.Short).Show();
                return;
            }

            this.StartActivity(intent);
        }
    }
}
