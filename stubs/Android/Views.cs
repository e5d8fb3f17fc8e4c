// Stand-in for Mono.Android's Android.Views, Android.Widget, Android.Webkit and Android.Graphics:
// views are plain objects built from the layout XML (no drawing), only the members this app calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using AndroidHost;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	/// <summary>
	/// Unlike the platform, where Display and the window manager are separate types, this stub's
	/// Display is its own IWindowManager, and DefaultDisplay returns itself.
	/// </summary>
	public class Display : IWindowManager
	{
		internal static readonly Display Window = new Display();
		public Display DefaultDisplay { get { return this; } }
		public SurfaceOrientation Rotation { get { return Phone.Rotation; } }
	}

	public class View
	{
		public View(Context context) { Context = context; }

		public Context Context { get; private set; }
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public ViewGroup Parent { get; internal set; }
		public Color? BackgroundColor { get; private set; }
		public event EventHandler Click;

		public bool IsShown { get { return Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown); } }

		public void SetBackgroundColor(Color color) { BackgroundColor = color; }

		/// <summary>
		/// Unlike Android, whose performClick calls the click listener even on a disabled view,
		/// this stub returns false without raising Click when Enabled is false.
		/// </summary>
		public virtual bool PerformClick()
		{
			if (Click == null || !Enabled)
				return false;
			Click(this, EventArgs.Empty);
			return true;
		}

		public T FindViewById<T>(int id) where T : View { return (T)Find(id); }

		internal virtual View Find(int id) { return Id == id ? this : null; }
	}

	public class ViewGroup : View
	{
		readonly List<View> _children = new List<View>();

		public ViewGroup(Context context) : base(context) { }

		public IList<View> Children { get { return _children.AsReadOnly(); } }

		/// <summary>
		/// Unlike Android, which throws when the child already has a parent, this stub adds it and
		/// overwrites its Parent.
		/// </summary>
		public void AddView(View child)
		{
			child.Parent = this;
			_children.Add(child);
		}

		/// <summary>
		/// Unlike the platform, this leaves each removed child's Parent set.
		/// </summary>
		public void RemoveAllViews() { _children.Clear(); }

		internal override View Find(int id)
		{
			return base.Find(id) ?? _children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
		}

		public class LayoutParams
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;
			public LayoutParams(int width, int height) { }
		}
	}

	/// <summary>Builds views from the app's layout XML: Android tag names, android:id, android:visibility, fragments.</summary>
	public class LayoutInflater
	{
		const string AndroidNs = "{http://schemas.android.com/apk/res/android}";
		readonly Context _context;

		LayoutInflater(Context context) { _context = context; }

		public static LayoutInflater From(Context context) { return new LayoutInflater(context); }

		public View Inflate(int resource, ViewGroup root)
		{
			View view = Create(Phone.Layout(resource));
			if (root == null)
				return view;
			root.AddView(view);
			return root;
		}

		View Create(XElement element)
		{
			int id = Id((string)element.Attribute(AndroidNs + "id"));
			View view;
			if (element.Name.LocalName == "fragment")
			{
				// Every fragment element becomes a MapFragment here, whatever its android:name
				// says, while the platform creates the named fragment class.
				var fragment = new Gms.Maps.MapFragment();
				((App.Activity)_context).FragmentManager.Add(id, fragment);
				view = fragment.View(_context);
			}
			else
			{
				string name = element.Name.LocalName;
				Type type = new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }
					.Select(ns => typeof(View).Assembly.GetType(ns + name)).First(t => t != null);
				view = (View)Activator.CreateInstance(type, _context);
			}
			view.Id = id;
			// Only "gone" is read, so "invisible" leaves the view Visible in this stub, unlike the
			// platform.
			if ((string)element.Attribute(AndroidNs + "visibility") == "gone")
				view.Visibility = ViewStates.Gone;
			foreach (XElement child in element.Elements())
				((ViewGroup)view).AddView(Create(child));
			return view;
		}

		static int Id(string value)
		{
			if (value == null)
				return 0;
			return Phone.IdOf(value.Substring(value.IndexOf('/') + 1));
		}
	}
}

namespace Android.Widget
{
	using Android.Views;

	public class TextView : View
	{
		public TextView(Context context) : base(context) { }
		public string Text { get; set; }
		public string Hint { get; set; }
		public string Error { get; set; }
		public Color TextColor { get; private set; }
		public Typeface Typeface { get; private set; }
		public void SetTextColor(Color color) { TextColor = color; }
		public void SetTypeface(Typeface typeface, TypefaceStyle style) { Typeface = typeface; }
	}

	public class EditText : TextView { public EditText(Context context) : base(context) { } }
	public class Button : TextView { public Button(Context context) : base(context) { } }

	public class CheckBox : Button
	{
		public CheckBox(Context context) : base(context) { }
		public bool Checked { get; set; }

		public override bool PerformClick()
		{
			if (!Enabled)
				return false;
			Checked = !Checked;
			return base.PerformClick();
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		public int ImageResource { get; private set; }
		public Bitmap Bitmap { get; private set; }
		public void SetImageResource(int resId) { ImageResource = resId; Bitmap = null; }
		public void SetImageBitmap(Bitmap bitmap) { Bitmap = bitmap; ImageResource = 0; }
	}

