/*
 * Builds the app's side navigation menu as a list fragment. The constructor fills a fixed, ordered
 * list of entries and picks the third one by whether the logged profile has a temporary card.
 * OnActivityCreated fills the header with the profile name, card code and a logout action, then
 * copies the list into a MenuAdapter. A tap opens an activity of the entry's type, or a browser
 * view of the entry's link for the two link entries. The choice is made by row position, so list
 * order and the click handler must stay in step.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using LanteLor.Shared.Utilities;
using LanteLor.Droid.Utils;
using LanteLor.Shared.Managers;
using Android.Support.V4.App;

namespace LanteLor.Droid {
	public class MenuFragment : Android.Support.V4.App.ListFragment {
		
		private Configurations _appConfigurations;
        private IProfileManager _profileManager;

        #region Private Classes

        /// <summary>
        /// Each entry carries either ActivityType, opened inside the app, or ExtLink, opened
        /// through an ActionView intent. Which one is used depends on the entry's position, not on
        /// which property is set.
        /// </summary>
        private class MenuItem {
			
			public string Tag { get; set; }
			public int IconRes { get; set; }
			public System.Type ActivityType { get; set; }
            public string ExtLink { get; set; }

		}

        private class MenuAdapter : ArrayAdapter<MenuFragment.MenuItem> {

            private Configurations _appConfigurations;

			public MenuAdapter(Context context) 
				: base(context, 0) {

                _appConfigurations = Configurations.Instance;
			}

			/// <summary>
			/// Icon, title and colour are set on every call, including for recycled rows, so a
			/// reused row never keeps the previous entry's content.
			/// </summary>
			public override View GetView(int position, View convertView, ViewGroup parent)	{
				
				if (convertView == null) {
					convertView = LayoutInflater.From(Context).Inflate(Resource.Layout.MenuListItem, null);
                }

                var icon = convertView.FindViewById<ImageView>(Resource.Id.ivMenuItemIcon);
				icon.SetImageResource(GetItem(position).IconRes);
                
				var title = convertView.FindViewById<TextView>(Resource.Id.tvMenuItemTitle);
				title.Text = GetItem(position).Tag;
                title.SetTextColor(ColorEncConverter.ConvertToColor(_appConfigurations.MenuLabelTextColor));
				
				return convertView;
			}
		}

        #endregion

        /// <summary>
        /// The list always holds eight entries, since exactly one of the social and card-details
        /// entries is added: home 0, store locator 1, social or card details 2, profile 3, the two
        /// link entries 4 and 5, info 6, settings 7. Inserting, removing or reordering entries
        /// ahead of the link entries moves them away from the positions OnListItemClick treats as
        /// links.
        /// </summary>
        public MenuFragment() {

            _appConfigurations = Configurations.Instance;
            _profileManager = new ProfileManager();

			_menuList.Add(new MenuItem { 
                IconRes = ResourceLoader.GetResourceIdByName (_appConfigurations.HomeMenuIcon), 
                Tag = _appConfigurations.HomeMenuTitle, 
                ActivityType = typeof(HomeActivity) });
			
            _menuList.Add(new MenuItem { 
                IconRes = ResourceLoader.GetResourceIdByName (_appConfigurations.StoreLocatorMenuIcon), 
                Tag = _appConfigurations.StoreLocatorMenuTitle, 
                ActivityType = typeof(StoreLocatorActivity) });

            // The profile is read once here, so the choice between social and card details holds
            // for this fragment's lifetime. A change to the card status shows only in a new
            // MenuFragment.
            var profile = _profileManager.GetCurrentLoggedProfile();
            if (profile.TemporaryCard)
            {
                _menuList.Add(new MenuItem { 
                    IconRes = ResourceLoader.GetResourceIdByName("menu_social"), 
                    Tag = _appConfigurations.SocialButtonLabel, 
                    ActivityType = typeof(SocialActivity) });
            }
            else
            {
                _menuList.Add(new MenuItem { 
                    IconRes = ResourceLoader.GetResourceIdByName(_appConfigurations.CardDetailsMenuIcon), 
                    Tag = _appConfigurations.CardDetailsMenuTitle, 
                    ActivityType = typeof(CardDetailsActivity) });
            }
            _menuList.Add(new MenuItem { 
                IconRes = ResourceLoader.GetResourceIdByName (_appConfigurations.ProfileMenuIcon), 
                Tag = _appConfigurations.ProfileMenuTitle, 
                ActivityType = typeof(ProfileActivity) });
			
            _menuList.Add(new MenuItem { 
                IconRes = ResourceLoader.GetResourceIdByName(_appConfigurations.CatalogoMenuIcon),
                Tag = "SCOPRI IL CATALOGO",
                ExtLink = "http://www.brandshop.example/it/it/index_pc.html#.VIwxKyvF_Cd" });

            _menuList.Add(new MenuItem { 
                IconRes = ResourceLoader.GetResourceIdByName(_appConfigurations.FitFinderMenuIcon),
                Tag = "TROVA QUELLO GIUSTO",
                ExtLink = "http://www.brandshop.example/findtheone" });

            _menuList.Add(new MenuItem { 
                IconRes = ResourceLoader.GetResourceIdByName (_appConfigurations.InfoMenuIcon), 
                Tag = _appConfigurations.InfoMenuTitle, 
                ActivityType = typeof(InfoActivity) });
		
            _menuList.Add(new MenuItem { 
                IconRes = ResourceLoader.GetResourceIdByName (_appConfigurations.SettingsIcon), 
                Tag = _appConfigurations.SettingsMenuTitle, 
                ActivityType = typeof(SettingsActivity) });
		}

		/// <summary>
		/// Field initializers run before the constructor body, so the Add calls above find an empty
		/// list already created.
		/// </summary>
		private IList<MenuItem> _menuList = new List<MenuItem> ();

		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			return inflater.Inflate(Resource.Layout.MenuFragment, null);
		}

		public override void OnActivityCreated(Bundle bundle)
		{
			base.OnActivityCreated (bundle);

            var profile = _profileManager.GetCurrentLoggedProfile();

            // View is the layout returned by OnCreateView. When it is null the header is skipped,
            // but the menu adapter is still set.
            if (View != null)
            {
                var tvMenuFragmentProfileName = View.FindViewById<TextView>(Resource.Id.tvMenuFragmentProfileName);
                tvMenuFragmentProfileName.Text = string.Format("{0} {1}", profile.FirstName, profile.LastName);
                tvMenuFragmentProfileName.SetTextColor(ColorEncConverter.ConvertToColor(_appConfigurations.MenuLabelTextColor));
                // show card number (even if it is only a temprary card)
                var tvMenuFragmentCardNumber = View.FindViewById<TextView>(Resource.Id.tvMenuFragmentCardNumber);
                tvMenuFragmentCardNumber.Text = "N° CARTA: " + profile.CardCode;
                tvMenuFragmentCardNumber.SetTextColor(ColorEncConverter.ConvertToColor(_appConfigurations.MenuLabelTextColor));

                var tvMenuFragmentLogout = View.FindViewById<TextView>(Resource.Id.tvMenuFragmentLogout);
                tvMenuFragmentLogout.Text = _appConfigurations.LogOutLabel;
                tvMenuFragmentLogout.SetTextColor(ColorEncConverter.ConvertToColor(_appConfigurations.MenuLabelTextColor));
                var ivMenuFragmentLogout = View.FindViewById<ImageView>(Resource.Id.ivMenuFragmentLogout);
                ivMenuFragmentLogout.SetImageResource(ResourceLoader.GetResourceIdByName(_appConfigurations.LogOutIcon));
                var llMenuFragmentLogoutContainer = View.FindViewById<LinearLayout>(Resource.Id.llMenuFragmentLogoutContainer);
                llMenuFragmentLogoutContainer.Click += (object sender, EventArgs e) =>
                {
                    // Logout clears the stored profile first, then opens the login screen in place
                    // of every open screen, then unregisters from push, so no later push is tied
                    // to the logged-out profile.
                    _profileManager.LogOutCurrentProfile();
                    StartActivity(new Intent(Activity, typeof(LoginActivity)).AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask));
                    PushNotificationRegister.UnregisterOnGcm(Activity);
                };
            }
            // The adapter is filled in _menuList order, so a row's position is also its index into
            // _menuList, which OnListItemClick relies on.
            MenuAdapter adapter = new MenuAdapter(Activity);
            foreach (var menu in _menuList)
            {
                adapter.Add(menu);
            }
            ListAdapter = adapter;
		}

        public override void OnListItemClick(ListView l, View v, int position, long id)
        {            
            // Indexes _menuList directly rather than the adapter, which holds only while the
            // adapter has the same entries in the same order.
            MenuItem selection = _menuList[position];

            // Positions 4 and 5 are the catalogue and fit-finder link entries; any other position
            // starts the entry's ActivityType from the hosting Activity.
            if ((position == 4)||(position == 5))
            {
                Android.Net.Uri extUri = Android.Net.Uri.Parse (selection.ExtLink);
                Intent extIntent = new Intent (Intent.ActionView,extUri);
                StartActivity (extIntent);
            }
            else
            {
                StartActivity (new Intent (Activity, selection.ActivityType));
            }
        }
	}
}
