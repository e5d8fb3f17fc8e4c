/*
 * Shows a paged list of stores that can be filtered by a country chosen in a spinner and that is
 * ordered by distance from the device when a location is available. OnCreate wires the views,
 * registers this activity for GPS and network location updates, fills the spinner and loads the
 * first page. Scrolling near the end of the list loads the next page, using the list's item count
 * as the skip and the current _selectedCountry as the filter. Every page load picks one of four
 * store-manager queries, appends the results to the adapter and then re-sorts the whole adapter.
 * GetCurrentLocation is shared by loading, distance calculation and the map button, and location
 * listening is switched on and off with the activity lifecycle.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanteLor.Droid.Adapters;
using LanteLor.Droid.Utils;
using LanteLor.Shared.Entities;
using LanteLor.Shared.Managers;
using LanteLor.Shared.Utilities;
using System.Linq;
using Android.Locations;
using Android.Util;

namespace LanteLor.Droid
{
    /// <summary>
    /// The activity implements ILocationListener only so it can pass itself to
    /// RequestLocationUpdates; positions are read on demand from the providers' last known
    /// locations.
    /// </summary>
    [Activity(Label = "StoreLocatorActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class StoreLocatorActivity : BaseActivitySliding, ILocationListener
    {
        #region Instances

        private ICountryManager _countryManager;
        private IStoreManager _storeManager;
        private Configurations _appConfigurations;

        /// <summary>
        /// "-1" means no country filter: it matches the placeholder Country added in LoadCountries
        /// and the default of LoadStoresPaged, and it is what paging and the map intent send when
        /// nothing is selected.
        /// </summary>
        string _selectedCountry = "-1";
        private StoreLocatorAdapter _storeLocatorAdapter;
        Spinner _countriesSpinner;

        LocationManager _locationManager;
        /// <summary>
        /// Starts true and is only ever set to false, so the location-failure toast appears at most
        /// once per activity instance.
        /// </summary>
        bool _useGpsProvider = true;

        #endregion

        #region Constructor

        public StoreLocatorActivity() : base(false)
        {
            _countryManager = new CountryManager();
            _storeManager = new StoreManager();
            // GpsEnabledCheck is read and written through this object, so that flag is not
            // per-activity state.
            _appConfigurations = Configurations.Instance;
        }

        #endregion

        #region On Create

        /// <summary>
        /// Called when [create].
        /// </summary>
        /// <param name="bundle">The bundle.</param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Create your application here
            SetContentView(Resource.Layout.StoreLocatorLayout);
            base.OnCreateMenu();

            var headerPanel = FindViewById<LinearLayout>(Resource.Id.StoreLocatorLayoutPanel);
            headerPanel.SetBackgroundColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardViewBackgroundColor));


            // Both providers are registered so that GetCurrentLocation can fall back from a GPS
            // fix to a network fix.
            _locationManager = GetSystemService(Context.LocationService) as LocationManager;
            _locationManager.RequestLocationUpdates(LocationManager.GpsProvider, _appConfigurations.LocationServiceGpsUpdateInterval, _appConfigurations.LocationServiceGpsUpdateDistance, this);
            _locationManager.RequestLocationUpdates(LocationManager.NetworkProvider, _appConfigurations.LocationServiceGpsUpdateInterval, _appConfigurations.LocationServiceGpsUpdateDistance, this);

            var titleBox = FindViewById<TextView>(Resource.Id.StoreLocatorTitleBox);
            titleBox.Text = AppConfigurations.StoreLocatorHomeLabel;
            titleBox.SetTypeface(FontsConverter.StandardFont.Font, Android.Graphics.TypefaceStyle.Normal);
            titleBox.SetTextColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardTitleBoxTextColor));

            _countriesSpinner = FindViewById<Spinner>(Resource.Id.CountryFilterSpinner);

            ListView storeLocatorListView = FindViewById<ListView>(Resource.Id.StoreLocatorStoreList);
            // The adapter must exist before LoadStoresPaged runs, because that method adds items
            // to it directly.
            _storeLocatorAdapter = new StoreLocatorAdapter(this);

            var mapIcon = FindViewById<ImageView>(Resource.Id.StoreLocatorShowMapIcon);
            mapIcon.Click += new EventHandler(HandleMapIconClick);

            LoadCountries();
            LoadStoresPaged(AppConfigurations.StoreLocatorPagedItems, 0);

            storeLocatorListView.Adapter = _storeLocatorAdapter;
            storeLocatorListView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(HandleItemClick);
            _countriesSpinner.ItemSelected += SelectedCountryFilter;
            storeLocatorListView.ScrollStateChanged += (sender, e) =>
            {
                // Example with a page size of 20: after the first page Count is 20, so once
                // scrolling stops with position 15 or later visible, the next call uses skip 20
                // and keeps the active country filter.
                if (e.ScrollState == ScrollState.Idle && storeLocatorListView.LastVisiblePosition >= storeLocatorListView.Count - 5)
                {
                    LoadStoresPaged(AppConfigurations.StoreLocatorPagedItems, storeLocatorListView.Count,_selectedCountry);
                    _storeLocatorAdapter.NotifyDataSetChanged();
                }
            };

            var foundStoresLabel = FindViewById<TextView>(Resource.Id.StoreLocatorStoreListTitle);
            foundStoresLabel.Text = AppConfigurations.StoreLocatorFoundLabel;
            foundStoresLabel.SetTextColor(ColorEncConverter.ConvertToColor(AppConfigurations.StandardTitleTextColor));

        }


        /// <summary>
        /// Reorders the store list.
        /// </summary>
        private void ReOrderStoreList()
        {
            // Items are re-sorted in place after every page, so stores from a new page can be
            // interleaved with ones already shown rather than simply appended.
            IList<StoreLocatorItem> orderedItems = _storeLocatorAdapter.GetItems();

            // Sorts by Distance only when the GPS provider is enabled; otherwise sorts by Name.
            // OrderBy is stable, so stores that all have a distance of 0 keep the order in which
            // they were loaded.
            if (_locationManager.IsProviderEnabled(LocationManager.GpsProvider))
                orderedItems = orderedItems.OrderBy(s => s.Distance).ToList();
            else
                orderedItems = orderedItems.OrderBy(s => s.Name).ToList();

            // Clearing and re-adding is how the sorted order reaches the adapter; callers notify
            // the list afterwards.
            _storeLocatorAdapter.Clear();
            foreach (var item in orderedItems)
            {
                _storeLocatorAdapter.Add(item);
            }
        }
        #endregion

        #region On Destroy

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        protected override void OnDestroy()
        {
            // Removes requests for both providers, pairing with the registrations made in OnCreate
            // and OnResume.
            _locationManager.RemoveUpdates(this);
            base.OnDestroy();
        }


        #endregion

        #region On Pause/Resume

        protected override void OnPause()
        {
            _locationManager.RemoveUpdates(this);
            base.OnPause();
        }
        protected override void OnResume()
        {
            // On first start OnCreate has already registered; Android replaces an existing request
            // for the same listener and provider, so this does not duplicate callbacks.
            _locationManager.RequestLocationUpdates(LocationManager.GpsProvider, _appConfigurations.LocationServiceGpsUpdateInterval, _appConfigurations.LocationServiceGpsUpdateDistance, this);
            _locationManager.RequestLocationUpdates(LocationManager.NetworkProvider, _appConfigurations.LocationServiceGpsUpdateInterval, _appConfigurations.LocationServiceGpsUpdateDistance, this);
            base.OnResume();
        }

        #endregion

        #region Actions

        private void LoadCountries()
        {
            // GetAll's result must accept Add, because the placeholder entry is inserted into it.
            var countryEntities = _countryManager.GetAll();
            Country defaultCountry = new Country()
            {
                CountryId = "-1",
                Name = _appConfigurations.StoreLocatorCountryFilter
            };
            countryEntities.Add(defaultCountry);
            // Sorted by Id, not CountryId; SetSelection(0) then selects whichever entry sorts
            // first.
            countryEntities = countryEntities.OrderBy(c => c.Id).ToList();

            // The spinner shows each Country through ToString, and SelectedCountryFilter maps the
            // chosen text back to a country by comparing it with Name.
            ArrayAdapter<Country> countriesAdapter = new ArrayAdapter<Country>(this, Android.Resource.Layout.SimpleSpinnerItem, countryEntities.ToArray());
            countriesAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _countriesSpinner.Adapter = countriesAdapter;
            _countriesSpinner.SetSelection(0);
        }

        /// <summary>
        /// Appends one page of take stores after skipping skip; it never clears the adapter, so
        /// callers that restart the list must clear it first.
        /// </summary>
        private void LoadStoresPaged(int take, int skip, string countryFilter = "-1")
        {
            IList<Store> storeEntities = new List<Store>();

            var currentLocation = GetCurrentLocation();

            // With a known location the distance-sorted query is used, otherwise the plain paged
            // query, each with or without the country filter.
            if (countryFilter == "-1")
            {
                if (currentLocation != null)
                    storeEntities = _storeManager.GetAllBySortedDistancePaged(currentLocation.Latitude, currentLocation.Longitude, take, skip);
                else
                    storeEntities = _storeManager.GetAllPaged(take, skip);
            }
            else
            {
                if (currentLocation != null)
                    storeEntities = _storeManager.GetAllBySortedDistancePagedByCountry(countryFilter, currentLocation.Latitude, currentLocation.Longitude, take, skip);
                else
                    storeEntities = _storeManager.GetAllPagedByCountry(countryFilter, take, skip).ToList();
            }

            foreach (var store in storeEntities)
            {
                _storeLocatorAdapter.Add(new StoreLocatorItem()
                {
                    Id = store.Id,
                    Name = store.Name,
                    FormattedAddress = store.Address,
                    Distance = _locationManager.IsProviderEnabled(LocationManager.GpsProvider) ? GetStoreDistance(store.Latitude, store.Longitude) : 0,
                });
            }

            // The adapter is re-sorted after the page is added, not just the new items.
            ReOrderStoreList();
        }

        private double GetStoreDistance(double latitude, double longtitude)
        {
            // Re-registers both providers on every call, once per store in a page, before reading
            // the location again.
            _locationManager.RequestLocationUpdates(LocationManager.GpsProvider, _appConfigurations.LocationServiceGpsUpdateInterval, _appConfigurations.LocationServiceGpsUpdateDistance, this);
            _locationManager.RequestLocationUpdates(LocationManager.NetworkProvider, _appConfigurations.LocationServiceGpsUpdateInterval, _appConfigurations.LocationServiceGpsUpdateDistance, this);
            var currentLocation = GetCurrentLocation();
            if (currentLocation == null)
                return 0;

            // The empty provider name is fine because this Location only carries coordinates for
            // DistanceTo.
            Location locationB = new Location(string.Empty);
            locationB.Latitude = latitude;
            locationB.Longitude = longtitude;

            return Math.Round(currentLocation.DistanceTo(locationB), 1);
        }
        #endregion

        #region Custom Methods

        /// <summary>
        /// Handles the item click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Android.Widget.AdapterView.ItemClickEventArgs"/> instance containing the event data.</param>
        private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The clicked position indexes the adapter's current sorted order, and only the
            // store's Id is passed on, under the key "storeId".
            var storeItem = _storeLocatorAdapter.GetItem(e.Position);
            Intent intentStoreDetails = new Intent(this, typeof(StoreLocatorDetailsActivity));
            intentStoreDetails.PutExtra("storeId", storeItem.Id);
            StartActivity(intentStoreDetails);

        }
        /// <summary>
        /// Handles the map icon click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void HandleMapIconClick(object sender, EventArgs e)
        {
            var currentLocation = GetCurrentLocation();
            // Without any known location the map button does nothing.
            if (currentLocation == null)
                return;

            Intent intentMap = new Intent(this, typeof(MapActivity));
            intentMap.PutExtra("lat", currentLocation.Latitude);
            intentMap.PutExtra("long", currentLocation.Longitude);
            // Sends "-1" when no country is selected.
            intentMap.PutExtra("countryId", _selectedCountry);
            StartActivity(intentMap);
        }
        /// <summary>
        /// Selecteds the country filter.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Android.Widget.AdapterView.ItemSelectedEventArgs"/> instance containing the event data.</param>
        void SelectedCountryFilter(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Matching uses the displayed text against a fresh GetAll result; the placeholder is
            // not in that list, so choosing it yields null and resets the filter to "-1". If two
            // countries share a name, the first one wins.
            string itemName = _countriesSpinner.Adapter.GetItem(e.Position).ToString();

            var country = _countryManager.GetAll().Where(c => c.Name == itemName).FirstOrDefault();

            if (country == null)
            {
                _selectedCountry = "-1";
                // Clearing before loading page 0 keeps the earlier filter's stores from staying in
                // the list.
                _storeLocatorAdapter.Clear();
                LoadStoresPaged(AppConfigurations.StoreLocatorPagedItems, 0, "-1");
                _storeLocatorAdapter.NotifyDataSetChanged();
            }
            else
            {
                _selectedCountry = country.CountryId;
                _storeLocatorAdapter.Clear();
                LoadStoresPaged(AppConfigurations.StoreLocatorPagedItems, 0, country.CountryId);
                _storeLocatorAdapter.NotifyDataSetChanged();
            }
        }
        #endregion

        #region Location Gps Methods

        Location GetCurrentLocation()
        {
            // The provider check runs once until GpsEnabledCheck is reset (at start and login), so
            // the enable-GPS dialog is not shown again while pages load.
            if (!_appConfigurations.GpsEnabledCheck)
            {
                CheckLocationProviderStatus();
                _appConfigurations.GpsEnabledCheck = true;
            }
            // Only cached fixes are read; nothing here waits for a new fix, so a fresh start with
            // no cached position returns null.
            var currentLocation = _locationManager.GetLastKnownLocation(LocationManager.GpsProvider);
            if (currentLocation == null)
            {
                Log.Debug("StoreLocatorActivity", "Cannot get the location from Gps");
                Log.Debug("StoreLocatorActivity", "Trying to get LastKnownLocation from Network");
                currentLocation = _locationManager.GetLastKnownLocation(LocationManager.NetworkProvider);
            }

            if (currentLocation == null)
            {
                Log.Debug("StoreLocatorActivity", "LastKnownLocation couldn't retrieved from both Gps and Network");
                // The toast shows only on the first failure; later failures are just logged.
                if (_useGpsProvider)
                    Toast.MakeText(BaseContext, _appConfigurations.LocationServiceFailtoReceiveLocation, ToastLength.Short).Show();
                _useGpsProvider = false;
            }

            return currentLocation;
        }

        /// <summary>
        /// Left empty because locations are pulled through GetLastKnownLocation instead of being
        /// pushed here.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            //Do nothing
        }

        public void OnProviderDisabled(string provider)
        {
            // Disabling either provider removes this listener's requests for both, and
            // OnProviderEnabled registers both again.
            _locationManager.RemoveUpdates(this);
        }

        public void OnProviderEnabled(string provider)
        {
            _locationManager.RequestLocationUpdates(LocationManager.GpsProvider, _appConfigurations.LocationServiceGpsUpdateInterval, _appConfigurations.LocationServiceGpsUpdateDistance, this);
            _locationManager.RequestLocationUpdates(LocationManager.NetworkProvider, _appConfigurations.LocationServiceGpsUpdateInterval, _appConfigurations.LocationServiceGpsUpdateDistance, this);
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
            //Do nothing
        }

        /// <summary>
        /// Prompts only when the GPS provider is off. Show does not block, so GetCurrentLocation
        /// carries on and returns whatever cached location exists.
        /// </summary>
        private void CheckLocationProviderStatus()
        {
            if (!_locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetTitle(string.Empty);
                builder.SetMessage(AppConfigurations.GpsProviderEnableMessage);
                // The dialog cannot be cancelled, so the user must answer yes or no.
                builder.SetCancelable(false);
                builder.SetPositiveButton(AppConfigurations.ApplicationYesResponse, HandleAlertPositiveClick);
                builder.SetNegativeButton(AppConfigurations.ApplicationNoResponse, HandleAlertNegativeClick);
                AlertDialog alertDialog = builder.Create();
                alertDialog.Show();
            }
        }

        private void HandleAlertNegativeClick(object sender, DialogClickEventArgs e)
        {
            var alertDialog = (AlertDialog)sender;
            alertDialog.Dismiss();
        }

        /// <summary>
        /// Opens the system location settings screen; when the user comes back, OnResume registers
        /// the providers again.
        /// </summary>
        private void HandleAlertPositiveClick(object sender, DialogClickEventArgs e)
        {
            var alertDialog = (AlertDialog)sender;
            alertDialog.Dismiss();
            Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            StartActivity(intent);
        }
        #endregion
    }
}
