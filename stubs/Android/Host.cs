// Stand-in for the phone itself (no Android device or emulator here): the UI thread, the activity
// stack, services, broadcasts, the status bar and the switches a user or test flips (GPS, network,
// installed apps, camera). Used by stubs/Device and by the tests; not part of the Android API.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Locations;

namespace AndroidHost
{
	public static class Phone
	{
		static BlockingCollection<Action> _queue;
		static Thread _uiThread;
		static int _pending;
		static readonly Dictionary<Type, Service> _services = new Dictionary<Type, Service>();
		static readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> _receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();
		static Dictionary<string, Dictionary<string, int>> _resources;

		public static Assembly App { get; private set; }
		public static Context AppContext { get; private set; }
		public static List<Activity> Activities { get; } = new List<Activity>();
		public static Activity Top { get { lock (Activities) return Activities.LastOrDefault(); } }
		/// <summary>What the member was told or shown: "TOAST: ", "DIALOG: ", "OPEN: ", "NOTIFICATION n: ", "CRASH: ".</summary>
		public static List<string> Events { get; } = new List<string>();
		public static SortedDictionary<int, Notification> StatusBar { get; } = new SortedDictionary<int, Notification>();
		public static AlertDialog Dialog { get; internal set; }

		public static bool GpsEnabled { get; set; } = true;
		public static bool NetworkEnabled { get; set; } = true;
		public static Location Fix { get; set; }
		public static HashSet<string> Schemes { get; } = new HashSet<string> { "http", "https", "tel" };
		public static string CameraFormat { get; set; }
		public static string CameraText { get; set; }
		public static bool GcmRegistered { get; internal set; }
		public static Android.Views.SurfaceOrientation Rotation { get; internal set; }
		internal static readonly List<KeyValuePair<string, ILocationListener>> LocationListeners = new List<KeyValuePair<string, ILocationListener>>();

		public static string ResourcesFolder { get { return Path.Combine(System.AppContext.BaseDirectory, "Resources"); } }

		/// <summary>Installs the app (the assembly holding the ResourceDesignerAttribute) and starts its MainLauncher activity.</summary>
		public static void Start(Assembly app)
		{
			App = app;
			_resources = new Dictionary<string, Dictionary<string, int>>();
			var designer = app.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
			foreach (Type kind in app.GetType(designer.FullName).GetNestedTypes())
				_resources[kind.Name] = kind.GetFields().ToDictionary(f => f.Name, f => (int)f.GetValue(null));
			_queue = new BlockingCollection<Action>();
			_uiThread = new Thread(Loop) { IsBackground = true, Name = "main" };
			_uiThread.Start();
			Type launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			Run(() => { AppContext = new Application(); StartActivity(new Intent(AppContext, launcher)); });
		}

		/// <summary>Stops the phone and forgets all its state, so a test can start the app again.</summary>
		public static void Stop()
		{
			WaitIdle();
			if (_queue != null)
				_queue.CompleteAdding();
			_uiThread?.Join();
			_queue = null;
			lock (Activities) Activities.Clear();
			lock (Events) Events.Clear();
			StatusBar.Clear(); _services.Clear(); _receivers.Clear(); LocationListeners.Clear();
			Dialog = null; Fix = null; GpsEnabled = true; NetworkEnabled = true; GcmRegistered = false;
			Schemes.Clear(); Schemes.UnionWith(new[] { "http", "https", "tel" });
			CameraFormat = null; CameraText = null; Rotation = Android.Views.SurfaceOrientation.Rotation0;
		}

		static void Loop()
		{
			var queue = _queue;
			SynchronizationContext.SetSynchronizationContext(new UiContext());
			foreach (Action action in queue.GetConsumingEnumerable())
			{
				try { action(); }
				catch (Exception e) { Record("CRASH: " + e.GetType().Name + ": " + e.Message); }
				finally { Interlocked.Decrement(ref _pending); }
			}
		}

