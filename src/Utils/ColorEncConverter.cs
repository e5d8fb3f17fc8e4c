using Android.Graphics;

namespace LanteLor.Droid.Utils
{
	/// <summary>
	/// Turns the "#RRGGBB" colours of the configuration into Android colours.
	/// </summary>
	public static class ColorEncConverter
	{
		public static Color ConvertToColor (string value)
		{
			return Color.ParseColor (value);
		}
	}
}
