using System.Collections.Generic;
using Android.App;
using Android.Content;
using LanteLor.Shared.Entities;
using LanteLor.Shared.Managers;
using LanteLor.Shared.WebServices;

namespace LanteLor.Droid.Services
{
	/// <summary>
	/// Downloads countries and stores into the local database, then starts the location service.
	/// </summary>
	[Service]
	public class InitService : IntentService
	{
		public InitService () : base ("InitService")
		{
		}

		/// <summary>
		/// Runs on the service's worker thread, so the blocking .Result calls are safe here; a
		/// failed download keeps the lists already stored.
		/// </summary>
		protected override void OnHandleIntent (Intent intent)
		{
			JsonRequestResult<List<Country>> countriesResult = WebService.Instance.GetCountries ().Result;
			if (countriesResult.Success && countriesResult.Result != null)
			{
				ICountryManager countryManager = new CountryManager ();
				countryManager.SaveCountries (countriesResult.Result);
			}

			JsonRequestResult<List<Store>> storesResult = WebService.Instance.GetStores ().Result;
			if (storesResult.Success && storesResult.Result != null)
			{
				IStoreManager storeManager = new StoreManager ();
				storeManager.SaveStores (storesResult.Result);
			}

			this.StartService (new Intent (this, typeof(LocationService)));
		}
	}
}
