// Jobs 6-8: store locator, map and store details; the distance, paging and check-in rules.
using System.Linq;
using Android.Gms.Maps;
using Android.Views;
using Android.Widget;
using AndroidHost;
using LanteLor.Droid;
using LanteLor.Droid.Adapters;
using LanteLor.Shared.Entities;
using Xunit;

namespace LanteLor.Tests
{
	public class StoreTests : PhoneTest
	{
		void OpenStoreLocator()
		{
			LogIn();
			Tap("home_store_locator_button");
			WaitFor<StoreLocatorActivity>();
		}

		[Fact]
		public void StoresAreListedByDistanceAndFilteredByCountry()
		{
			// The position is set before opening, so the list is in distance order from its first
			// load.
			Phone.SetLocation(DuomoLatitude, DuomoLongitude);
			OpenStoreLocator();
			// All 8 stores are listed, nearest first. The nearest distance is in metres and the
			// farthest in kilometres, each with at most one decimal.
			Assert.Equal(8, Rows("StoreLocatorStoreList", "tvStoreName").Count);
			Assert.Equal("LanteLor Milano Duomo", Rows("StoreLocatorStoreList", "tvStoreName")[0]);
			Assert.Equal("LanteLor Nizza", Rows("StoreLocatorStoreList", "tvStoreName")[7]);
			Assert.Matches(@"^\d+(\.\d)? m$", Rows("StoreLocatorStoreList", "tvStoreDistance")[0]);
			Assert.Matches(@"^\d+(\.\d)? km$", Rows("StoreLocatorStoreList", "tvStoreDistance")[7]);

			Spinner countries = Find<Spinner>("CountryFilterSpinner");
			// Entry 0 of the spinner is the config's filter label, and selecting it brings back
			// all 8 stores. The country is found by its text, not by its position.
			Assert.Equal(Config.StoreLocatorCountryFilter, countries.Adapter.GetItem(0).ToString());
			Item("CountryFilterSpinner", Enumerable.Range(0, countries.Count).First(i => countries.Adapter.GetItem(i).ToString() == "Svizzera"));
			// The filtered list keeps only that country's two stores, still in distance order.
			Assert.Equal(new[] { "LanteLor Mendrisio", "LanteLor Lugano" }, Rows("StoreLocatorStoreList", "tvStoreName"));
			Item("CountryFilterSpinner", 0);
			Assert.Equal(8, Rows("StoreLocatorStoreList", "tvStoreName").Count);
		}

		[Fact]
		public void WithoutGpsStoresAreByNameAndTheGpsDialogShowsOnce()
		{
			// With GPS off and a page size of 3, rows are sorted by name and every distance label
			// is hidden.
			Phone.GpsEnabled = false;
			Config.StoreLocatorPagedItems = 3;
			OpenStoreLocator();
			Assert.Equal(new[] { "LanteLor Bergamo", "LanteLor Lugano", "LanteLor Mendrisio" }, Rows("StoreLocatorStoreList", "tvStoreName"));
			Assert.All(Rows("StoreLocatorStoreList", "tvStoreDistance"), distance => Assert.Null(distance));
			// Scrolling to the last loaded row fetches the next 3 rows, making 6.
			Phone.Run(() => Find<ListView>("StoreLocatorStoreList").ScrollTo(2));
			Assert.Equal(6, Rows("StoreLocatorStoreList", "tvStoreName").Count);
			// The GPS dialog is logged once despite the extra page load, and answering yes opens
			// the location settings.
			Assert.Single(Events("DIALOG: " + Config.GpsProviderEnableMessage));
			Phone.AnswerDialog(true);
			Assert.Equal(new[] { "OPEN: android.settings.LOCATION_SOURCE_SETTINGS " }, Events("OPEN"));
		}

		[Fact]
		public void ScrollingNearTheEndLoadsTheNextPage()
		{
			Phone.SetLocation(DuomoLatitude, DuomoLongitude);
			// With a page size of 3, scrolling to row 2 and then row 5 loads pages two and three:
			// 3 + 3 + 2 rows make up the server's 8 stores. Names are compared sorted, so order is
			// not tested here.
			Config.StoreLocatorPagedItems = 3;
			OpenStoreLocator();
			Assert.Equal(3, Rows("StoreLocatorStoreList", "tvStoreName").Count);
			Phone.Run(() => Find<ListView>("StoreLocatorStoreList").ScrollTo(2));
			Phone.Run(() => Find<ListView>("StoreLocatorStoreList").ScrollTo(5));
			Assert.Equal(Server.Data.Stores.Select(s => s.Name).OrderBy(n => n), Rows("StoreLocatorStoreList", "tvStoreName").OrderBy(n => n));
		}

