/*
 * Fills each row of a notifications list. GetView reuses the recycled row the list hands back, or
 * inflates the item layout when there is none. It then fills the row from the notification at that
 * position. The Seen flag sets the row background and the unread label. Date, title and short
 * description take their text colors from the shared configuration, which the constructor reads
 * once.
 */
namespace LanteLor.Droid.Adapters
{
    using Android.Content;
    using Android.Graphics;
    using Android.Views;
    using Android.Widget;

    using LanteLor.Droid.Utils;
    using LanteLor.Shared.Entities;
    using LanteLor.Shared.Utilities;

    public class NotificationsAdapter : ArrayAdapter<Notification>
    {
        /// <summary>
        /// Configuration singleton read at construction; its label colors are applied to every row
        /// GetView fills.
        /// </summary>
        private Configurations _appConfiguration;

        /// <summary>
        /// Passes 0 as the layout resource because GetView inflates the row layout itself and does
        /// not call the base implementation.
        /// </summary>
        public NotificationsAdapter(Context context)
            : base(context, 0)
        {
            this._appConfiguration = Configurations.Instance;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = LayoutInflater.From(this.Context).Inflate(Resource.Layout.ItemNotification, null);
            }

            var res = Context.Resources;

            TextView unReadNotificationLabel = convertView.FindViewById<TextView>(Resource.Id.unreadNotificationLabel);
            // Both branches set the background and the label visibility. A recycled row may still
            // carry the state of the notification it showed before, so leaving either unset would
            // show stale state.
            if (!this.GetItem(position).Seen)
            {
                // The color resource is read as a string and parsed, so its value must be in a
                // form Color.ParseColor accepts, such as #RRGGBB.
                convertView.SetBackgroundColor(Color.ParseColor(res.GetString(Resource.Color.notificationUnreadBackground)));
                
                unReadNotificationLabel.Visibility = ViewStates.Visible;
                unReadNotificationLabel.Text = "NUOVA!";
            }
            else
            {
                convertView.SetBackgroundColor(Color.ParseColor(res.GetString(Resource.Color.notificationReadBackground))); 
                unReadNotificationLabel.Visibility = ViewStates.Gone;
            }
            
            TextView date = convertView.FindViewById<TextView>(Resource.Id.itemNotificationDate);
            // ToShortDateString follows the current culture, so the date layout changes with the
            // device locale.
            date.Text = this.GetItem(position).Date.ToShortDateString();
            date.SetTextColor(ColorEncConverter.ConvertToColor(this._appConfiguration.StandardLabelTextColor));

            TextView title = convertView.FindViewById<TextView>(Resource.Id.itemNotificationTitle);
            title.Text = this.GetItem(position).Title;
            title.SetTextColor(ColorEncConverter.ConvertToColor(this._appConfiguration.AlternativeLabelTextColor));

            TextView description = convertView.FindViewById<TextView>(Resource.Id.itemNotificationShortDescription);
            description.Text = this.GetItem(position).ShortDescription;
            description.SetTextColor(ColorEncConverter.ConvertToColor(this._appConfiguration.StandardLabelTextColor));

            return convertView;
        }
    }
}
