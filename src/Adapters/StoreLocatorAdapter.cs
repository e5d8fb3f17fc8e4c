/*
 * Binds store records to list rows for a store locator screen: StoreLocatorAdapter inflates or
 * reuses a row, fills in the name, address and distance label from each StoreLocatorItem, and
 * colours the text from the shared Configurations singleton. Distances above a configured limit
 * are divided by 1000, rounded to one decimal and shown with the kilometres label; other distances
 * are shown as stored with the meters label. GetItems copies the adapter's contents back out as a
 * list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using LanteLor.Droid.Utils;
using LanteLor.Shared.Utilities;

namespace LanteLor.Droid.Adapters
{
    public class StoreLocatorAdapter : ArrayAdapter<StoreLocatorItem>
    {
        private Configurations _appConfiguration;

        public StoreLocatorAdapter(Context context) : base(context, 0)
        {
            _appConfiguration = Configurations.Instance;
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {

                convertView = LayoutInflater.From(Context).Inflate(Resource.Layout.StoreLocatorListItem, null);
            }

            var tvName = convertView.FindViewById<TextView>(Resource.Id.tvStoreName);
            tvName.Text = GetItem(position).Name;
            tvName.SetTextColor(Utils.ColorEncConverter.ConvertToColor(_appConfiguration.StandardLabelTextColor));
            
            
            var tvAddress = convertView.FindViewById<TextView>(Resource.Id.tvStoreAddress);
            tvAddress.Text = GetItem(position).FormattedAddress;
            tvAddress.SetTextColor(Utils.ColorEncConverter.ConvertToColor(_appConfiguration.StandardLabelTextColor));

            var tvDistance = convertView.FindViewById<TextView>(Resource.Id.tvStoreDistance);
            // Only values strictly above the limit switch units. With a limit of 1000, a Distance
            // of 2360 becomes Math.Round(2.36, 1) = 2.4 with the kilometres label, while exactly
            // 1000 stays 1000 with the meters label. The unit choice below repeats this
            // comparison, so the two must change together.
            Double dist = GetItem(position).Distance > _appConfiguration.StoreLocatorDistanceUnitConvertionLimit ?
                                    Math.Round((GetItem(position).Distance / 1000), 1) : GetItem(position).Distance;

            String dist_unit = GetItem(position).Distance > _appConfiguration.StoreLocatorDistanceUnitConvertionLimit ?
                                        _appConfiguration.StoreLocatorDistanceUnit_Kilometers : _appConfiguration.StoreLocatorDistanceUnit_Meters;

            // A distance of exactly zero hides the label instead of showing "0"; a recycled row is
            // made visible again for a store with a distance.
            if (GetItem(position).Distance == 0)
            {
                tvDistance.Visibility = ViewStates.Gone;
            }
            else
            {
                tvDistance.Visibility = ViewStates.Visible;
                tvDistance.Text = string.Format("{0} {1}", dist, dist_unit);
                tvDistance.SetTextColor(Utils.ColorEncConverter.ConvertToColor(_appConfiguration.WhiteLabelTextColor));
            }

            return convertView;
        }

        /// <summary>
        /// Copies every item into a new list in adapter order, so callers can change the returned
        /// list without touching the adapter. An empty adapter gives an empty list.
        /// </summary>
        public IList<StoreLocatorItem> GetItems()
        {
            IList<StoreLocatorItem> ret = new List<StoreLocatorItem>();

            for (int i = 0; i < this.Count; i++)
            {
                ret.Add(GetItem(i));
            }

            return ret;
        }

    }

    /// <summary>
    /// A plain data holder for one store row. Distance is compared against the unit limit, and a
    /// value of exactly zero hides the distance label.
    /// </summary>
    public class StoreLocatorItem
    {
        public StoreLocatorItem()
        {

        }
        
        public int Id { get; set; }

        public String Name { get; set; }

        public String FormattedAddress { get; set; }

        public double Distance { get; set; }

    }
}
