/*
 * Shows one notification in full: title, date, HTML content and, when present, a barcode. If the
 * intent carries a NotificationId, the notification comes from the notifications manager; it is
 * marked as seen and NotificationServiceBroadcast is told of the change. Otherwise it is built
 * from the title and subtitle extras. The rest of OnCreate only fills views, with colors and font
 * from the shared configuration.
 */
namespace LanteLor.Droid
{
    using Android.App;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using Android.Webkit;

    using LanteLor.Droid.Utils;
    using LanteLor.Shared.Managers;
    using LanteLor.Shared.Utilities;

    [Activity(Label = "TaskNotification", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TaskNotification : BaseActivitySliding
    {
        private INotificationsManager _notificationsManager;

        public TaskNotification()
            : base(false)
        {
            this._notificationsManager = new NotificationsManager();
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.TaskNotificationActivity);
            base.OnCreateMenu();

            Shared.Entities.Notification notification = new Shared.Entities.Notification();
            // -1 marks a missing id; any other value, including 0, is looked up through the
            // manager.
            int notificationId = this.Intent.GetIntExtra("NotificationId", -1);
            if (notificationId != -1)
            {
                notification = this._notificationsManager.GetById(notificationId);
                // Opening a stored notification marks it seen at once, before any view is filled.
                this._notificationsManager.SetAsSeen(notification);
                NotificationServiceBroadcast.NotifyNotificationChanged();
            }
            else
            {
                string extraTitle = this.Intent.GetStringExtra("title");
                string subtitle = this.Intent.GetStringExtra("subtitle");

                // Built from extras, the notification has only title and short description set.
                // Date, content and barcode keep the values a new Notification starts with, and
                // the barcode section below depends on them.
                notification.Title = extraTitle;
                notification.ShortDescription = subtitle;
            }

            LinearLayout templateView = base.FindViewById<LinearLayout>(Resource.Id.taskNotificationView);
            templateView.SetBackgroundColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardViewBackgroundColor));

            TextView titlebox = base.FindViewById<TextView>(Resource.Id.facTitleBox);
            titlebox.Text = this.AppConfigurations.NotificationsHomeLabel;
            titlebox.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardTitleBoxTextColor));
            titlebox.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);

            TextView title = base.FindViewById<TextView>(Resource.Id.taskTitle);
            title.Text = notification.Title;
            title.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.AlternativeLabelTextColor));
            title.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);

            TextView date = base.FindViewById<TextView>(Resource.Id.taskNotificationDate);
            date.Text = Formatters.Date(notification.Date);
            date.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardLabelTextColor));

            WebView content = base.FindViewById<WebView>(Resource.Id.taskContentNotification);
            // The HTML loads with a null base URL, so relative links or images in the content have
            // no base to resolve against. The MIME type and encoding come from configuration.
            content.LoadDataWithBaseURL(null, notification.Content, AppConfigurations.HtmlMimeType, AppConfigurations.UTF8Encoding, null);

            ImageView barcodeImage = this.FindViewById<ImageView>(Resource.Id.taskNotificationBarcodeImage);
            TextView barcodeLabel = this.FindViewById<TextView>(Resource.Id.taskNotificationBarcodeLabel);

            // Null and empty barcode values both hide the image and its label.
            if (!string.IsNullOrEmpty(notification.Barcode))
            {
                barcodeImage.Visibility = ViewStates.Visible;
                barcodeLabel.Visibility = ViewStates.Visible;

                // ZXing renders the value as a CODE_128 bitmap, and the label shows the same raw
                // value as text.
                ZXing.BarcodeWriter writer = new ZXing.BarcodeWriter
                                                 {
                                                     Format = ZXing.BarcodeFormat.CODE_128
                                                 };
                writer.Options.PureBarcode = false;

                Bitmap image = writer.Write(notification.Barcode);
                barcodeImage.SetImageBitmap(image);
                barcodeLabel.Text = notification.Barcode;
                barcodeLabel.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardLabelTextColor));
            }
            else
            {
                barcodeImage.Visibility = ViewStates.Gone;
                barcodeLabel.Visibility = ViewStates.Gone;
            }
        }
    }
}
