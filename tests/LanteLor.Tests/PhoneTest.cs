// Set-up shared by the tests: a fresh HOME, the loyalty server stand-in on a free port, and the app
// started on the console phone's host controls (AndroidHost.Phone).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidHost;
using LanteLor.Droid;
using LanteLor.Server;
using LanteLor.Shared.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanteLor.Tests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so the constructor and Dispose wrap every test.
	/// The assembly attribute runs tests one at a time because Phone, Config and HOME are shared by
	/// the whole process.
	/// </summary>
	public abstract class PhoneTest : IDisposable
	{
		/// <summary>Mario Rossi's card in stubs/Server/data.json.</summary>
		protected const string RossiCard = "8001234500016";
		protected const double DuomoLatitude = 45.4642, DuomoLongitude = 9.19;

		protected readonly LoyaltyServer Server;
		readonly string _home;

		protected PhoneTest()
		{
			// The invariant culture keeps formatted numbers, such as the "2.3 km" distance label,
			// the same on any machine locale.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			// A unique temp directory is set as HOME, so nothing the app keeps under HOME carries
			// over from one test to the next.
			_home = Path.Combine(Path.GetTempPath(), "lantelor-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(_home);
			Environment.SetEnvironmentVariable("HOME", _home);
			// Port 0 lets the server pick a free port. Its real URL is then put into the app
			// config before any test starts the app.
			Server = LoyaltyServer.Start(0);
			Config.ServerUrl = Server.Url;
			// These are defaults for every test. Single tests lower the page sizes after
			// construction and before opening a list.
			Config.GpsEnabledCheck = false;
			Config.StoreLocatorPagedItems = 20;
			Config.NotificationsPagedItems = 20;
		}

		protected Configurations Config { get { return Configurations.Instance; } }

		public void Dispose()
		{
			// Crash events are gathered before Stop. The assertion comes last, so a crash still
			// lets the phone, server and directory be cleaned up before the test fails.
			List<string> crashes = Phone.Events.Where(e => e.StartsWith("CRASH")).ToList();
			Phone.Stop();
			Server.Stop();
			Directory.Delete(_home, true);
			Assert.Empty(crashes);
		}

		protected void StartApp()
		{
			Phone.Start(typeof(LoadingActivity).Assembly);
		}

		protected void WaitFor<T>()
		{
			// Polls through Phone.WaitFor, and on failure names both the expected activity and the
			// one shown.
			Assert.True(Phone.WaitFor(() => Phone.Top is T), string.Format("{0} expected, {1} shown", typeof(T).Name, Phone.Top));
		}

		protected void LogIn(string cardCode = RossiCard, string surname = "Rossi")
		{
			StartApp();
			WaitFor<LoginActivity>();
			Type("loginCardcode", cardCode);
			Type("loginLastName", surname);
			Tap("loginButton");
			WaitFor<HomeActivity>();
		}

		protected T Find<T>(string id) where T : View
		{
			// Looks only in the top activity and requires the view to be shown, so a hidden view
			// fails just like a missing one.
			T view = Phone.Top.FindViewById<T>(Phone.IdOf(id));
			Assert.True(view != null && view.IsShown, id + " not shown");
			return view;
		}

		protected string Text(string id)
		{
			return Find<TextView>(id).Text;
		}

		protected void Type(string id, string text)
		{
			EditText field = Find<EditText>(id);
			// View changes are made inside Phone.Run rather than directly on the test thread.
			Phone.Run(() => field.Text = text);
		}

		protected void Tap(string id)
		{
			View view = Find<View>(id);
			Phone.Run(() => view.PerformClick());
		}

		protected void Item(string id, int position)
		{
			AdapterView list = Find<AdapterView>(id);
			// A spinner is driven by selecting the position. Any other list gets an item click at
			// that position.
			Phone.Run(() => { if (list is Spinner) ((Spinner)list).SetSelection(position); else list.PerformItemClick(position); });
		}

		/// <summary>Opens the side menu and picks its entry at the position.</summary>
		protected void Menu(int position)
		{
			Tap("sliding_menu_button");
			Item("list", position);
		}

		/// <summary>The texts of one view in each row of a list, as drawn.</summary>
		protected List<string> Rows(string listId, string viewId)
		{
			var rows = new List<string>();
			AdapterView list = Find<AdapterView>(listId);
			Phone.Run(() =>
			{
				for (int i = 0; i < list.Count; i++)
				{
					TextView view = list.RowView(i).FindViewById<TextView>(Phone.IdOf(viewId));
					// A label that is not visible is reported as null, so tests can check which
					// rows hide it.
					rows.Add(view.Visibility == ViewStates.Visible ? view.Text : null);
				}
			});
			return rows;
		}

		protected static List<string> Events(string prefix)
		{
			// Filtering happens under the lock on Events, and the result is copied to a list so
			// later events do not change it.
			lock (Phone.Events)
				return Phone.Events.Where(e => e.StartsWith(prefix)).ToList();
		}
	}
}
