// Jobs 4, 5, 9-12 and 16: home, side menu, card, social, profile, settings and info pages.
using System;
using Android.Webkit;
using Android.Widget;
using AndroidHost;
using LanteLor.Droid;
using LanteLor.Shared.Managers;
using Xunit;

namespace LanteLor.Tests
{
	/// <summary>
	/// Every test here starts with LogIn from the base class, so each one runs against a fresh
	/// HOME, a freshly started server and a freshly started app. The numbers passed to Menu are
	/// positions in the side menu's list.
	/// </summary>
	public class MemberTests : PhoneTest
	{
		[Fact]
		public void HomeOpensStoreLocatorAndNotificationsWithTheUnreadCount()
		{
			LogIn();
			Assert.Equal(Config.HomeMenuTitle, Text("home_title"));
			// A new member has 0 unread. One push raises the counter to 1 while home is still on
			// screen, so the count is expected to refresh without reopening home.
			Assert.Equal("0", Text("home_notifications_count"));
			Phone.Push("Saldi", "Sconti del 20%", "<p>Sconti</p>", null);
			Assert.Equal("1", Text("home_notifications_count"));
			Tap("home_notifications_button");
			WaitFor<NotificationsActivity>();
			Phone.Back();
			WaitFor<HomeActivity>();
			Tap("home_store_locator_button");
			WaitFor<StoreLocatorActivity>();
		}

		[Fact]
		public void SideMenuOpensSectionsAndLinksAndLogsOut()
		{
			LogIn();
			// The side menu frame is hidden right after login. Menu opens it with the menu button
			// before picking an entry.
			Assert.False(Phone.Top.FindViewById<FrameLayout>(Phone.IdOf("sliding_menu_frame")).IsShown);
			Menu(4);
			// Entry 4 is a link rather than a page, so it is checked only through the OPEN event
			// that the phone logs.
			Assert.Equal(new[] { "OPEN: android.intent.action.VIEW http://www.brandshop.example/it/it/index_pc.html#.VIwxKyvF_Cd" }, Events("OPEN"));
			Assert.Equal("Mario Rossi", Text("tvMenuFragmentProfileName"));
			// Item is used directly here, without tapping the menu button again, and position 3
			// leads to the profile.
			Item("list", 3);
			WaitFor<ProfileActivity>();
			Menu(7);
			WaitFor<SettingsActivity>();
			Tap("sliding_menu_button");
			Tap("llMenuFragmentLogoutContainer");
			WaitFor<LoginActivity>();
			// Logout must both clear the stored login flag and undo the push registration.
			Assert.False(new ProfileManager().GetCurrentLoggedProfile().IsLoggedIn);
			Assert.False(Phone.GcmRegistered);
			Phone.Back();
			Phone.WaitIdle();
			// Back from the login screen leaves no activity at all. This shows that no home screen
			// sits under login after logout.
			Assert.Null(Phone.Top);
		}

		[Fact]
		public void CardShowsPointsAndABarcodeSizedToTheOrientation()
		{
			LogIn();
			Menu(2);
			WaitFor<CardDetailsActivity>();
			Assert.Equal("1250 " + Config.PointUnit, Text("cardAvailablePoints"));
			Assert.Equal(RossiCard, Text("cardCode"));
			// The barcode is 500 pixels wide in the starting orientation and 900 after Rotate. The
			// view is looked up again because rotation can recreate the activity.
			Assert.Equal(500, Find<ImageView>("barcodeImg").Bitmap.Width);
			Phone.Rotate();
			Assert.Equal(900, Find<ImageView>("barcodeImg").Bitmap.Width);
			Tap("buttonCookiesinCard");
			Assert.Equal(new[] { "OPEN: android.intent.action.VIEW http://www.brand.example/it/it/12379.html#.VKz7XyuG89Q" }, Events("OPEN"));
		}

