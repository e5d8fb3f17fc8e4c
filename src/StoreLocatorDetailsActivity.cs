/*
 * Shows one store's details and a map centred on it, with actions to call the store, get
 * directions and check in there. OnCreate loads the store by the id in the intent and keeps it in
 * _store for the map callback and the action handlers. It then fills the labels from configuration
 * and wires the buttons. Location updates from the GPS and network providers are registered while
 * the activity is in the foreground, and positions are read on demand through
 * GetLastKnownLocation. Directions and check-in both require an enabled GPS provider and share the
 * _useGpsProvider flag, which limits the location-failure toast to one showing.
 */
namespace LanteLor.Droid
{
    using System;

    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.Locations;
    using Android.OS;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using Android.Gms.Maps;
    using Android.Gms.Maps.Model;

    using LanteLor.Droid.Utils;
    using LanteLor.Shared.Entities;
    using LanteLor.Shared.Managers;
    using LanteLor.Shared.Utilities;
    using LanteLor.Shared.WebServices;

    [Activity(Label = "StoreLocatorDetailsActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class StoreLocatorDetailsActivity : BaseActivitySliding, ILocationListener, IOnMapReadyCallback
    {
        /// <summary>
        /// Handles store lookup by id and the local update of the store after a successful
        /// check-in.
        /// </summary>
        private IStoreManager _storeManager;
        /// <summary>
        /// Supplies the logged-in profile whose data goes into the check-in request.
        /// </summary>
        private IProfileManager _profileManager;
        private Configurations _appConfigurations;
        /// <summary>
        /// Obtained in OnCreate; the lifecycle, listener and action methods below all dereference
        /// it and assume it is set.
        /// </summary>
        private LocationManager _locationManager;

        private MapFragment _mapFragment;

        /// <summary>
        /// Set in OnCreate before the map is requested, because OnMapReady, OpenDirections and
        /// CheckInOnStore read its coordinates or name.
        /// </summary>
        private Store _store;
        /// <summary>
        /// Starts true and is only ever set to false in this class, when neither provider has a
        /// last known location. After that first failure, later failures return without a toast.
        /// </summary>
        private bool _useGpsProvider = true;

        public StoreLocatorDetailsActivity() : base(false)
        {
            this._storeManager = new StoreManager();
            this._profileManager = new ProfileManager();
            this._appConfigurations = Configurations.Instance;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.StoreLocatorDetailsActivity);
            base.OnCreateMenu();

            // Registers for both providers with zero minimum time and distance. OnPause removes
            // this listener and OnResume registers it again.
            this._locationManager = GetSystemService(Context.LocationService) as LocationManager;
            this._locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 0, 0, this);
            this._locationManager.RequestLocationUpdates(LocationManager.NetworkProvider, 0, 0, this);

            // A missing extra yields id 0, which is passed to the manager unchanged.
            int storeId = Intent.GetIntExtra("storeId", 0);
            Store store = this._storeManager.GetStoreById(storeId);
            // Assigned before InitMapFragment so that _store is ready when the asynchronous
            // OnMapReady callback runs.
            this._store = store;

            this.InitMapFragment();

            LinearLayout templateView = base.FindViewById<LinearLayout>(Resource.Id.storeLocatorDetailsView);
            templateView.SetBackgroundColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardViewBackgroundColor));