		class UiContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) { Phone.Post(() => d(state)); }
			public override void Send(SendOrPostCallback d, object state) { Phone.Run(() => d(state)); }
			public override void OperationStarted() { Interlocked.Increment(ref _pending); }
			public override void OperationCompleted() { Interlocked.Decrement(ref _pending); }
		}

		public static bool OnUiThread { get { return Thread.CurrentThread == _uiThread; } }

		/// <summary>Queues work for the UI thread; dropped once the phone is stopped.</summary>
		public static void Post(Action action)
		{
			var queue = _queue;
			if (queue == null || queue.IsAddingCompleted)
				return;
			Interlocked.Increment(ref _pending);
			queue.Add(action);
		}

		/// <summary>Runs the action on the UI thread (at once when the phone is off), then waits until the phone is idle.</summary>
		public static void Run(Action action)
		{
			if (OnUiThread || _queue == null) { action(); return; }
			Post(action);
			WaitIdle();
		}

		/// <summary>Work off the UI thread (an IntentService, a GCM message) that the phone waits for.</summary>
		internal static void Background(Action action)
		{
			Interlocked.Increment(ref _pending);
			Task.Run(() =>
			{
				try { action(); }
				catch (Exception e) { Record("CRASH: " + e.GetType().Name + ": " + e.Message); }
				finally { Interlocked.Decrement(ref _pending); }
			});
		}

		/// <summary>Waits until no UI work, async handler or background service work is left.</summary>
		public static void WaitIdle(int timeoutMs = 15000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
			int quiet = 0;
			while (quiet < 3 && DateTime.Now < end)
			{
				quiet = Volatile.Read(ref _pending) == 0 ? quiet + 1 : 0;
				Thread.Sleep(10);
			}
		}

		/// <summary>Waits (idle, then polling) until the condition holds; false on timeout.</summary>
		public static bool WaitFor(Func<bool> condition, int timeoutMs = 10000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
			while (DateTime.Now < end)
			{
				WaitIdle();
				if (condition())
				{
					// Work posted meanwhile (a screen still being built) is let finish first.
					WaitIdle();
					if (condition())
						return true;
				}
				Thread.Sleep(50);
			}
			return false;
		}

		internal static void Record(string line)
		{
			lock (Events) Events.Add(line);
		}

		internal static int ResourceId(string kind, string name)
		{
			int value;
			return _resources[kind].TryGetValue(name, out value) ? value : 0;
		}

		internal static string ResourceName(string kind, int value)
		{
			return _resources[kind].FirstOrDefault(p => p.Value == value).Key;
		}

		/// <summary>The view id of a name in the app's Resource.Id, or "list"/"content" of the platform.</summary>
		public static int IdOf(string name)
		{
			if (name == "list") return Android.Resource.Id.List;
			if (name == "content") return Android.Resource.Id.Content;
			return ResourceId("Id", name);
		}

		public static string NameOfId(int id)
		{
			if (id == Android.Resource.Id.List) return "list";
			if (id == Android.Resource.Id.Content) return "content";
			return ResourceName("Id", id);
		}

		internal static XElement Layout(int layoutId)
		{
			string name = ResourceName("Layout", layoutId);
			return XElement.Load(Path.Combine(ResourcesFolder, "layout", name + ".axml"));
		}

		// Activities

		internal static void StartActivity(Intent intent)
		{
			if (intent.Component == null)
			{
				if (!Handles(intent))
					throw new ActivityNotFoundException("No Activity found to handle " + intent);
				Record(string.Format("OPEN: {0} {1}", intent.Action, intent.Data));
				return;
			}
			if ((intent.Flags & ActivityFlags.ClearTask) != 0)
				foreach (Activity activity in Activities.ToArray())
					activity.Finish();
			Post(() => Launch(intent.Component, intent, Activities.Count));
		}

		internal static bool Handles(Intent intent)
		{
			if (intent.Action == Android.Provider.Settings.ActionLocationSourceSettings)
				return true;
			return intent.Data != null && Schemes.Contains(intent.Data.Scheme);
		}

		static void Launch(Type type, Intent intent, int position)
		{
			Activity previous = Top;
			var activity = (Activity)Activator.CreateInstance(type);
			activity.Intent = intent;
			lock (Activities) Activities.Insert(Math.Min(position, Activities.Count), activity);
			if (previous != null && previous.Resumed && Top == activity)
				previous.PerformPause();
			activity.PerformCreate();
			if (!activity.IsFinishing && Top == activity)
				activity.PerformResume();
		}

		internal static void Finish(Activity activity)
		{
			Post(() =>
			{
				if (!Activities.Contains(activity))
					return;
				if (activity.Resumed)
					activity.PerformPause();
				activity.PerformDestroy();
				lock (Activities) Activities.Remove(activity);
				Activity top = Top;
				if (top != null && !top.Resumed && !top.IsFinishing)
					top.PerformResume();
			});
		}

		public static void Back()
		{
			Run(() => { if (Top != null) Top.OnBackPressed(); });
		}

		/// <summary>Turns the phone; a screen not locked to portrait is created again.</summary>
		public static void Rotate()
		{
			Run(() =>
			{
				Rotation = Rotation == Android.Views.SurfaceOrientation.Rotation0 ? Android.Views.SurfaceOrientation.Rotation90 : Android.Views.SurfaceOrientation.Rotation0;
				Activity top = Top;
				if (top == null || top.GetType().GetCustomAttribute<ActivityAttribute>()?.ScreenOrientation == Android.Content.PM.ScreenOrientation.Portrait)
					return;
				int position = Activities.IndexOf(top);
				top.PerformPause();
				top.PerformDestroy();
				lock (Activities) Activities.Remove(top);
				Launch(top.GetType(), top.Intent, position);
			});
		}

		// Services and broadcasts

		internal static void StartService(Intent intent)
		{
			Post(() =>
			{
				Service service;
				if (!_services.TryGetValue(intent.Component, out service))
				{
					service = (Service)Activator.CreateInstance(intent.Component);
					_services[intent.Component] = service;
					service.OnCreate();
				}
				service.OnStartCommand(intent, StartCommandFlags.None, _services.Count);
			});
		}

		internal static void Register(BroadcastReceiver receiver, IntentFilter filter)
		{
			lock (_receivers) _receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
		}

		internal static void Unregister(BroadcastReceiver receiver)
		{
			lock (_receivers) _receivers.RemoveAll(r => r.Key == receiver);
		}

		internal static void SendBroadcast(Context context, Intent intent)
		{
			Post(() =>
			{
				List<KeyValuePair<BroadcastReceiver, IntentFilter>> receivers;
				lock (_receivers) receivers = _receivers.Where(r => r.Value.Action == intent.Action).ToList();
				foreach (var receiver in receivers)
					receiver.Key.OnReceive(context, intent);
			});
		}

		// What the user does besides tapping views

		public static void AnswerDialog(bool yes)
		{
			Run(() => { if (Dialog != null) Dialog.Answer(yes); });
		}

		/// <summary>A new fix; it is what both providers report and is handed to the listeners of the enabled ones.</summary>
		public static void SetLocation(double latitude, double longitude)
		{
			Run(() =>
			{
				Fix = new Location(LocationManager.GpsProvider) { Latitude = latitude, Longitude = longitude };
				List<ILocationListener> listeners;
				lock (LocationListeners)
					listeners = LocationListeners.Where(l => LocationManager.Enabled(l.Key)).Select(l => l.Value).Distinct().ToList();
				foreach (ILocationListener listener in listeners)
					listener.OnLocationChanged(Fix);
			});
		}

		/// <summary>A GCM message; it reaches the app's GcmServiceBase only while the app is registered.</summary>
		public static bool Push(string title, string message, string content, string barcode)
		{
			if (!GcmRegistered)
				return false;
			Intent intent = new Intent(Gcm.Client.GcmServiceBase.ActionReceive);
			intent.PutExtra("title", title).PutExtra("message", message).PutExtra("content", content).PutExtra("barcode", barcode);
			Gcm.Client.GcmServiceBase.Deliver(intent);
			WaitIdle();
			return true;
		}

		/// <summary>Taps the status-bar notification posted under this id.</summary>
		public static void OpenNotification(int id)
		{
			Run(() =>
			{
				Notification notification;
				if (!StatusBar.TryGetValue(id, out notification))
					return;
				if (notification.AutoCancel)
					StatusBar.Remove(id);
				notification.ContentIntent?.Send();
			});
		}
	}
}
