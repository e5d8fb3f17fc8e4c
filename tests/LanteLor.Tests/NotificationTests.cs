// Jobs 13-15: the notifications list and detail, push messages and the near-a-store notification.
using System;
using Android.Widget;
using AndroidHost;
using LanteLor.Droid;
using LanteLor.Shared.Entities;
using LanteLor.Shared.Managers;
using Xunit;

namespace LanteLor.Tests
{
	public class NotificationTests : PhoneTest
	{
		[Fact]
		public void PushIsPostedAndOpensItsDetailMarkedSeen()
		{
			LogIn();
			// Push returns true when it posts. Id 9999 is the status bar entry the tests expect
			// for pushes, and 9998 is the one for the store-proximity notice below.
			Assert.True(Phone.Push("Coupon", "Un regalo per te", "<p>Mostra il codice</p>", "CPN-2015"));
			Assert.Equal("Coupon", Phone.StatusBar[9999].Title);
			Phone.OpenNotification(9999);
			WaitFor<TaskNotification>();
			Assert.Equal("Coupon", Text("taskTitle"));
			Assert.Equal("CPN-2015", Text("taskNotificationBarcodeLabel"));
			Assert.NotNull(Find<ImageView>("taskNotificationBarcodeImage").Bitmap);
			// Opening the detail marks the stored notification seen and removes it from the status
			// bar. GetAllPaged(1, 0) reads the first item, the only one here.
			Assert.True(new NotificationsManager().GetAllPaged(1, 0)[0].Seen);
			Assert.Empty(Phone.StatusBar);
			Phone.Back();
			WaitFor<HomeActivity>();
			// Back on home, the unread count drops to 0.
			Assert.Equal("0", Text("home_notifications_count"));
		}

		[Fact]
		public void ListShowsNewestFirstMarksUnreadAndPages()
		{
			var manager = new NotificationsManager();
			// Three notifications are saved on consecutive days before login. GetAllPaged(1, 2)
			// takes one item at offset 2, which with newest first is the oldest, so only that one
			// is marked seen.
			for (int day = 1; day <= 3; day++)
				manager.Save(new Notification { Date = new DateTime(2015, 3, day), Title = "Avviso " + day, ShortDescription = "Testo", Content = "<p>x</p>" });
			manager.SetAsSeen(manager.GetAllPaged(1, 2)[0]);
			// The page size of 2 is set before login, so the list first loads only two rows.
			Config.NotificationsPagedItems = 2;
			LogIn();
			Tap("home_notifications_button");
			WaitFor<NotificationsActivity>();
			Assert.Equal(new[] { "Avviso 3", "Avviso 2" }, Rows("notifications_list", "itemNotificationTitle"));
			// Scrolling to row 1, the last row loaded, pulls in the next page with the third row.
			Phone.Run(() => Find<ListView>("notifications_list").ScrollTo(1));
			Assert.Equal(new[] { "Avviso 3", "Avviso 2", "Avviso 1" }, Rows("notifications_list", "itemNotificationTitle"));
			// The label is visible for the two unseen items. It is hidden for the seen one, which
			// Rows reports as null.
			Assert.Equal(new[] { "NUOVA!", "NUOVA!", null }, Rows("notifications_list", "unreadNotificationLabel"));
			Item("notifications_list", 1);
			WaitFor<TaskNotification>();
			Assert.Equal("Avviso 2", Text("taskTitle"));
			// 3 saved, minus 1 seen beforehand, minus 1 opened here, leaves exactly 1 unread.
			Assert.Equal(1, new NotificationsManager().GetUnreadCount());
		}

		[Fact]
		public void NearAStoreIsToldOncePerStoreAndOpensItsDetails()
		{
			LogIn();
			// A position next to the first store posts a proximity notice that names that store.
			Phone.SetLocation(45.4655, 9.1915);
			Assert.Equal(string.Format(Config.LocationNotificationMessage, "LanteLor Milano Duomo"), Phone.StatusBar[9998].Text);
			Phone.StatusBar.Clear();
			// A second point near the same store must not notify again, and the point further off
			// posts nothing either.
			Phone.SetLocation(45.4656, 9.1917);
			Phone.SetLocation(45.6, 9.5);
			Assert.Empty(Phone.StatusBar);
			// A point near another store notifies for that store, and opening the notice shows
			// that store's details.
			Phone.SetLocation(46.0047, 8.9504);
			Phone.OpenNotification(9998);
			WaitFor<StoreLocatorDetailsActivity>();
			Assert.Equal("LanteLor Lugano", Text("storeLocatorDetailsNome"));
		}
	}
}
