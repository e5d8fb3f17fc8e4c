// Stand-in for ZXing.Net.Mobile (its Android BarcodeWriter and MobileBarcodeScanner): drawing and
// reading go through ZXing.Net; the "camera" sees the barcode the console phone was shown.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using AndroidHost;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
	/// <summary>Writes a barcode into an Android Bitmap.</summary>
	public class BarcodeWriter : BarcodeWriter<Bitmap>
	{
		public BarcodeWriter() { Renderer = new BitmapRenderer(); }

		class BitmapRenderer : IBarcodeRenderer<Bitmap>
		{
			readonly PixelDataRenderer _pixels = new PixelDataRenderer();

			public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content) { return Render(matrix, format, content, null); }

			public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
			{
				PixelData data = _pixels.Render(matrix, format, content, options);
				return new Bitmap(data.Width, data.Height, data.Pixels);
			}
		}
	}
}

namespace ZXing.Mobile
{
	public class MobileBarcodeScanningOptions
	{
		public List<BarcodeFormat> PossibleFormats { get; set; }
	}

	public class MobileBarcodeScanner
	{
		public MobileBarcodeScanner(Context context) { }

		/// <summary>Reads what the camera shows with the options' formats; null when nothing is read (cancelled).</summary>
		public Task<Result> Scan(MobileBarcodeScanningOptions options)
		{
			if (Phone.CameraText == null)
				return Task.FromResult<Result>(null);
			var writer = new BarcodeWriterPixelData
			{
				Format = (BarcodeFormat)System.Enum.Parse(typeof(BarcodeFormat), Phone.CameraFormat),
				Options = new EncodingOptions { Width = 400, Height = 200, PureBarcode = true }
			};
			PixelData image = writer.Write(Phone.CameraText);
			var reader = new BarcodeReaderGeneric();
			reader.Options.PossibleFormats = options.PossibleFormats;
			reader.Options.TryHarder = true;
			return Task.FromResult(reader.Decode(new RGBLuminanceSource(image.Pixels, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.BGRA32)));
		}
	}
}
