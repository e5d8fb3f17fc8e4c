// Jobs 1-3: splash, login (with the barcode scan) and registration; the rules they rest on.
using System.Linq;
using AndroidHost;
using LanteLor.Droid;
using LanteLor.Shared.Entities;
using LanteLor.Shared.Managers;
using LanteLor.Shared.Utilities;
using LanteLor.Shared.WebServices;
using Xunit;

namespace LanteLor.Tests
{
	public class StartTests : PhoneTest
	{
		[Fact]
		public void SplashSendsANewMemberToLogin()
		{
			StartApp();
			// Right after start the splash is on top, and the wait that follows lets it hand over
			// to login.
			Assert.IsType<LoadingActivity>(Phone.Top);
			WaitFor<LoginActivity>();
			Assert.False(Phone.GcmRegistered);
		}

		[Theory]
		[InlineData(true, "Rossi", true)]
		[InlineData(true, "Verdi", false)]
		[InlineData(false, "Verdi", true)]
		public void SplashVerifiesASavedLoginOnlineAndTrustsItOffline(bool network, string savedSurname, bool home)
		{
			// A logged-in profile is saved before start to act as a stored login. The saved
			// surname decides whether the server accepts it.
			new ProfileManager().SaveProfile(new Profile { CardCode = RossiCard, LastName = savedSurname, IsLoggedIn = true });
			Phone.NetworkEnabled = network;
			StartApp();
			Assert.True(Phone.WaitFor(() => Phone.Top is HomeActivity || Phone.Top is LoginActivity));
			// Online with the right surname goes home. Online with a wrong surname goes to login,
			// with the flag cleared and no push registration. Offline, the saved login is kept and
			// goes home even with the wrong surname.
			Assert.Equal(home, Phone.Top is HomeActivity);
			Assert.Equal(home, new ProfileManager().GetCurrentLoggedProfile().IsLoggedIn);
			Assert.Equal(home, Phone.GcmRegistered);
		}

		[Fact]
		public void LoginOpensHomeAndKeepsTheMember()
		{
			// The lower-case surname checks that the surname match ignores case.
			LogIn(RossiCard, "rossi");
			Profile profile = new ProfileManager().GetCurrentLoggedProfile();
			Assert.True(profile.IsLoggedIn);
			Assert.Equal("Mario", profile.FirstName);
			Assert.True(Phone.GcmRegistered);
			// The login activity must not stay in the stack under home.
			Assert.DoesNotContain(typeof(LoginActivity), Phone.Activities.Select(a => a.GetType()));
		}

		[Fact]
		public void LoginShowsFieldErrorsAndServerRefusal()
		{
			StartApp();
			WaitFor<LoginActivity>();
			// With both fields empty, each field gets its own error text.
			Tap("loginButton");
			Assert.Equal(Config.LoginEmptyCardErrorMessage, Find<Android.Widget.EditText>("loginCardcode").Error);
			Assert.Equal(Config.LoginEmptyLastNameErrorMessage, Find<Android.Widget.EditText>("loginLastName").Error);

			// A five-digit card code is refused on the card field alone. The surname error is
			// cleared, and no toast shows.
			Type("loginCardcode", "12345");
			Type("loginLastName", "Rossi");
			Tap("loginButton");
			Assert.Equal(Config.LoginWrongEmailErrorMessage, Find<Android.Widget.EditText>("loginCardcode").Error);
			Assert.Null(Find<Android.Widget.EditText>("loginLastName").Error);
			Assert.Empty(Events("TOAST"));

			// A valid code with the wrong surname gives exactly one refusal toast. Login stays on
			// top and the button is left enabled.
			Type("loginCardcode", RossiCard);
			Type("loginLastName", "Bianchi");
			Tap("loginButton");
			Assert.Equal(new[] { "TOAST: " + Config.LoginFailedMessage }, Events("TOAST"));
			Assert.IsType<LoginActivity>(Phone.Top);
			Assert.True(Find<Android.Widget.Button>("loginButton").Enabled);
		}

