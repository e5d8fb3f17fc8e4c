// Stand-in for Google Play services Maps (Xamarin.GooglePlayServices.Maps): the map keeps its markers
// and camera so the console phone can show them; nothing is drawn. Only the members this app calls.
using System.Collections.Generic;
using Android.Content;
using AndroidHost;

namespace Android.Gms.Maps
{
	using Android.Gms.Maps.Model;

	public interface IOnMapReadyCallback
	{
		void OnMapReady(GoogleMap googleMap);
	}

	public class MapFragment : Android.App.Fragment
	{
		readonly GoogleMap _map = new GoogleMap();

		internal Android.Views.View View(Context context) { return new MapView(context, _map); }

		/// <summary>The map is handed over later on the UI thread.</summary>
		public void GetMapAsync(IOnMapReadyCallback callback) { Phone.Post(() => callback.OnMapReady(_map)); }
	}

	/// <summary>The view a map fragment puts in its layout.</summary>
	public class MapView : Android.Views.View
	{
		public MapView(Context context, GoogleMap map) : base(context) { Map = map; }
		public GoogleMap Map { get; private set; }
	}

	public class GoogleMap
	{
		public List<Marker> Markers { get; } = new List<Marker>();
		public CameraPosition CameraPosition { get; private set; }

		public Marker AddMarker(MarkerOptions options)
		{
			var marker = new Marker { Position = options.Position, Title = options.Title, Snippet = options.Snippet };
			Markers.Add(marker);
			return marker;
		}

		public void MoveCamera(CameraUpdate update) { CameraPosition = update.Position; }
	}

	public class CameraUpdate
	{
		internal CameraPosition Position;
	}

	public static class CameraUpdateFactory
	{
		public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) { return new CameraUpdate { Position = cameraPosition }; }
	}
}

namespace Android.Gms.Maps.Model
{
	public class LatLng
	{
		public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
		public double Latitude { get; private set; }
		public double Longitude { get; private set; }
		/// <summary>
		/// This stub prints "lat,lng", unlike Maps, whose text reads "lat/lng: (lat,lng)".
		/// </summary>
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", Latitude, Longitude); }
	}

	public class Marker
	{
		public LatLng Position { get; internal set; }
		public string Title { get; internal set; }
		public string Snippet { get; internal set; }
	}

	public class MarkerOptions
	{
		internal LatLng Position;
		internal string Title, Snippet;
		public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
		public MarkerOptions SetTitle(string title) { Title = title; return this; }
		public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
	}

	public class CameraPosition
	{
		public LatLng Target { get; private set; }
		public float Zoom { get; private set; }
		public float Bearing { get; private set; }
		public float Tilt { get; private set; }

		public static Builder InvokeBuilder() { return new Builder(); }

		public class Builder
		{
			readonly CameraPosition _position = new CameraPosition();
			public Builder Target(LatLng location) { _position.Target = location; return this; }
			public Builder Zoom(float zoom) { _position.Zoom = zoom; return this; }
			public Builder Bearing(float bearing) { _position.Bearing = bearing; return this; }
			public Builder Tilt(float tilt) { _position.Tilt = tilt; return this; }
			/// <summary>
			/// Build hands back the builder's single instance, so later builder calls change a
			/// position already built. In Maps, each Build gives a new, immutable CameraPosition.
			/// </summary>
			public CameraPosition Build() { return _position; }
		}
	}
}