	public class ImageButton : ImageView { public ImageButton(Context context) : base(context) { } }
	public class LinearLayout : ViewGroup { public LinearLayout(Context context) : base(context) { } }
	public class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }
	public class RelativeLayout : ViewGroup { public RelativeLayout(Context context) : base(context) { } }

	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast
	{
		string _text;
		/// <summary>
		/// The duration is ignored, and Show records the text in the phone's events instead of
		/// displaying it.
		/// </summary>
		public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast { _text = text }; }
		public void Show() { Phone.Record("TOAST: " + _text); }
	}

	public interface IAdapter
	{
		int Count { get; }
		object GetItem(int position);
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter { }
	public interface ISpinnerAdapter : IAdapter { }

	public abstract class BaseAdapter : IListAdapter, ISpinnerAdapter
	{
		public abstract int Count { get; }
		object IAdapter.GetItem(int position) { return GetItemObject(position); }
		internal abstract object GetItemObject(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		/// <summary>
		/// Empty in this stub, while Android tells the attached views to refresh.
		/// </summary>
		public void NotifyDataSetChanged() { }
	}

	public class ArrayAdapter<T> : BaseAdapter
	{
		readonly List<T> _items = new List<T>();

		public ArrayAdapter(Context context, int resource) { Context = context; }
		public ArrayAdapter(Context context, int resource, T[] objects) : this(context, resource) { _items.AddRange(objects); }

		public Context Context { get; private set; }
		public override int Count { get { return _items.Count; } }
		public T GetItem(int position) { return _items[position]; }
		internal override object GetItemObject(int position) { return _items[position]; }
		public void Add(T item) { _items.Add(item); }
		public void Clear() { _items.Clear(); }
		public void SetDropDownViewResource(int resource) { }

		/// <summary>The platform's simple item: a text of the item's ToString.</summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// Unlike the platform's ArrayAdapter, this ignores the layout resource and convertView
			// and builds a new TextView on every call.
			return new TextView(Context) { Text = GetItem(position).ToString() };
		}
	}

	public class AdapterView : ViewGroup
	{
		public AdapterView(Context context) : base(context) { }

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		/// <summary>The row views last handed out, given back to GetView as convertView for the same positions.</summary>
		internal readonly List<View> Rows = new List<View>();

		internal IAdapter Items { get; set; }
		public int Count { get { return Items == null ? 0 : Items.Count; } }

		public View RowView(int position)
		{
			View old = position < Rows.Count ? Rows[position] : null;
			View row = Items.GetView(position, old, this);
			while (Rows.Count <= position)
				Rows.Add(null);
			Rows[position] = row;
			return row;
		}

		public void PerformItemClick(int position)
		{
			if (ItemClick != null)
				ItemClick(this, new ItemClickEventArgs(this, RowView(position), position, position));
		}

		protected void RaiseItemSelected(int position)
		{
			if (ItemSelected != null)
				ItemSelected(this, new ItemSelectedEventArgs(this, null, position, position));
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}
	}

	public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }

	public class AbsListView : AdapterView
	{
		public AbsListView(Context context) : base(context) { }

		public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;
		public int LastVisiblePosition { get; private set; }

		/// <summary>The user scrolls until row N is the last one shown, and lets go.</summary>
		public void ScrollTo(int lastVisiblePosition)
		{
			LastVisiblePosition = Math.Min(lastVisiblePosition, Count - 1);
			if (ScrollStateChanged != null)
				ScrollStateChanged(this, new ScrollStateChangedEventArgs(this, ScrollState.Idle));
		}

		public class ScrollStateChangedEventArgs : EventArgs
		{
			public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState) { View = view; ScrollState = scrollState; }
			public AbsListView View { get; private set; }
			public ScrollState ScrollState { get; private set; }
		}
	}

	public class ListView : AbsListView
	{
		public ListView(Context context) : base(context) { }
		public IListAdapter Adapter { get { return (IListAdapter)Items; } set { Items = value; Rows.Clear(); } }
	}

	public class Spinner : AdapterView
	{
		public Spinner(Context context) : base(context) { }
		/// <summary>
		/// Setting the adapter resets the selection to 0 without raising ItemSelected, while an
		/// Android Spinner reports its first selection to the listener after layout.
		/// </summary>
		public ISpinnerAdapter Adapter { get { return (ISpinnerAdapter)Items; } set { Items = value; SelectedItemPosition = 0; } }
		public int SelectedItemPosition { get; private set; }

		/// <summary>Selects an entry; ItemSelected is raised when the selection changes.</summary>
		public void SetSelection(int position)
		{
			if (position == SelectedItemPosition)
				return;
			SelectedItemPosition = position;
			RaiseItemSelected(position);
		}
	}
}

namespace Android.Webkit
{
	public class WebView : Android.Views.View
	{
		public WebView(Context context) : base(context) { }
		public string Url { get; private set; }
		public string Data { get; private set; }
		public void LoadUrl(string url) { Url = url; Data = null; }
		public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Url = baseUrl; Data = data; }
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		readonly int _argb;
		public Color(int argb) { _argb = argb; }

		public static Color Blue { get { return new Color(unchecked((int)0xFF0000FF)); } }

		/// <summary>"#RRGGBB" or "#AARRGGBB".</summary>
		public static Color ParseColor(string colorString)
		{
			if (colorString == null || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
				throw new ArgumentException("Unknown color");
			long value = Convert.ToInt64(colorString.Substring(1), 16);
			if (colorString.Length == 7)
				value |= 0xFF000000;
			return new Color(unchecked((int)value));
		}

		public static explicit operator int(Color color) { return color._argb; }
		public override string ToString() { return string.Format("#{0:X8}", _argb); }
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class Typeface
	{
		public string FamilyName { get; private set; }
		public static Typeface Create(string familyName, TypefaceStyle style) { return new Typeface { FamilyName = familyName }; }
	}

	/// <summary>32-bit BGRA pixels.</summary>
	public class Bitmap
	{
		public Bitmap(int width, int height, byte[] pixels) { Width = width; Height = height; Pixels = pixels; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		public byte[] Pixels { get; private set; }
	}
}
