// Stand-in for the GCM client component (Gcm.Client): registration is a switch of the phone, and a
// message pushed through AndroidHost.Phone.Push reaches the app's GcmServiceBase while registered.
using System;
using System.Linq;
using Android.App;
using Android.Content;
using AndroidHost;

namespace Gcm.Client
{
	public static class GcmClient
	{
		public static void Register(Context context, params string[] senderIds)
		{
			// Registration succeeds at once here and never reaches OnError, unlike the real
			// client, which asks the GCM servers and may report an error.
			Phone.GcmRegistered = true;
			GcmServiceBase.Deliver(new Intent(GcmServiceBase.ActionRegistration).PutExtra("registration_id", "device-" + string.Join(",", senderIds)));
		}

		public static void UnRegister(Context context)
		{
			if (!Phone.GcmRegistered)
				return;
			Phone.GcmRegistered = false;
			GcmServiceBase.Deliver(new Intent(GcmServiceBase.ActionUnregistration));
		}
	}

	public abstract class GcmServiceBase : IntentService
	{
		internal const string ActionReceive = "com.google.android.c2dm.intent.RECEIVE";
		internal const string ActionRegistration = "com.google.android.c2dm.intent.REGISTRATION";
		internal const string ActionUnregistration = "com.google.android.c2dm.intent.UNREGISTRATION";

		protected GcmServiceBase(params string[] senderIds) { }

		/// <summary>Starts the app's GcmServiceBase with the intent.</summary>
		internal static void Deliver(Intent intent)
		{
			Type service = Phone.App.GetTypes().FirstOrDefault(t => t.IsSubclassOf(typeof(GcmServiceBase)) && !t.IsAbstract);
			if (service != null)
				Phone.AppContext.StartService(new Intent(Phone.AppContext, service).PutExtras(intent.Extras).SetAction(intent.Action));
		}

		protected override void OnHandleIntent(Intent intent)
		{
			if (intent.Action == ActionReceive)
				OnMessage(this, intent);
			else if (intent.Action == ActionRegistration)
				OnRegistered(this, intent.GetStringExtra("registration_id"));
			else
				OnUnRegistered(this, null);
		}

		protected abstract void OnMessage(Context context, Intent intent);
		protected abstract void OnRegistered(Context context, string registrationId);
		protected abstract void OnUnRegistered(Context context, string registrationId);
		protected abstract void OnError(Context context, string errorId);
	}
}
