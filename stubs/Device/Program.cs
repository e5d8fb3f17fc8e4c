// The console phone: stands in for an Android device. It installs the app on the platform stand-in
// (stubs/Android), starts its MainLauncher activity and takes a user's commands from stdin, one a
// line; after each it prints what changed on the screen and what the member was told.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Gms.Maps;
using Android.Graphics;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidHost;

namespace LanteLor.Device
{
	public static class Program
	{
		static string _lastScreen;
		static int _lastEvent;

		public static void Main(string[] args)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			string home = Path.Combine(AppContext.BaseDirectory, "data");
			Directory.CreateDirectory(home);
			Environment.SetEnvironmentVariable("HOME", home);
			int server = Array.IndexOf(args, "--server");
			if (server >= 0 && server + 1 < args.Length)
				LanteLor.Shared.Utilities.Configurations.Instance.ServerUrl = args[server + 1];

			Phone.Start(typeof(LanteLor.Droid.LoadingActivity).Assembly);
			Phone.WaitIdle();
			PrintChanges(false);
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				if (line.Trim().Length == 0)
					continue;
				bool force = false;
				try
				{
					force = Execute(line.Trim());
				}
				catch (Exception e)
				{
					Console.WriteLine("ERROR: " + e.Message);
				}
				Phone.WaitIdle();
				PrintChanges(force);
			}
		}

		/// <summary>Runs one command; true when the screen is to be printed even if unchanged.</summary>
		static bool Execute(string line)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Length > words[0].Length ? line.Substring(words[0].Length).Trim() : string.Empty;
			switch (words[0])
			{
				case "screen":
					return true;
				case "type":
					EditText field = (EditText)FindView(words[1]);
					Phone.Run(() => field.Text = rest.Substring(words[1].Length).Trim());
					break;
				case "tap":
					View view = FindView(words[1]);
					Phone.Run(() => { if (!view.PerformClick()) Console.WriteLine("nothing happens"); });
					break;
				case "item":
					AdapterView list = (AdapterView)FindView(words[1]);
					int position = int.Parse(words[2]);
					if (list is Spinner)
						Phone.Run(() => ((Spinner)list).SetSelection(position));
					else
						Phone.Run(() => list.PerformItemClick(position));
					break;
				case "scroll":
					AbsListView scrolled = (AbsListView)FindView(words[1]);
					Phone.Run(() => scrolled.ScrollTo(int.Parse(words[2])));
					break;
				case "back":
					Phone.Back();
					break;
				case "dialog":
					Phone.AnswerDialog(words[1] == "yes");
					break;
				case "wait":
					Thread.Sleep((int)(double.Parse(words[1], CultureInfo.InvariantCulture) * 1000));
					break;
				case "gps":
					Phone.GpsEnabled = words[1] == "on";
					break;
				case "network":
					Phone.NetworkEnabled = words[1] == "on";
					break;
				case "location":
					Phone.SetLocation(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture));
					break;
				case "apps":
					Phone.Schemes.Clear();
					Phone.Schemes.UnionWith(words.Skip(1));
					break;
				case "rotate":
					Phone.Rotate();
					break;
				case "scan":
					Phone.CameraFormat = words[1] == "none" ? null : words[1];
					Phone.CameraText = words[1] == "none" ? null : words[2];
					break;
				case "push":
					string[] parts = rest.Split('|');
					if (!Phone.Push(parts[0], parts.ElementAtOrDefault(1), parts.ElementAtOrDefault(2), parts.ElementAtOrDefault(3)))
						Console.WriteLine("not registered for push messages");
					break;
				case "notifications":
					foreach (var entry in Phone.StatusBar)
						Console.WriteLine("NOTIFICATION {0}: {1} | {2}", entry.Key, entry.Value.Title, entry.Value.Text);
					break;
				case "open":
					Phone.OpenNotification(int.Parse(words[1]));
					break;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
			return false;
		}

		static View FindView(string name)
		{
			View view = Phone.Top == null ? null : Phone.Top.FindViewById<View>(Phone.IdOf(name));
			if (view == null || !view.IsShown)
				throw new InvalidOperationException("no view shown with id " + name);
			return view;
		}

		static void PrintChanges(bool force)
		{
			string screen = null;
			Phone.Run(() => screen = Phone.Top == null ? "== (no activity) ==\n" : Render(Phone.Top));
			if (force || screen != _lastScreen)
				Console.Write(screen);
			_lastScreen = screen;
			lock (Phone.Events)
			{
				foreach (string line in Phone.Events.Skip(_lastEvent))
					Console.WriteLine(line);
				_lastEvent = Phone.Events.Count;
			}
		}

		static string Render(Android.App.Activity activity)
		{
			var text = new StringBuilder(string.Format("== {0} ==\n", activity.GetType().Name));
			foreach (View child in activity.ContentView.Children)
				Render(child, 1, text);
			if (Phone.Dialog != null && Phone.Dialog.Showing)
				text.AppendLine("  (dialog open: dialog yes|no)");
			return text.ToString();
		}

		static void Render(View view, int depth, StringBuilder text)
		{
			text.Append(new string(' ', depth * 2)).Append(view.GetType().Name);
			string id = view.Id == 0 ? null : Phone.NameOfId(view.Id);
			if (id != null) text.Append(" #").Append(id);
			if (view.Visibility != ViewStates.Visible) { text.AppendLine(" (gone)"); return; }
			if (!view.Enabled) text.Append(" (disabled)");
			TextView label = view as TextView;
			if (label != null)
			{
				if (label.Text != null) text.AppendFormat(" \"{0}\"", label.Text);
				if (label.Hint != null) text.AppendFormat(" hint=\"{0}\"", label.Hint);
				if (label.Error != null) text.AppendFormat(" error=\"{0}\"", label.Error);
			}
			if (view is CheckBox) text.Append(((CheckBox)view).Checked ? " [x]" : " [ ]");
			ImageView image = view as ImageView;
			if (image != null && image.Bitmap != null) text.AppendFormat(" bitmap={0}x{1}", image.Bitmap.Width, image.Bitmap.Height);
			else if (image != null && image.ImageResource != 0) text.Append(" image=").Append(typeof(LanteLor.Droid.Resource.Drawable).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == image.ImageResource)?.Name);
			WebView web = view as WebView;
			if (web != null) text.AppendFormat(" url={0}", web.Url).Append(web.Data == null ? "" : " data=\"" + web.Data.Replace("\n", " ") + "\"");
			text.AppendLine();
			MapView map = view as MapView;
			if (map != null)
			{
				foreach (var marker in map.Map.Markers)
					text.AppendFormat("{0}marker \"{1}\" at {2}\n", new string(' ', depth * 2 + 2), marker.Title, marker.Position);
				if (map.Map.CameraPosition != null)
					text.AppendFormat("{0}camera at {1} zoom {2}\n", new string(' ', depth * 2 + 2), map.Map.CameraPosition.Target, map.Map.CameraPosition.Zoom);
			}
			Spinner spinner = view as Spinner;
			if (spinner != null && spinner.Adapter != null && spinner.Count > 0)
				text.AppendFormat("{0}selected {1}: {2}\n", new string(' ', depth * 2 + 2), spinner.SelectedItemPosition, spinner.Adapter.GetItem(spinner.SelectedItemPosition));
			ListView list = view as ListView;
			if (list != null)
				for (int i = 0; i < list.Count; i++)
				{
					text.AppendFormat("{0}[{1}]\n", new string(' ', depth * 2 + 2), i);
					Render(list.RowView(i), depth + 2, text);
				}
			ViewGroup group = view as ViewGroup;
			if (group != null && !(view is AdapterView))
				foreach (View child in group.Children)
					Render(child, depth + 1, text);
		}
	}
}
