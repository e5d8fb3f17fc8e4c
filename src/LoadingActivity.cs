/*
 * Launcher splash screen that shows a themed background and logo, then uses a three-second timer
 * to decide whether to open the home screen or the login screen. The decision in t_Elapsed
 * combines network reachability with the locally stored profile. When online, a logged-in profile
 * is checked again with the web service before the home screen opens. Each outcome either
 * registers or unregisters push notifications and finishes this activity.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.OS;
using Android.Content.PM;
using LanteLor.Shared.Entities;
using LanteLor.Droid.Utils;
using System.Timers;
using LanteLor.Shared.WebServices;
using LanteLor.Shared.Managers;
using LanteLor.Shared.Utilities;
using LanteLor.Droid.Services;
using Android.Net;

namespace LanteLor.Droid
{
	[Activity(Label = "Rewards", MainLauncher = true, Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
	public class LoadingActivity : BaseActivity
	{
		/// <summary>
		/// Started in OnCreate and stopped on its first Elapsed, so the routing runs once per
		/// launch.
		/// </summary>
		System.Timers.Timer _timer;
		IProfileManager _profileManager;
		Configurations _appConfigurations;

		public LoadingActivity () : base(withLoginCheck: false)
		{
			this._profileManager = new ProfileManager ();
			this._appConfigurations = LanteLor.Shared.Utilities.Configurations.Instance;
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.activity_loading);
			base.OnCreateMenu ();

			FrameLayout backgroundLayout = base.FindViewById <FrameLayout>(Resource.Id.loading_layout);
			backgroundLayout.SetBackgroundColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardViewBackgroundColor));

			ImageView loadingLogo = base.FindViewById<ImageView>(Resource.Id.loading_logo);		
			loadingLogo.SetImageResource(ResourceLoader.GetResourceIdByName(AppConfigurations.LoadingLogo));

			_timer = new System.Timers.Timer();
			// 3000 ms is the splash delay before routing.
			_timer.Interval = 3000;
			_timer.Elapsed += new ElapsedEventHandler (t_Elapsed);
			_timer.Start ();
		}

		protected void t_Elapsed(object sender, ElapsedEventArgs e)
		{
			// System.Timers.Timer repeats by default (AutoReset), so stopping here keeps a later
			// tick from routing again and opening a second screen.
			_timer.Stop ();
			this._appConfigurations.GpsEnabledCheck = false;

			var profile = this._profileManager.GetCurrentLoggedProfile ();
			var systemService = (ConnectivityManager) GetSystemService (Android.Content.Context.ConnectivityService);
			var checker = new NetworkReachabilityService (systemService);
			bool bIsReachable = checker.IsReachable ();

			// Online, a logged-in profile must also pass VerifyAccessByCardCodeNLastName. Offline,
			// a stored logged-in profile goes straight to home without any server check.
			if (bIsReachable) {

				if (profile != null && profile.IsLoggedIn)
				{
					// Result blocks until the request completes. Elapsed runs on a thread-pool
					// thread, not the UI thread.
					JsonRequestResult<Shared.Entities.Profile> jsonRequestResult = WebService.Instance.VerifyAccessByCardCodeNLastName (profile).Result;

					if (jsonRequestResult.Success)
					{
						PushNotificationRegister.RegisterOnGcm (this.BaseContext);
						CheckApplicationStatus (profile : profile);
						ShowHome ();
					}
					else
					{
						ShowLogin ();
						PushNotificationRegister.UnregisterOnGcm (this.BaseContext);
					}
				}
				else
				{
					ShowLogin ();
					PushNotificationRegister.UnregisterOnGcm (this.BaseContext);
				}
			} else {

				if (profile != null && profile.IsLoggedIn)
				{
					PushNotificationRegister.RegisterOnGcm (this.BaseContext);
					CheckApplicationStatus (profile : profile);
					ShowHome ();
				}
				else
				{
					ShowLogin ();
					PushNotificationRegister.UnregisterOnGcm (this.BaseContext);
				}
			}
		}

		private void ShowLogin()
		{
			Intent loginIntent = new Intent (this, typeof(LoginActivity));
			this.StartActivity (loginIntent);
			// Finish removes the splash from the back stack, so Back from login or home does not
			// return to it.
			Finish ();
		}

		private void CheckApplicationStatus(Shared.Entities.Profile profile)
		{
			StartService (new Intent (this, typeof(InitService)));
		}

		private void ShowHome()
		{
			Intent loginIntent = new Intent (this, typeof(HomeActivity));
			this.StartActivity (loginIntent);
			Finish ();
		}
	}
}