		[Fact]
		public void MapShowsEveryStoreAroundTheMember()
		{
			Phone.SetLocation(DuomoLatitude, DuomoLongitude);
			OpenStoreLocator();
			Tap("StoreLocatorShowMapIcon");
			WaitFor<MapActivity>();
			// The map gets one marker per store (8) and is centred exactly on the member's
			// position.
			GoogleMap map = Find<MapView>("map").Map;
			Assert.Equal(8, map.Markers.Count);
			Assert.Equal(DuomoLatitude, map.CameraPosition.Target.Latitude);
			Assert.Equal(DuomoLongitude, map.CameraPosition.Target.Longitude);
		}

		[Fact]
		public void DetailsCallDirectionsAndOneMarker()
		{
			Phone.SetLocation(DuomoLatitude, DuomoLongitude);
			OpenStoreLocator();
			// Row 0 is the nearest store because the list is in distance order.
			Item("StoreLocatorStoreList", 0);
			WaitFor<StoreLocatorDetailsActivity>();
			Assert.Equal("LanteLor Milano Duomo", Text("storeLocatorDetailsNome"));
			Assert.Single(Find<MapView>("map").Map.Markers);

			// Call opens a CALL intent with the store's number. Directions open a maps URL from
			// the member's position to the store's.
			Tap("storeLocatorDetailsIconCall");
			Tap("storeLocatorDetailsActionOpenDirectionButton");
			Assert.Equal(new[] { "OPEN: android.intent.action.CALL tel:0287654321", "OPEN: android.intent.action.VIEW http://maps.google.com/maps?saddr=45.4642,9.19&daddr=45.4654,9.1916" }, Events("OPEN"));
			// Once tel has no handler, Call adds no OPEN event (the count stays at 2) and shows a
			// toast instead.
			Phone.Schemes.Remove("tel");
			Tap("storeLocatorDetailsIconCall");
			Assert.Equal(2, Events("OPEN").Count);
			Assert.Equal(new[] { "TOAST: Funzionalità telefono non trovata" }, Events("TOAST"));
		}

		[Fact]
		public void CheckInWithinRangeCountsAndOutOfRangeWarns()
		{
			Phone.SetLocation(DuomoLatitude, DuomoLongitude);
			OpenStoreLocator();
			// Row 1, the second nearest, is out of check-in range from this position, so the
			// check-in gives a warning toast that names the store.
			Item("StoreLocatorStoreList", 1);
			WaitFor<StoreLocatorDetailsActivity>();
			Tap("storeLocatorDetailsActionCheckInboxLayout");
			Assert.Equal(new[] { "TOAST: " + string.Format(Config.StoreLocatorDetailCheckinRangeWarning, "LanteLor Milano Brera") }, Events("TOAST"));
			Phone.Back();

			// Checking in at the nearest store (id 101) shows 13 check-ins, the same total the
			// server now holds. The check-in box is no longer shown after success.
			Item("StoreLocatorStoreList", 0);
			WaitFor<StoreLocatorDetailsActivity>();
			Tap("storeLocatorDetailsActionCheckInboxLayout");
			Assert.Equal(string.Format(Config.StoreLocatorWithCheckInFormatted1, 13), Text("storeLocatorDetailsCheckInStats"));
			Assert.Equal(Config.StoreLocatorApiCheckInSuccessMessage, Text("storeLocatorDetailsActionCheckInboxSuccessMessage1"));
			Assert.False(Find<View>("storeLocatorDetailsView").FindViewById<View>(Phone.IdOf("storeLocatorDetailsActionCheckInboxLayout")).IsShown);
			Assert.Equal(13, Server.Data.Stores.Single(s => s.StoreId == 101).TotalCheckin);
		}

		[Fact]
		public void DistanceLabelSwitchesToKilometresAboveTheLimitAndRecycledRowsShowIt()
		{
			// Only the app is started, to get a context. The adapter needs no login.
			StartApp();
			Phone.Run(() =>
			{
				// Rows are built directly from the adapter, with distances of 1000, 2345, 0 and 80
				// metres.
				var adapter = new StoreLocatorAdapter(Phone.AppContext);
				foreach (double distance in new[] { 1000, 2345, 0, 80 })
					adapter.Add(new StoreLocatorItem { Name = "N", Distance = distance });
				// 1000 stays "1000 m" while 2345 becomes "2.3 km", so kilometres start only above
				// 1000 and keep one decimal.
				Assert.Equal("1000 m", adapter.GetView(0, null, null).FindViewById<TextView>(Resource.Id.tvStoreDistance).Text);
				Assert.Equal("2.3 km", adapter.GetView(1, null, null).FindViewById<TextView>(Resource.Id.tvStoreDistance).Text);
				// Distance 0 hides the label. Passing that row back as the recycled view for 80 m
				// must make the label visible again, so recycling does not carry the hidden state
				// over.
				View row = adapter.GetView(2, null, null);
				Assert.Equal(ViewStates.Gone, row.FindViewById<TextView>(Resource.Id.tvStoreDistance).Visibility);
				TextView recycled = adapter.GetView(3, row, null).FindViewById<TextView>(Resource.Id.tvStoreDistance);
				Assert.Equal(ViewStates.Visible, recycled.Visibility);
				Assert.Equal("80 m", recycled.Text);
			});
		}
	}
}