		[Fact]
		public void SocialPagesOpenInTheirAppElseTheBrowserElseAToast()
		{
			// For this second member, menu entry 2 opens the social page instead of the card page,
			// so menu positions depend on who is logged in.
			LogIn("8001234500023", "Bianchi");
			Menu(2);
			WaitFor<SocialActivity>();
			// With the fb scheme registered, the first button is expected to open an fb: link and
			// the second a web link.
			Phone.Schemes.Add("fb");
			Tap("SocialFacebookButton");
			Tap("SocialTwitterButton");
			Assert.Equal(new[] { "OPEN: android.intent.action.VIEW fb://page/100000000000001", "OPEN: android.intent.action.VIEW https://twitter.com/ExampleBrand" }, Events("OPEN"));
			// With every scheme removed, the third button has nothing to open and falls back to a
			// toast.
			Phone.Schemes.Clear();
			Tap("SocialYoutubeButton");
			Assert.Equal(new[] { "TOAST: Internet browser non installato" }, Events("TOAST"));
		}

		[Fact]
		public void ProfileShowsTheMembersData()
		{
			LogIn();
			Menu(3);
			WaitFor<ProfileActivity>();
			Assert.Equal("Mario", Text("profile_first_name_detail"));
			Assert.Equal("mario.rossi@mail.example", Text("profile_email_detail"));
			Assert.Equal(RossiCard, Text("profile_cardcode_detail"));
			// The other profile data is rendered into a web view, so the test checks the web
			// view's loaded data rather than a text view.
			Assert.Contains("Milano Duomo", Find<WebView>("profile_other_data").Data);
		}

		[Fact]
		public void SettingsAreSavedAndPushIsDroppedWhenOff()
		{
			LogIn();
			Menu(7);
			WaitFor<SettingsActivity>();
			Assert.True(Find<CheckBox>("settings_push_notification_get_push_notification_checkbox").Checked);
			// Each tap flips its checkbox, and the change is expected to be stored at once, as
			// read back through a new SettingsManager.
			Tap("settings_push_notification_get_push_notification_checkbox");
			Tap("settings_general_location_checkbox");
			Assert.False(new SettingsManager().GetCurrentSettings().PushNotificationEnabled);
			Assert.False(new SettingsManager().GetCurrentSettings().LocationNotificationEnabled);
			// With both settings off, a push and a position at the store must leave the status bar
			// empty and nothing stored. The messages are dropped, not just hidden.
			Phone.Push("Saldi", "Sconti", null, null);
			Phone.SetLocation(DuomoLatitude, DuomoLongitude);
			Assert.Empty(Phone.StatusBar);
			Assert.Empty(new NotificationsManager().GetAllPaged(10, 0));
		}

		[Fact]
		public void InfoEntriesLoadTheirPages()
		{
			LogIn();
			Menu(6);
			WaitFor<InfoActivity>();
			// Each tuple holds the button id, the web view id on the page the button opens, and
			// the URL that view should load.
			var pages = new[]
			{
				Tuple.Create("info_faq_button", "wvFaqContent", Config.FaqContent),
				Tuple.Create("info_cookies_use_button", "wvCookiesUseContent", Config.CookiesUseContent),
				Tuple.Create("info_privacy_policy_button", "privacy_policy_view_url", Config.PrivacyPolicyContent),
				Tuple.Create("info_support_request_button", "supportRequestContent", Config.SupportRequestContent),
				Tuple.Create("info_terms_of_service_button", "termsOfServiceContent", Config.TermsOfServiceContent)
			};
			foreach (var page in pages)
			{
				Tap(page.Item1);
				// Each entry opens a different page type, so the test waits only for InfoActivity
				// to leave the top.
				Assert.True(Phone.WaitFor(() => !(Phone.Top is InfoActivity)));
				Assert.Equal(page.Item3, Find<WebView>(page.Item2).Url);
				// Back must return to InfoActivity before the next button can be found on it.
				Phone.Back();
				WaitFor<InfoActivity>();
			}
		}
	}
}
