// Stand-in for Mono.Android's Android.App: activities, services, fragments, dialogs and
// notifications, only the members this app calls, run by the console phone (AndroidHost.Phone).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidHost;

namespace Android.App
{
	/// <summary>
	/// Imitates Android.App for the console phone: activities, services, dialogs and notifications
	/// go through Phone, which records dialogs and notifications and holds the current dialog and
	/// the status bar.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Theme { get; set; }
		public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ServiceAttribute : Attribute { }

	public class Application : Context
	{
		public static Context Context { get { return Phone.AppContext; } }
	}

	public class Activity : Context
	{
		readonly FrameLayout _content;
		readonly FragmentManager _fragmentManager = new FragmentManager();

		public Activity()
		{
			_content = new FrameLayout(this) { Id = Android.Resource.Id.Content };
		}

		public Intent Intent { get; set; }
		public bool IsFinishing { get; private set; }
		internal bool Resumed { get; private set; }
		public FrameLayout ContentView { get { return _content; } }
		public FragmentManager FragmentManager { get { return _fragmentManager; } }
		public LayoutInflater LayoutInflater { get { return LayoutInflater.From(this); } }
		public string LocalClassName { get { return GetType().Name; } }
		public IWindowManager WindowManager { get { return Display.Window; } }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnDestroy() { }
		public virtual void OnBackPressed() { Finish(); }

		internal void PerformCreate() { OnCreate(null); }
		internal void PerformResume() { Resumed = true; OnResume(); }
		internal void PerformPause() { Resumed = false; OnPause(); }
		internal void PerformDestroy() { OnDestroy(); }

		public void SetContentView(int layoutResId)
		{
			_content.RemoveAllViews();
			_content.AddView(LayoutInflater.Inflate(layoutResId, null));
		}

		public void AddContentView(View view, ViewGroup.LayoutParams parameters) { _content.AddView(view); }
		public T FindViewById<T>(int id) where T : View { return _content.FindViewById<T>(id); }

		public void Finish()
		{
			IsFinishing = true;
			Phone.Finish(this);
		}

		/// <summary>
		/// Does nothing here, while Android uses the two resources as the enter and exit animations
		/// of the next transition.
		/// </summary>
		public void OverridePendingTransition(int enterAnim, int exitAnim) { }
	}

	public class Fragment { }

	public class FragmentManager
	{
		readonly Dictionary<int, Fragment> _fragments = new Dictionary<int, Fragment>();

		internal void Add(int id, Fragment fragment) { _fragments[id] = fragment; }
		public Fragment FindFragmentById(int id) { Fragment fragment; return _fragments.TryGetValue(id, out fragment) ? fragment : null; }
		public T FindFragmentById<T>(int id) where T : Fragment { return (T)FindFragmentById(id); }
	}

	public enum StartCommandFlags { None = 0 }
	public enum StartCommandResult { NotSticky = 2, Sticky = 1 }

	public abstract class Service : Context
	{
		public virtual void OnCreate() { }
		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) { return StartCommandResult.Sticky; }
		public abstract IBinder OnBind(Intent intent);
	}

	/// <summary>Handles each start on a worker thread, one after the other.</summary>
	public abstract class IntentService : Service
	{
		readonly object _lock = new object();

		protected IntentService() { }
		protected IntentService(string name) { }

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			Phone.Background(() => { lock (_lock) OnHandleIntent(intent); });
			return StartCommandResult.NotSticky;
		}

		public override IBinder OnBind(Intent intent) { return null; }
		protected abstract void OnHandleIntent(Intent intent);
	}

	public class Dialog
	{
		public bool Showing { get; protected set; }
		public virtual void Show() { Showing = true; }
		public void Hide() { Showing = false; }
		public void Dismiss() { Showing = false; }
	}

	public class AlertDialog : Dialog
	{
		internal string Title, Message, YesLabel, NoLabel;
		internal EventHandler<DialogClickEventArgs> Yes, No;

		public override void Show()
		{
			base.Show();
			Phone.Dialog = this;
			Phone.Record(string.Format("DIALOG: {0} [{1}/{2}]", Message, YesLabel, NoLabel));
		}

		/// <summary>
		/// Android dismisses a dialog when one of its buttons is clicked, but here Showing stays
		/// true unless the handler dismisses it, and Phone.Dialog is then kept.
		/// </summary>
		internal void Answer(bool yes)
		{
			EventHandler<DialogClickEventArgs> handler = yes ? Yes : No;
			if (handler != null)
				handler(this, new DialogClickEventArgs(yes ? -1 : -2));
			if (Phone.Dialog == this && !Showing)
				Phone.Dialog = null;
		}

		public class Builder
		{
			readonly AlertDialog _dialog = new AlertDialog();

			public Builder(Context context) { }
			public Builder SetTitle(string title) { _dialog.Title = title; return this; }
			public Builder SetMessage(string message) { _dialog.Message = message; return this; }
			/// <summary>
			/// The argument is ignored here, while Android uses it to decide whether back or a
			/// touch outside closes the dialog.
			/// </summary>
			public Builder SetCancelable(bool cancelable) { return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.YesLabel = text; _dialog.Yes = handler; return this; }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.NoLabel = text; _dialog.No = handler; return this; }
			public AlertDialog Create() { return _dialog; }
		}
	}

	public class ProgressDialog : Dialog
	{
		public string Title { get; private set; }
		public string Message { get; private set; }

		public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
		{
			var dialog = new ProgressDialog { Title = title, Message = message };
			dialog.Show();
			return dialog;
		}
	}

	public class Notification
	{
		public string Title { get; internal set; }
		public string Text { get; internal set; }
		public int SmallIcon { get; internal set; }
		public bool AutoCancel { get; internal set; }
		public PendingIntent ContentIntent { get; internal set; }
	}

	public class NotificationManager
	{
		public void Notify(int id, Notification notification)
		{
			Phone.StatusBar[id] = notification;
			Phone.Record(string.Format("NOTIFICATION {0}: {1} | {2}", id, notification.Title, notification.Text));
		}
	}

	public enum NotificationDefaults { Sound = 1 }

	[Flags]
	public enum PendingIntentFlags { OneShot = 0x40000000, UpdateCurrent = 0x08000000 }

	public class PendingIntent
	{
		readonly List<Intent> _intents;
		bool _oneShot, _sent;

		internal PendingIntent(List<Intent> intents, int flags)
		{
			_intents = intents;
			_oneShot = (flags & (int)PendingIntentFlags.OneShot) != 0;
		}

		/// <summary>Starts the intents' activities, as from the status bar; a one-shot intent only once.</summary>
		public void Send()
		{
			// A spent one-shot intent returns silently here, while Android's Send throws
			// PendingIntent.CanceledException.
			if (_oneShot && _sent)
				return;
			_sent = true;
			foreach (Intent intent in _intents)
				Phone.AppContext.StartActivity(intent);
		}
	}
}
