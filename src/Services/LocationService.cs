/*
 * Runs in the background and receives location fixes from both the GPS and network providers. When
 * location notifications are enabled, each fix looks up the nearest stored store. If that store is
 * within the configured check-in range and not yet notified, a status-bar notification is posted
 * for it. Notified store ids live only in memory, so a new service instance can notify the same
 * stores again.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using LanteLor.Shared.Managers;
using LanteLor.Shared.Utilities;
using LanteLor.Droid.Factories;

namespace LanteLor.Droid.Services
{
	/// <summary>
	/// Follows the device position and tells, once per store, when the member is near one.
	/// </summary>
	[Service]
	public class LocationService : Service, ILocationListener
	{
		LocationManager _locationManager;
		Configurations _appConfigurations;
		IStoreManager _storeManager;
		ISettingsManager _settingsManager;
		/// <summary>
		/// Store ids this instance has already notified; the set is never cleared while the
		/// instance lives.
		/// </summary>
		HashSet<int> _notifiedStoreIds;

		public LocationService ()
		{
			this._appConfigurations = Configurations.Instance;
			this._storeManager = new StoreManager ();
			this._settingsManager = new SettingsManager ();
			this._notifiedStoreIds = new HashSet<int> ();
		}

		/// <summary>
		/// Sticky, so the system starts the service again if it is stopped.
		/// </summary>
		public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
		{
			// Guards against repeated StartService calls, such as the one made by InitService,
			// registering the listener twice.
			if (this._locationManager == null)
			{
				this._locationManager = (LocationManager)this.GetSystemService (Context.LocationService);
				this._locationManager.RequestLocationUpdates (LocationManager.GpsProvider, this._appConfigurations.LocationServiceGpsUpdateInterval, this._appConfigurations.LocationServiceGpsUpdateDistance, this);
				this._locationManager.RequestLocationUpdates (LocationManager.NetworkProvider, this._appConfigurations.LocationServiceGpsUpdateInterval, this._appConfigurations.LocationServiceGpsUpdateDistance, this);
			}

			return StartCommandResult.Sticky;
		}

		public override IBinder OnBind (Intent intent)
		{
			return null;
		}

		/// <summary>
		/// The nearest store within the check-in range is notified, only the first time.
		/// </summary>
		public void OnLocationChanged (Location location)
		{
			if (location == null || !this._settingsManager.GetCurrentSettings ().LocationNotificationEnabled)
			{
				return;
			}

			var store = this._storeManager.GetNearestStore (location.Latitude, location.Longitude);
			// Only the nearest store is considered: if it was already notified, a farther store
			// that is also in range is not checked.
			if (store == null || this._notifiedStoreIds.Contains (store.Id))
			{
				return;
			}

			double distance = StoreManager.GetDistance (location.Latitude, location.Longitude, store.Latitude, store.Longitude);
			if (distance <= this._appConfigurations.StoreLocatorDetailsCheckinRange)
			{
				// A store is marked only when in range, so a nearest store first seen too far away
				// can still be notified once the member comes within the range, edge included.
				this._notifiedStoreIds.Add (store.Id);
				NotificationFactory.CreateLocationNotification (this, NotificationService, store.Name, string.Format (this._appConfigurations.LocationNotificationMessage, store.Name), store.Id);
			}
		}

		public void OnProviderDisabled (string provider)
		{
		}

		public void OnProviderEnabled (string provider)
		{
		}

		public void OnStatusChanged (string provider, Availability status, Bundle extras)
		{
		}
	}
}
