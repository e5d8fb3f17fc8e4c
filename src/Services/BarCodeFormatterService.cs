using System;
using ZXing;

namespace LanteLor.Droid.Services
{
	/// <summary>
	/// Maps the barcode type named in the configuration ("EAN_13") to its ZXing format.
	/// </summary>
	public static class BarCodeFormatterService
	{
		public static BarcodeFormat GetFormat (string name)
		{
			return (BarcodeFormat)Enum.Parse (typeof(BarcodeFormat), name.Trim (), true);
		}
	}
}
