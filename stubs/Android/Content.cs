// Stand-in for Mono.Android's Android.Content, Android.Content.PM/Res, Android.OS, Android.Net,
// Android.Util, Android.Provider, Android.Runtime and Java.Lang: only the members this app calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AndroidHost;

namespace Android.Content
{
	public abstract class Context
	{
		public const string ConnectivityService = "connectivity";
		public const string LocationService = "location";
		public const string NotificationService = "notification";

		static readonly Locations.LocationManager _locationManager = new Locations.LocationManager();
		static readonly App.NotificationManager _notificationManager = new App.NotificationManager();

		/// <summary>
		/// In this stub BaseContext is the context itself, unlike Android, where a wrapper such as
		/// an activity returns the context it wraps.
		/// </summary>
		public Context BaseContext { get { return this; } }
		public Context ApplicationContext { get { return Phone.AppContext; } }
		public Res.Resources Resources { get { return new Res.Resources(); } }
		public PM.PackageManager PackageManager { get { return new PM.PackageManager(); } }

		public object GetSystemService(string name)
		{
			switch (name)
			{
				case ConnectivityService: return new Net.ConnectivityManager();
				case LocationService: return _locationManager;
				case NotificationService: return _notificationManager;
				default: return null;
			}
		}

		public virtual void StartActivity(Intent intent) { Phone.StartActivity(intent); }
		public void StartService(Intent intent) { Phone.StartService(intent); }
		public void SendBroadcast(Intent intent) { Phone.SendBroadcast(this, intent); }
		/// <summary>
		/// This stub always returns null; Android returns a matching sticky broadcast when one
		/// exists.
		/// </summary>
		public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { Phone.Register(receiver, filter); return null; }
		public void UnregisterReceiver(BroadcastReceiver receiver) { Phone.Unregister(receiver); }
	}

	[Flags]
	public enum ActivityFlags { ClearTask = 0x8000, NewTask = 0x10000000 }

	public class Intent
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionCall = "android.intent.action.CALL";

		public Intent() { Extras = new OS.Bundle(); }
		public Intent(string action) : this() { Action = action; }
		public Intent(string action, Net.Uri uri) : this(action) { Data = uri; }
		public Intent(Context context, Type type) : this() { Component = type; }

		public string Action { get; set; }
		public Net.Uri Data { get; private set; }
		public Type Component { get; private set; }
		public OS.Bundle Extras { get; private set; }
		public ActivityFlags Flags { get; private set; }

		public Intent SetData(Net.Uri uri) { Data = uri; return this; }
		public Intent SetAction(string action) { Action = action; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent PutExtra(string name, int value) { Extras.Put(name, value); return this; }
		public Intent PutExtra(string name, double value) { Extras.Put(name, value); return this; }
		public Intent PutExtra(string name, string value) { Extras.Put(name, value); return this; }
		public Intent PutExtras(OS.Bundle extras) { Extras.PutAll(extras); return this; }
		public int GetIntExtra(string name, int defaultValue) { return Extras.Get(name, defaultValue); }
		public double GetDoubleExtra(string name, double defaultValue) { return Extras.Get(name, defaultValue); }
		public string GetStringExtra(string name) { return Extras.GetString(name); }

		public override string ToString() { return string.Format("Intent {{ act={0} dat={1} }}", Action, Data); }
	}

	public abstract class BroadcastReceiver
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	public class IntentFilter
	{
		public IntentFilter(string action) { Action = action; }
		public string Action { get; private set; }
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; private set; }
	}

	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}
}

namespace Android.Content.Res
{
	public class Resources
	{
		/// <summary>Reads a value resource (values/colors.xml here) by its id.</summary>
		public string GetString(int id)
		{
			string name = Phone.ResourceName("Color", id);
			XElement values = XElement.Load(Path.Combine(Phone.ResourcesFolder, "values", "colors.xml"));
			// This stub reads only values/colors.xml and looks the id up among Color names, so any
			// other id fails. A missing name makes First throw InvalidOperationException, where
			// Android throws Resources.NotFoundException.
			return values.Elements("color").First(e => (string)e.Attribute("name") == name).Value;
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

	[Flags]
	public enum PackageInfoFlags { MatchDefaultOnly = 65536 }

	public class ResolveInfo { }

	public class PackageManager
	{
		/// <summary>One entry when an installed app takes the intent's URI scheme, else none.</summary>
		public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
		{
			// The flags argument is ignored in this stub.
			var list = new List<ResolveInfo>();
			if (Phone.Handles(intent))
				list.Add(new ResolveInfo());
			return list;
		}
	}
}

namespace Android.OS
{
	public interface IBinder { }

	public class Bundle
	{
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public void PutInt(string key, int value) { Put(key, value); }
		public void PutString(string key, string value) { Put(key, value); }
		public string GetString(string key) { object value; return _values.TryGetValue(key, out value) ? value as string : null; }

		internal void Put(string key, object value) { _values[key] = value; }
		internal void PutAll(Bundle other) { foreach (var pair in other._values) _values[pair.Key] = pair.Value; }
		internal T Get<T>(string key, T defaultValue) { object value; return _values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue; }
	}
}

namespace Android.Net
{
	public class Uri
	{
		readonly string _value;
		Uri(string value) { _value = value; }
		public static Uri Parse(string value) { return new Uri(value); }
		public string Scheme { get { int colon = _value.IndexOf(':'); return colon < 0 ? null : _value.Substring(0, colon); } }
		public override string ToString() { return _value; }
	}

	public class NetworkInfo
	{
		public bool IsConnected { get { return Phone.NetworkEnabled; } }
	}

	public class ConnectivityManager
	{
		public NetworkInfo ActiveNetworkInfo { get { return Phone.NetworkEnabled ? new NetworkInfo() : null; } }
	}
}

namespace Android.Util
{
	public static class Log
	{
		/// <summary>
		/// This stub discards the message and returns 0, unlike Android, which writes to the log
		/// and returns the number of bytes written.
		/// </summary>
		public static int Debug(string tag, string message) { return 0; }
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Assembly)]
	public class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
		public string FullName { get; private set; }
		public bool IsApplication { get; set; }
	}
}

namespace Android
{
	/// <summary>The platform's own resources (android.R).</summary>
	public static class Resource
	{
		public static class Id
		{
			public const int Content = 0x01020002;
			public const int List = 0x0102000a;
		}

		public static class Layout
		{
			public const int SimpleSpinnerItem = 0x01090008;
			public const int SimpleSpinnerDropDownItem = 0x01090009;
		}
	}
}

namespace Java.Lang
{
	public class Class
	{
		public Type Type { get; private set; }
		public static Class FromType(Type type) { return new Class { Type = type }; }
	}
}
