/*
 * Builds the loyalty-card screen from the currently logged profile. It inflates the card layout,
 * fills the labels with texts and colours from the app configuration, shows the point balance and
 * card code, and renders that code as a barcode image. A profile manager supplies the profile, and
 * the shared configuration singleton supplies the barcode type. Every view except the prizes label
 * is null-checked, so a layout without one of them skips it. Tapping the rules box passes a fixed
 * web address to the system as a view intent.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Widget;
using System;
using LanteLor.Droid.Adapters;
using LanteLor.Shared.Managers;
using LanteLor.Droid.Services;
using LanteLor.Droid.Utils;
using LanteLor.Shared.Utilities;
using ZXing;
using ZXing.Common;
using Android.Views;

namespace LanteLor.Droid
{
    [Activity(Label = "CardDetailsActivity", Theme = "@android:style/Theme.NoTitleBar")]
    public class CardDetailsActivity : BaseActivitySliding
    {
        /// <summary>
        /// Created in the constructor, so each activity instance has its own manager; here it only
        /// reads the logged profile.
        /// </summary>
        private LanteLor.Shared.Managers.IProfileManager _profileManager;
        private LanteLor.Shared.Utilities.Configurations _appConfigurations;

        public CardDetailsActivity()
            : base(false)
        {
            _profileManager = new LanteLor.Shared.Managers.ProfileManager();
            // Shared configuration instance, read here only for the card code type that selects
            // the barcode format.
            _appConfigurations = LanteLor.Shared.Utilities.Configurations.Instance;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // FindViewById finds views only after the layout is inflated, so the layout is set
            // before any lookup below.
            SetContentView(Resource.Layout.CardDetailsLayout);
            base.OnCreateMenu();

            // The profile's points and card code are read later without a null check, so a logged
            // profile must exist when this screen opens.
            var currentProfile = _profileManager.GetCurrentLoggedProfile();

            var boxInfo = FindViewById<LinearLayout>(Resource.Id.profilCardDetailsBoxInfo);
            if (boxInfo != null)
                boxInfo.SetBackgroundColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardViewBackgroundColor));

            var cardDetailsTitle = this.FindViewById<TextView>(Resource.Id.cardDetailsTitle);
            if (cardDetailsTitle != null)
            {
                cardDetailsTitle.Text = AppConfigurations.CardDetailsTitle;
                cardDetailsTitle.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);
                cardDetailsTitle.SetTextColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardTitleBoxTextColor));
            }

            var cardPointsLabel = this.FindViewById<TextView>(Resource.Id.cardPointsLabel);
            if (cardPointsLabel != null)
            {
                cardPointsLabel.Text = AppConfigurations.CardDetailsCardPointsLabel;
                cardPointsLabel.SetTextColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardLabelTextColor));
            }

            var cardAvailablePoints = this.FindViewById<TextView>(Resource.Id.cardAvailablePoints);
            if (cardAvailablePoints != null)
            {
                // The point count and the configured unit are joined by a space, e.g. 150 and "pt"
                // give "150 pt".
                cardAvailablePoints.Text = string.Format("{0} {1}", currentProfile.Points, AppConfigurations.PointUnit);
                cardAvailablePoints.SetTextColor(ColorEncConverter.ConvertToColor(AppConfigurations.PointsTextColor));
            }

            var cardLaskUpdate = this.FindViewById<TextView>(Resource.Id.cardLaskUpdate);
            if (cardLaskUpdate != null)
            {
                cardLaskUpdate.Text = String.Format("{0} {1}", AppConfigurations.HomeCardDetailsPointUpdated, Formatters.Date(currentProfile.LastUpdate.AddDays(-2)));
                cardLaskUpdate.SetTextColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardLabelTextColor));
            }

            var cardPrizesActionLabel = this.FindViewById<TextView>(Resource.Id.cardPrizesActionLabel);
            if (cardPrizesActionLabel != null)
            {
                cardPrizesActionLabel.Text = AppConfigurations.CardDetailsCardPrizeActionLabel;
                cardPrizesActionLabel.SetTextColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardLabelTextColor));
            }

            var rulesBox = this.FindViewById<RelativeLayout>(Resource.Id.buttonCookiesinCard);
            var cardPrizesLabel = this.FindViewById<TextView>(Resource.Id.cardPrizesLabel);

            if (rulesBox != null)
            {
                cardPrizesLabel.Text = "Consulta il regolamento";
                cardPrizesLabel.SetTextColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardButtonTextColor));
                // Each tap opens the rules page through OpenCatalogueLink.
                rulesBox.Click += delegate
                {

                    OpenCatalogueLink("http://www.brand.example/it/it/12379.html#.VKz7XyuG89Q");
                };
            }

            var cardBarcodeLabel = this.FindViewById<TextView>(Resource.Id.cardBarcodeLabel);
            if (cardBarcodeLabel != null)
            {
                cardBarcodeLabel.Text = AppConfigurations.CardDetailsBarcodeLabel;
                cardBarcodeLabel.SetTextColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardTitleTextColor));
            }

            // The configured card code type is mapped to a ZXing format by the formatter service,
            // which decides the barcode symbology.
            var writer = new BarcodeWriter
            {
                Format = BarCodeFormatterService.GetFormat(_appConfigurations.CardCodeType),
            };

            // The bitmap's pixel size depends on the current rotation: upright or upside-down
            // portrait gives 500 wide by 320 high, and any other rotation (landscape) gives 900 by
            // 600.
            switch (WindowManager.DefaultDisplay.Rotation)
            {
                case SurfaceOrientation.Rotation0:
                case SurfaceOrientation.Rotation180:
                    writer.Options.Height = 320;
                    writer.Options.Width = 500;
                    break;
                default:
                    writer.Options.Height = 600;
                    writer.Options.Width = 900;
                    break;
            }

            // With PureBarcode off, ZXing may draw the encoded content as text under the bars.
            writer.Options.PureBarcode = false;

            // The code is encoded even when the image view is absent; content the chosen format
            // cannot encode makes ZXing throw here.
            var bitmap = writer.Write(currentProfile.CardCode);
            var barcodeImage = this.FindViewById<ImageView>(Resource.Id.barcodeImg);
            if (barcodeImage != null)
                barcodeImage.SetImageBitmap(bitmap);

            var cardCode = this.FindViewById<TextView>(Resource.Id.cardCode);
            if (cardCode != null)
            {
                cardCode.Text = currentProfile.CardCode;
                cardCode.SetTextColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardLabelTextColor));
            }
        }

        /// <summary>
        /// Wraps the URL in an ACTION_VIEW intent so the system picks the app that opens it; if no
        /// installed app handles the URI, StartActivity throws ActivityNotFoundException.
        /// </summary>
        private void OpenCatalogueLink(string url)
        {
            var uri = Android.Net.Uri.Parse(url);
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

    }
}