		[Fact]
		public void ScanFillsTheCardCodeWithEanFormatsOnly()
		{
			StartApp();
			WaitFor<LoginActivity>();
			// A CODE_128 scan leaves the card field empty (null text), while an EAN_13 scan fills
			// it.
			Phone.CameraFormat = "CODE_128";
			Phone.CameraText = "ABC-123";
			Tap("scan_button");
			Assert.Null(Text("loginCardcode"));

			Phone.CameraFormat = "EAN_13";
			Phone.CameraText = RossiCard;
			Tap("scan_button");
			Assert.Equal(RossiCard, Text("loginCardcode"));
		}

		void OpenRegisterWithName()
		{
			StartApp();
			WaitFor<LoginActivity>();
			Tap("registerButton");
			WaitFor<RegisterActivity>();
			Type("RegisterFirstName", "Anna");
			Type("RegisterLastName", "Neri");
		}

		[Fact]
		public void RegisterAddsAMemberWithATemporaryCard()
		{
			OpenRegisterWithName();
			// A successful registration shows a toast and returns to login. The server now holds
			// the member with a temporary card whose code passes the card-code check and appears
			// in the last mail sent.
			Type("RegisterEmail", "anna.neri@mail.example");
			Tap("RegisterButton");
			Assert.Equal(new[] { "TOAST: " + Config.RegisterSuccessMessage }, Events("TOAST"));
			WaitFor<LoginActivity>();
			Profile member = Server.Data.Members.Single(m => m.Email == "anna.neri@mail.example");
			Assert.True(member.TemporaryCard);
			Assert.True(Validators.CardCodeValid(member.CardCode));
			Assert.Contains(member.CardCode, Server.LastMail);
		}

		[Fact]
		public void RegisterRefusesAnEmptyFieldOrAKnownEmail_BackAndFooterWork()
		{
			OpenRegisterWithName();
			// The first tap has an empty email. The second uses an existing member's email in
			// upper case. That makes two failure toasts, and the count staying at 4 shows neither
			// was added.
			Tap("RegisterButton");
			Type("RegisterEmail", "MARIO.ROSSI@mail.example");
			Tap("RegisterButton");
			Assert.Equal(2, Events("TOAST: " + Config.RegisterFailedMessage).Count);
			Assert.Equal(4, Server.Data.Members.Count);

			// The footer link opens the privacy URL from config, and the header back button
			// returns to login.
			Tap("footer_privacy_policy");
			Assert.Equal(new[] { "OPEN: android.intent.action.VIEW " + Config.PrivacyPolicyContent }, Events("OPEN"));
			Tap("header_back_button");
			WaitFor<LoginActivity>();
		}

		[Fact]
		public void CardCodeValidation()
		{
			// A 13-digit and an 8-digit code pass. Twelve digits, or a letter among the digits,
			// fail.
			Assert.True(Validators.CardCodeValid("8001234500016"));
			Assert.True(Validators.CardCodeValid("96385074"));
			Assert.False(Validators.CardCodeValid("800123450001"));
			Assert.False(Validators.CardCodeValid("80012345000A6"));
			Assert.False(Validators.CardCodeValid(""));
		}

		[Fact]
		public void WebServiceFailuresAreResultsNotExceptions()
		{
			// A wrong customer password must give an unsuccessful result, not an exception. The
			// finally restores it, since the constructor does not reset this setting for later
			// calls or tests.
			string password = Config.CustomerPassword;
			Config.CustomerPassword = "wrong";
			try
			{
				Assert.False(WebService.Instance.AccessByCardCodeNLastName("Rossi", RossiCard).Result.Success);
			}
			finally
			{
				Config.CustomerPassword = password;
			}
			Assert.True(WebService.Instance.GetStores().Result.Success);
			// With the server stopped, the call still returns a result: unsuccessful, with a
			// message. No profile is stored.
			Server.Stop();
			JsonRequestResult<Profile> result = WebService.Instance.AccessByCardCodeNLastName("Rossi", RossiCard).Result;
			Assert.False(result.Success);
			Assert.NotNull(result.Message);
			Assert.Null(new ProfileManager().GetCurrentLoggedProfile());
		}
	}
}
