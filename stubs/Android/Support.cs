// Stand-in for the Android support library v4 (Xamarin.Android.Support.v4): FragmentActivity and its
// fragment manager, Fragment/ListFragment, NotificationCompat.Builder and TaskStackBuilder; only the
// members this app calls.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidHost;

namespace Android.Support.V4.App
{
	public class FragmentActivity : Android.App.Activity
	{
		/// <summary>
		/// Unlike the support library, which keeps one manager per activity, this returns a new
		/// FragmentManager on every read.
		/// </summary>
		public FragmentManager SupportFragmentManager { get { return new FragmentManager(this); } }
	}

	public class FragmentManager
	{
		readonly FragmentActivity _activity;
		internal FragmentManager(FragmentActivity activity) { _activity = activity; }
		public FragmentTransaction BeginTransaction() { return new FragmentTransaction(_activity); }
	}

	public class FragmentTransaction
	{
		readonly FragmentActivity _activity;
		readonly List<Action> _steps = new List<Action>();

		internal FragmentTransaction(FragmentActivity activity) { _activity = activity; }

		public FragmentTransaction Replace(int containerViewId, Fragment fragment)
		{
			_steps.Add(() =>
			{
				var container = _activity.FindViewById<ViewGroup>(containerViewId);
				fragment.Activity = _activity;
				fragment.View = fragment.OnCreateView(_activity.LayoutInflater, container, null);
				container.RemoveAllViews();
				if (fragment.View != null)
					container.AddView(fragment.View);
				fragment.OnViewCreated();
				fragment.OnActivityCreated(null);
			});
			return this;
		}

		/// <summary>Runs the transaction later on the UI thread, as the platform does.</summary>
		public int Commit()
		{
			Phone.Post(() => _steps.ForEach(step => step()));
			// Always 0 here, while the library returns the back stack entry id, or a negative
			// number when not added to the back stack.
			return 0;
		}
	}

	public class Fragment
	{
		public FragmentActivity Activity { get; internal set; }
		public View View { get; internal set; }

		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		internal virtual void OnViewCreated() { }
		public void StartActivity(Intent intent) { Activity.StartActivity(intent); }
	}

	/// <summary>Shows ListAdapter in the view's list (@android:id/list) and hands its clicks to OnListItemClick.</summary>
	public class ListFragment : Fragment
	{
		ListView _list;
		IListAdapter _adapter;

		public IListAdapter ListAdapter
		{
			get { return _adapter; }
			set { _adapter = value; if (_list != null) _list.Adapter = value; }
		}

		internal override void OnViewCreated()
		{
			_list = View.FindViewById<ListView>(Android.Resource.Id.List);
			_list.ItemClick += (sender, e) => OnListItemClick(_list, e.View, e.Position, e.Id);
		}

		public virtual void OnListItemClick(ListView l, View v, int position, long id) { }
	}

	public class NotificationCompat
	{
		public class Builder
		{
			readonly Android.App.Notification _notification = new Android.App.Notification();

			public Builder(Context context) { }
			public Builder SetAutoCancel(bool autoCancel) { _notification.AutoCancel = autoCancel; return this; }
			public Builder SetContentIntent(Android.App.PendingIntent intent) { _notification.ContentIntent = intent; return this; }
			public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
			public Builder SetContentText(string text) { _notification.Text = text; return this; }
			public Builder SetSmallIcon(int icon) { _notification.SmallIcon = icon; return this; }
			/// <summary>
			/// These four setters change nothing in this stub, unlike the library, which applies
			/// them to the notification.
			/// </summary>
			public Builder SetDefaults(int defaults) { return this; }
			public Builder SetPriority(int priority) { return this; }
			public Builder SetTicker(string tickerText) { return this; }
			public Builder SetLights(int argb, int onMs, int offMs) { return this; }
			public Android.App.Notification Build() { return _notification; }
		}
	}

	public class TaskStackBuilder
	{
		readonly List<Intent> _intents = new List<Intent>();

		public static TaskStackBuilder Create(Context context) { return new TaskStackBuilder(); }
		/// <summary>No activity of this app declares a parent, so there is nothing to add.</summary>
		public TaskStackBuilder AddParentStack(Java.Lang.Class sourceActivityClass) { return this; }
		public TaskStackBuilder AddNextIntent(Intent nextIntent) { _intents.Add(nextIntent); return this; }
		/// <summary>
		/// The request code is ignored here, while on Android it helps tell pending intents apart.
		/// </summary>
		public Android.App.PendingIntent GetPendingIntent(int requestCode, int flags) { return new Android.App.PendingIntent(_intents, flags); }
	}
}
