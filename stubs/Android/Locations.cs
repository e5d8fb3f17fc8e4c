// Stand-in for Mono.Android's Android.Locations: providers answer from the phone's GPS and network
// switches and its current fix (AndroidHost.Phone); only the members this app calls.
using System;
using System.Linq;
using Android.OS;
using AndroidHost;

namespace Android.Locations
{
	public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

	public interface ILocationListener
	{
		void OnLocationChanged(Location location);
		void OnProviderDisabled(string provider);
		void OnProviderEnabled(string provider);
		void OnStatusChanged(string provider, Availability status, Bundle extras);
	}

	public class Location
	{
		public Location(string provider) { Provider = provider; }
		public string Provider { get; private set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }

		/// <summary>Great-circle distance in metres.</summary>
		public float DistanceTo(Location dest)
		{
			double toRad = Math.PI / 180;
			double dLat = (dest.Latitude - Latitude) * toRad, dLon = (dest.Longitude - Longitude) * toRad;
			double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Latitude * toRad) * Math.Cos(dest.Latitude * toRad) * Math.Pow(Math.Sin(dLon / 2), 2);
			// This stub uses a sphere of radius 6371000 m, so results differ slightly from
			// Android, which measures on the WGS84 ellipsoid.
			return (float)(2 * 6371000 * Math.Asin(Math.Sqrt(a)));
		}
	}

	public class LocationManager
	{
		public const string GpsProvider = "gps";
		public const string NetworkProvider = "network";

		internal static bool Enabled(string provider) { return provider == GpsProvider ? Phone.GpsEnabled : Phone.NetworkEnabled; }

		public bool IsProviderEnabled(string provider) { return Enabled(provider); }

		public Location GetLastKnownLocation(string provider)
		{
			if (!Enabled(provider) || Phone.Fix == null)
				return null;
			return new Location(provider) { Latitude = Phone.Fix.Latitude, Longitude = Phone.Fix.Longitude };
		}

		public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
		{
			// This stub ignores minTime and minDistance, which Android uses to space out updates.
			lock (Phone.LocationListeners)
				if (!Phone.LocationListeners.Any(l => l.Key == provider && l.Value == listener))
					Phone.LocationListeners.Add(new System.Collections.Generic.KeyValuePair<string, ILocationListener>(provider, listener));
		}

		public void RemoveUpdates(ILocationListener listener)
		{
			lock (Phone.LocationListeners)
				Phone.LocationListeners.RemoveAll(l => l.Value == listener);
		}
	}
}
