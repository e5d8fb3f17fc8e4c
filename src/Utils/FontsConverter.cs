using Android.Graphics;

namespace LanteLor.Droid.Utils
{
	/// <summary>
	/// The fonts used by the screens, each created once.
	/// </summary>
	public class FontsConverter
	{
		public static readonly FontsConverter StandardFont = new FontsConverter ("sans-serif");

		public Typeface Font { get; private set; }

		private FontsConverter (string familyName)
		{
			this.Font = Typeface.Create (familyName, TypefaceStyle.Normal);
		}
	}
}