            TextView titleBox = base.FindViewById<TextView>(Resource.Id.storeLocatorDetailsTitleBox);
            titleBox.Text = this.AppConfigurations.StoreLocatorDetailsTitle;
            titleBox.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardTitleBoxTextColor));
            titleBox.SetTypeface(FontsConverter.StandardFont.Font, TypefaceStyle.Normal);

            TextView nomePuntoVendita = base.FindViewById<TextView>(Resource.Id.storeLocatorDetailsNome);
            nomePuntoVendita.Text = store.Name;
            nomePuntoVendita.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardTitleTextColor));

            TextView indirizzoPuntoVendita = base.FindViewById<TextView>(Resource.Id.storeLocatorDetailsIndirizzo);
            indirizzoPuntoVendita.Text = store.Address;
            indirizzoPuntoVendita.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardLabelTextColor));

            TextView telefonoPuntoVendita = base.FindViewById<TextView>(Resource.Id.storeLocatorDetailsTelefono);
            telefonoPuntoVendita.Text = store.Phone;
            telefonoPuntoVendita.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardLabelTextColor));


            ImageView callButton = base.FindViewById<ImageView>(Resource.Id.storeLocatorDetailsIconCall);
            // The lambda captures the store loaded here, so the number dialled is the one shown in
            // the phone label.
            callButton.Click += (sender, e) => { this.MakeCallToStore(store.Phone); };

            Button directionButton = base.FindViewById<Button>(Resource.Id.storeLocatorDetailsActionOpenDirectionButton);
            directionButton.Text = this.AppConfigurations.StoreLocatorDirectionActionButton;
            directionButton.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardButtonTextColor));
            directionButton.Click += (sender, e) =>
            {
                this.OpenDirections();
            };

            RelativeLayout checkinLayout = base.FindViewById<RelativeLayout>(Resource.Id.storeLocatorDetailsActionCheckInboxLayout);
            TextView checkinText = base.FindViewById<TextView>(Resource.Id.storeLocatorDetailsActionCheckInboxText);
            checkinText.Text = this.AppConfigurations.StoreLocatorCheckInActionButtonNormal;
            checkinText.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardButtonTextColor));

            // The whole layout acts as the check-in button; CheckInOnStore hides it after a
            // successful check-in.
            checkinLayout.Click += (sender, e) => { this.CheckInOnStore(); };

            TextView checkinStats = base.FindViewById<TextView>(Resource.Id.storeLocatorDetailsCheckInStats);
            TextView lastCheckinStats = base.FindViewById<TextView>(Resource.Id.storeLocatorDetailsCheckLastCheckinCheckInStats);

            // Statistics appear only when the count is nonzero and a last check-in date exists.
            // Otherwise one fixed message replaces them, and the last-check-in label is left as
            // the layout defines it.
            if (store.TotalCheckin != 0 && store.LastCheckin.HasValue)
            {
                // The count is format argument {0} here. In the second format, date and time of
                // the same timestamp are arguments {0} and {1}.
                checkinStats.Text = string.Format(this.AppConfigurations.StoreLocatorWithCheckInFormatted1, store.TotalCheckin);
                checkinStats.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardLabelTextColor));

                lastCheckinStats.Text = string.Format(
                    this.AppConfigurations.StoreLocatorWithCheckInFormatted2,
                    Formatters.Date(store.LastCheckin.Value),
                    Formatters.Time(store.LastCheckin.Value));
                lastCheckinStats.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardLabelTextColor));
            }
            else
            {
                checkinStats.Text = this.AppConfigurations.StoreLocatorWithoutCheckInFormatted;
                checkinStats.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardLabelTextColor));
            }
        }

        private void MakeCallToStore(String telNumber)
        {
            const string TelSchemeString = "tel:";
            // The number is appended as stored, so any spaces or symbols it contains go into the
            // tel URI.
            var telUri = TelSchemeString + telNumber;

            var intent = new Intent(Intent.ActionCall);
            intent.SetData(Android.Net.Uri.Parse(telUri));

            // Checks for a handling activity first, so a device with no dialler gets a toast
            // instead of StartActivity throwing ActivityNotFoundException.
            var activities = PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            if (activities.Count == 0)
            {
                Toast.MakeText(this, "Funzionalità telefono non trovata", ToastLength.Short).Show();
                return;
            }

            this.StartActivity(intent);
        }

        protected override void OnDestroy()
        {
            // Detaches this activity from both providers before the base teardown runs.
            this._locationManager.RemoveUpdates(this);
            base.OnDestroy();
        }

        protected override void OnPause()
        {
            base.OnPause();

            this._locationManager.RemoveUpdates(this);
        }

        protected override void OnResume()
        {
            // Registers again what OnPause removed, so updates run only while the activity is in
            // the foreground.
            this._locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 0, 0, this);
            this._locationManager.RequestLocationUpdates(LocationManager.NetworkProvider, 0, 0, this);

            base.OnResume();
        }

        private void OpenDirections()
        {
            // If GPS is disabled, the user is offered the location settings and no route opens,
            // even when the network provider could give a position.
            if (!this._locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                this.CheckLocationProviderStatus();
                return;
            }

            this._locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 0, 0, this);
            this._locationManager.RequestLocationUpdates(LocationManager.NetworkProvider, 0, 0, this);

            // The GPS last fix is preferred; the network provider's last fix is used only when GPS
            // has none.
            Location myLocation = this._locationManager.GetLastKnownLocation(LocationManager.GpsProvider);
            if (myLocation == null)
            {
                Log.Debug(this.LocalClassName, "Cannot get the location from Gps");
                Log.Debug(this.LocalClassName, "Trying to get LastKnownLocation from Network");
                myLocation = this._locationManager.GetLastKnownLocation(LocationManager.NetworkProvider);
            }

            if (myLocation == null)
            {
                Log.Debug(this.LocalClassName, "LastKnownLocation couldn't retrieved from both Gps and Network");
                // The toast appears only on the first failure. The flag then turns false, and
                // later failures here or in CheckInOnStore return silently.
                if (this._useGpsProvider)
                    Toast.MakeText(this.BaseContext, this._appConfigurations.LocationServiceFailtoReceiveLocation, ToastLength.Short).Show();

                this._useGpsProvider = false;
                return;
            }

            // Coordinates become text in the current culture, which may use a comma as the decimal
            // separator; the replacement keeps the URL parseable, e.g. 45,4642 becomes 45.4642.
            // The first pair is the user's position as the start, the second the store as the
            // destination.
            string url = string.Format(
                "http://maps.google.com/maps?saddr={0},{1}&daddr={2},{3}",
                myLocation.Latitude.ToString().Replace(",", "."),
                myLocation.Longitude.ToString().Replace(",", "."),
                this._store.Latitude.ToString().Replace(",", "."),
                this._store.Longitude.ToString().Replace(",", ".")
                );

            // Opens the URL with a view intent, so the system picks the app that handles it.
            Intent intent = new Intent(Intent.ActionView,  Android.Net.Uri.Parse(url));
            StartActivity(intent);
        }

        /// <summary>
        /// async void because it is a click handler; exceptions cannot reach the caller, so the
        /// outer try/catch logs every failure after the location checks and shows the fail toast.
        /// </summary>
        private async void CheckInOnStore()
        {
            // Same GPS gate as OpenDirections: a disabled provider brings up the settings dialog
            // and aborts the check-in.
            if (!this._locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                this.CheckLocationProviderStatus();
                return;
            }

            // The location lookup mirrors OpenDirections, including the one-time toast controlled
            // by _useGpsProvider. Failures up to this point happen before the try and show no fail
            // toast.
            Location myLocation = this._locationManager.GetLastKnownLocation(LocationManager.GpsProvider);
            if (myLocation == null)
            {
                Log.Debug(this.LocalClassName, "Cannot get the location from Gps");
                Log.Debug(this.LocalClassName, "Trying to get LastKnownLocation from Network");
                myLocation = this._locationManager.GetLastKnownLocation(LocationManager.NetworkProvider);
            }

            if (myLocation == null)
            {
                Log.Debug(this.LocalClassName, "LastKnownLocation couldn't retrieved from both Gps and Network");
                if (this._useGpsProvider)
                    Toast.MakeText(this.BaseContext, this._appConfigurations.LocationServiceFailtoReceiveLocation, ToastLength.Short).Show();

                this._useGpsProvider = false;
                return;
            }


            try
            {
                // A Location with an empty provider name serves only as the target point for
                // DistanceTo.
                Location location = new Location(string.Empty);
                location.Latitude = this._store.Latitude;
                location.Longitude = this._store.Longitude;

                // DistanceTo returns meters, and the configured range is compared in the same
                // unit. With a range of 200 and a distance of 350, the check-in is refused and a
                // warning formatted with the store name is shown.
                float distance = myLocation.DistanceTo(location);

                if (distance > Configurations.Instance.StoreLocatorDetailsCheckinRange)
                {
                    string rangeWarning = string.Format(Configurations.Instance.StoreLocatorDetailCheckinRangeWarning, this._store.Name);

                    Toast.MakeText(this, rangeWarning, ToastLength.Short).Show();
                    return;
                }

                // The request combines the logged-in profile with the customer credentials from
                // configuration. A null profile would throw on the property reads, and the outer
                // catch would log it and show the fail toast.
                Profile currentLoggedInProfile = this._profileManager.GetCurrentLoggedProfile();
                CheckInStore storeCheckIn = new CheckInStore
                {
                    StoreId = this._store.StoreId,
                    CheckinDate = DateTime.Now,
                    Email = currentLoggedInProfile.LastName,
                    Password = currentLoggedInProfile.CardCode,
                    AuthType = "CARDCODE",
                    CustomerCode = Configurations.Instance.CustomerCode,
                    CustomerPassword = Configurations.Instance.CustomerPassword
                };

                // The await resumes on the UI context, so the view updates that follow run on the
                // UI thread.
                JsonRequestResult<Store> serviceResult = await WebService.Instance.CheckIn(storeCheckIn);
                if (serviceResult.Success)
                {
                    // Failures while saving or redrawing are only logged here. They never reach
                    // the outer catch, so no fail toast is shown for them.
                    try
                    {
                        // The statistics are redrawn from the store the manager returns after
                        // applying the server result, not from _store, which keeps its earlier
                        // values.
                        Store updatedStore = this._storeManager.UpdateByStore(serviceResult.Result);

                        TextView checkinStats = this.FindViewById<TextView>(Resource.Id.storeLocatorDetailsCheckInStats);
                        TextView lastCheckinStats = this.FindViewById<TextView>(Resource.Id.storeLocatorDetailsCheckLastCheckinCheckInStats);

                        // aggiorno le cifre relative ai checkin
                        if (updatedStore.TotalCheckin != 0 && updatedStore.LastCheckin.HasValue)
                        {
                            checkinStats.Text = string.Format(this.AppConfigurations.StoreLocatorWithCheckInFormatted1, updatedStore.TotalCheckin);
                            checkinStats.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardLabelTextColor));

                            lastCheckinStats.Text = string.Format(
                                this.AppConfigurations.StoreLocatorWithCheckInFormatted2,
                                Formatters.Date(updatedStore.LastCheckin.Value),
                                Formatters.Time(updatedStore.LastCheckin.Value));
                            lastCheckinStats.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardLabelTextColor));
                        }
                        else
                        {
                            checkinStats.Text = this.AppConfigurations.StoreLocatorWithoutCheckInFormatted;
                            checkinStats.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardLabelTextColor));
                        }

                        RelativeLayout checkinButton = this.FindViewById<RelativeLayout>(Resource.Id.storeLocatorDetailsActionCheckInboxLayout);
                        // After success the check-in action is replaced by the success message, so
                        // this screen instance offers no second check-in.
                        checkinButton.Visibility = ViewStates.Gone;

                        RelativeLayout checkinSuccessMessage = this.FindViewById<RelativeLayout>(Resource.Id.storeLocatorDetailsActionCheckInboxSuccessMessage);
                        checkinSuccessMessage.Visibility = ViewStates.Visible;

                        TextView checkinSuccessMessage1 = this.FindViewById<TextView>(Resource.Id.storeLocatorDetailsActionCheckInboxSuccessMessage1);
                        checkinSuccessMessage1.Text = this.AppConfigurations.StoreLocatorApiCheckInSuccessMessage;
                        checkinSuccessMessage1.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardLabelTextColor));
                        
                        TextView checkinSuccessMessage2 = this.FindViewById<TextView>(Resource.Id.storeLocatorDetailsActionCheckInboxSuccessMessage2);
                        checkinSuccessMessage2.Text = this.AppConfigurations.StoreLocatorApiCheckInSuccessSubMessage;
                        checkinSuccessMessage2.SetTextColor(ColorEncConverter.ConvertToColor(this.AppConfigurations.StandardLabelTextColor));
                    }
                    catch (Exception exception)
                    {
                        Log.Debug(this.LocalClassName, "Operation Failed with: " + exception);
                    }
                }
                else
                {
                    // A response without success shows the fail message, with the store name as
                    // format argument {0}.
                    Toast.MakeText(this, string.Format(this.AppConfigurations.StoreLocatorApiCheckInFailMessage, this._store.Name), ToastLength.Short).Show();
                }
            }
            catch (Exception ex)
            {
                Log.Debug(this.LocalClassName, "Check in Operation Failed with: " + ex);
                Toast.MakeText(this, string.Format(this.AppConfigurations.StoreLocatorApiCheckInFailMessage, this._store.Name), ToastLength.Short).Show();
            }
        }

        private void InitMapFragment()
        {
            // The map fragment must exist in the layout set in OnCreate. GetMapAsync calls
            // OnMapReady once the map is available.
            this._mapFragment = (MapFragment)this.FragmentManager.FindFragmentById(Resource.Id.map);
            this._mapFragment.GetMapAsync(this);
        }

        #region ILocationListener implementation

        /// <summary>
        /// Incoming fixes are not stored; positions are read on demand with GetLastKnownLocation.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
        }

        public void OnProviderDisabled(string provider)
        {
            // Disabling either provider removes the listener from both, and enabling either
            // registers it for both again.
            this._locationManager.RemoveUpdates(this);
        }

        public void OnProviderEnabled(string provider)
        {
            this._locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 0, 0, this);
            this._locationManager.RequestLocationUpdates(LocationManager.NetworkProvider, 0, 0, this);
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }

        private void CheckLocationProviderStatus()
        {
            // The dialog cannot be dismissed with back or an outside touch. The user must choose
            // yes, which opens the system location settings, or no, which only closes it.
            if (!this._locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetTitle(string.Empty);
                builder.SetMessage(AppConfigurations.GpsProviderEnableMessage);
                builder.SetCancelable(false);
                builder.SetPositiveButton(AppConfigurations.ApplicationYesResponse, this.HandleAlertPositiveClick);
                builder.SetNegativeButton(AppConfigurations.ApplicationNoResponse, this.HandleAlertNegativeClick);

                AlertDialog alert = builder.Create();
                alert.Show();
            }
        }

        private void HandleAlertNegativeClick(object sender, DialogClickEventArgs e)
        {
            ((AlertDialog)sender).Dismiss();
        }

        private void HandleAlertPositiveClick(object sender, DialogClickEventArgs e)
        {
            ((AlertDialog)sender).Dismiss();
            // Opens the system location settings screen; on return, OnResume registers for updates
            // again.
            Intent callGPSSettingIntent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            this.StartActivity(callGPSSettingIntent);
        }

        #endregion

        /// <summary>
        /// In this callback, you can modify the map after it has been completely loaded and the map
        /// object is available. This could be reloading markers on the map or setting a custom theme.        
        /// </summary>
        /// <param name="googleMap">Google map.</param>
        public void OnMapReady(GoogleMap googleMap)
        {
            // Set options for the map using a marker
            MarkerOptions markerOptions = new MarkerOptions();
            // Marker and camera both use the store coordinates. Zoom 15 gives a street-level view,
            // with bearing 0 facing north and tilt 0 looking straight down.
            markerOptions.SetPosition(new LatLng(_store.Latitude, _store.Longitude));
            markerOptions.SetTitle(_store.Name);
            googleMap.AddMarker(markerOptions);
      
            // Create a CameraPosition object defining the properties for default camera position of our map
            LatLng latLng = new LatLng(_store.Latitude,_store.Longitude);
            CameraPosition.Builder builder = CameraPosition.InvokeBuilder();
            builder.Target(latLng);
            builder.Zoom(15);
            builder.Bearing(0);
            builder.Tilt(0);
            CameraPosition cameraPosition = builder.Build();

            // Make a CameraUpdate object with the desired Camera position
            var camera = CameraUpdateFactory.NewCameraPosition(cameraPosition);

            // Our returned map may be null, so check for null before moving the camera
            if (googleMap != null)
            {
                googleMap.MoveCamera(camera);
            }
        }
    }
}
