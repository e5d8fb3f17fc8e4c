/*
 * Notifications list that fills a ListView page by page from the notifications manager and opens a
 * detail screen when a row is tapped. The first page is loaded in OnCreate. Further pages are
 * appended when scrolling stops within five rows of the end, using the number of rows already
 * loaded as the skip count. Back always goes to the home screen rather than to the previous
 * activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanteLor.Shared.Entities;
using LanteLor.Shared.Managers;
using LanteLor.Droid.Adapters;
using LanteLor.Droid.Utils;


namespace LanteLor.Droid
{
	[Activity(Label = "NotificationsActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class NotificationsActivity : BaseActivitySliding
	{
		NotificationsAdapter _notificationsAdapter;
		INotificationsManager _notificationsManager;

		public NotificationsActivity() : base(loginCheck: false)
		{
			this._notificationsManager = new NotificationsManager ();
		}
		 
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			this.SetContentView (Resource.Layout.activity_notifications);
			base.OnCreateMenu ();

			var mainLayout = base.FindViewById<LinearLayout> (Resource.Id.notifications_layout);
			mainLayout.SetBackgroundColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardViewBackgroundColor));

			var titleNotificationsLabel = base.FindViewById<TextView> (Resource.Id.title_notifications_label);
			titleNotificationsLabel.Text = AppConfigurations.NotificationsHomeLabel;
			titleNotificationsLabel.SetTextColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardTitleBoxTextColor));
			titleNotificationsLabel.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);

			var notificationsListView = base.FindViewById<ListView> (Resource.Id.notifications_list);
			this._notificationsAdapter = new NotificationsAdapter (this);
			notificationsListView.Adapter = this._notificationsAdapter;
			notificationsListView.ItemClick += HandleItemClick;

			this.LoadNotificationsPaged (take: AppConfigurations.NotificationsPagedItems, skip: 0);

			notificationsListView.ScrollStateChanged += (object sender, AbsListView.ScrollStateChangedEventArgs e) => {

				// Example with 20 items per page: after the first load Count is 20, so stopping
				// with row 15 or later visible loads items 20 to 39.
				if (e.ScrollState == ScrollState.Idle && notificationsListView.LastVisiblePosition >= notificationsListView.Count - 5)
				{
					this.LoadNotificationsPaged (take: AppConfigurations.NotificationsPagedItems, skip: notificationsListView.Count);
					// Tells the ListView that the adapter gained rows, so they are drawn.
					this._notificationsAdapter.NotifyDataSetChanged ();
				}
			};
		}

		public override void OnBackPressed ()
		{
			Intent intent = new Intent (this, typeof(HomeActivity));
			this.StartActivity (intent);
			// Slides the home screen in; Finish then drops this screen from the back stack.
			OverridePendingTransition (Resource.Animation.slide_in_right, Resource.Animation.slide_out_left);

			Finish ();
		}

		private void LoadNotificationsPaged(int take, int skip)
		{
			// An empty page adds nothing, leaving the list as it was.
			var notifications = this._notificationsManager.GetAllPaged (take : take, skip : skip);

			foreach (var notification in notifications)
			{
				// Copies only these five fields into a new entity for the adapter.
				this._notificationsAdapter.Add(new Shared.Entities.Notification
					{
						Id = notification.Id,
						Date = notification.Date,
						Title = notification.Title,
						ShortDescription = notification.ShortDescription,
						Seen = notification.Seen
					});
			}
		}

		private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			var notification = this._notificationsAdapter.GetItem (e.Position);

			var taskNotificationDetailIntent = new Intent (this, typeof(TaskNotification));
			// The detail activity receives just the notification Id, under the NotificationId key.
			taskNotificationDetailIntent.PutExtra ("NotificationId", notification.Id);
			StartActivity (taskNotificationDetailIntent);
		}
	}
}
