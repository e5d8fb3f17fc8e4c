/*
 * Reports whether the device can reach the network by asking the supplied ConnectivityManager for
 * its active network: true only when one exists and is connected, false when there is none.
 */
using Android.Net;

namespace LanteLor.Droid.Services
{
	/// <summary>
	/// Tells whether the device has a connected network.
	/// </summary>
	public class NetworkReachabilityService
	{
		ConnectivityManager _connectivityManager;

		public NetworkReachabilityService (ConnectivityManager connectivityManager)
		{
			this._connectivityManager = connectivityManager;
		}

		public bool IsReachable ()
		{
			NetworkInfo activeNetworkInfo = this._connectivityManager.ActiveNetworkInfo;
			return activeNetworkInfo != null && activeNetworkInfo.IsConnected;
		}
	}
}
