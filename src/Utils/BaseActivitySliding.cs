using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using LanteLor.Shared.Managers;
using LanteLor.Shared.Utilities;

namespace LanteLor.Droid.Utils
{
	/// <summary>
	/// Base of the screens after login, with the side menu laid over the content.
	/// </summary>
	public class BaseActivitySliding : Android.Support.V4.App.FragmentActivity
	{
		bool _loginCheck;

		protected Configurations AppConfigurations { get; private set; }

		public BaseActivitySliding (bool loginCheck = true)
		{
			this._loginCheck = loginCheck;
			this.AppConfigurations = Configurations.Instance;
		}

		/// <summary>
		/// With the check on, a screen reached without a logged-in member gives way to login.
		/// </summary>
		protected override void OnResume ()
		{
			base.OnResume ();

			if (this._loginCheck)
			{
				IProfileManager profileManager = new ProfileManager ();
				var profile = profileManager.GetCurrentLoggedProfile ();

				if (profile == null || !profile.IsLoggedIn)
				{
					this.StartActivity (new Intent (this, typeof(LoginActivity)));
					this.Finish ();
				}
			}
		}

		/// <summary>
		/// Call after SetContentView: adds the menu button and the hidden menu frame.
		/// </summary>
		protected void OnCreateMenu ()
		{
			View menuView = this.LayoutInflater.Inflate (Resource.Layout.sliding_menu, null);
			this.AddContentView (menuView, new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

			var fragment = new MenuFragment ();
			this.SupportFragmentManager.BeginTransaction ().Replace (Resource.Id.sliding_menu_frame, fragment).Commit ();

			View menuFrame = menuView.FindViewById<View> (Resource.Id.sliding_menu_frame);
			var menuButton = menuView.FindViewById<ImageButton> (Resource.Id.sliding_menu_button);
			menuButton.Click += (object sender, EventArgs e) => {
				menuFrame.Visibility = menuFrame.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
			};
		}
	}
}
