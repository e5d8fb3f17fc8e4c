/*
 * Shows store locations as markers on a map fragment and centers the camera on a position passed
 * in the launching intent. OnCreate reads the intent extras and the country filter into fields,
 * creates the store manager and asks the fragment for its map asynchronously. OnMapReady later
 * uses those fields to load the stores, add one marker per store and move the camera. The fields
 * must be set before GetMapAsync is called, because the callback reads them.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using System.Collections.Generic;
using Android.Gms.Maps;
using Android.Locations;
using Android.Gms.Maps.Model;
using LanteLor.Shared.Entities;
using LanteLor.Shared.Managers;

namespace LanteLor.Droid
{
    [Activity(Label = "MapActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MapActivity : Utils.BaseActivitySliding, IOnMapReadyCallback
    {
        private IStoreManager _storeManager;

        private MapFragment _mapFragment;

        private double _lat;
        private double _long;
        private string _selectedCountry;

        public MapActivity()
            : base(false)
        {

        }


        // Lifecycle methods

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.MapLayout);


            // Set map position
            this._lat = this.Intent.GetDoubleExtra("lat", 45.4627338);
            // Both coordinates fall back to fixed defaults when the caller omits the "lat" or
            // "long" extra.
            this._long = this.Intent.GetDoubleExtra("long", 9.1777323);
            // Null when the extra is absent. The value "-1" selects every store in OnMapReady.
            this._selectedCountry = this.Intent.GetStringExtra("countryId");

            this._storeManager = new StoreManager();

            this._mapFragment = this.FragmentManager.FindFragmentById<MapFragment>(Resource.Id.map);

            // Registers this activity as the callback, so OnMapReady runs once the map is
            // available.
            this._mapFragment.GetMapAsync(this);
        }


        // Implement IOnMapReadyCallback

        public void OnMapReady(GoogleMap googleMap)
        {
            IList<Store> storeList = null;
            // The string "-1" means no country filter. Any other value, including null, is passed
            // unchanged to GetAllByCountry.
            if (this._selectedCountry == "-1")
            {
                storeList = this._storeManager.GetAll();
            }
            else
            {
                storeList = this._storeManager.GetAllByCountry(this._selectedCountry);
            }
            
            foreach (Store store in storeList)
            {
                MarkerOptions markerOptions = new MarkerOptions();
                // Each store becomes one marker, with its name as the title and its address as the
                // snippet.
                markerOptions.SetPosition(new LatLng(store.Latitude, store.Longitude));
                markerOptions.SetTitle(store.Name);
                markerOptions.SetSnippet(store.Address);
                googleMap.AddMarker(markerOptions);
            }



            LatLng mapCenter = new LatLng(this._lat, this._long);

            CameraPosition.Builder builder = CameraPosition.InvokeBuilder();
            builder.Target(mapCenter);
            // Zoom 15 with bearing 0 and tilt 0 gives a north-up, flat view centered on the intent
            // position.
            builder.Zoom(15);
            builder.Bearing(0);
            builder.Tilt(0);

            CameraPosition cameraPosition = builder.Build();

            var cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);

            if (googleMap != null)
            {
                // MoveCamera jumps straight to the position without animating.
                googleMap.MoveCamera(cameraUpdate);
            }
        }
    }
}
