using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

internal class ImageTintCache : IDisposable
{
	private static Dictionary<string, Image> s_embeddedImages = new Dictionary<string, Image>();
	private Dictionary<string, Image> _palettedImages;
	public ImageTintCache()
	{
		_palettedImages = new Dictionary<string, Image>();
	}

	// applies the given color to the non transparent parts of the image
	public Image GetTintedImage(Image src, Color color, bool bDisabledImage = false)
	{
		if (src == null || color == Color.Transparent)
			return null;

		// Key = hash code of the source image and color
		string key = string.Format("{0}_{1}", src.GetHashCode().ToString(), ColorToString(color, ""));

		// need to find the source image in the alt color table
		if (_palettedImages.ContainsKey(key))
		{
			return _palettedImages[key];
		}

		// process the source image
		Image newImage = TintImage(src, color, bDisabledImage);

		// save to cache
		_palettedImages.Add(key, newImage);
		return newImage;
	}

	public static Image TintImage(Image src, Color color, bool bDisabledImage = false)
	{
		if (src == null || color == Color.Transparent)
			return null;

		// decode image to ARGB int[]
		int[] clut = DecodeImage(src, src.Width, src.Height, bDisabledImage);

		// get target RGB channels
		int rgb = color.ToArgb() & 0x00FFFFFF;

		// encode imaage from ARGB int[]
		return EncodeImage(clut, rgb, src.Size);
	}

	// embedded images i.e images in resource
	public static Image LoadEmbeddedImage(string name)
	{
		if (s_embeddedImages.ContainsKey(name))
		{
			return s_embeddedImages[name];
		}

		Image image;
		using (Stream strm = GetEmbeddedResourceStream(name))
		{
			s_embeddedImages[name] = image = Bitmap.FromStream(strm);
		}

		return image;
	}

	public static Stream GetEmbeddedResourceStream(string item)
	{
		string resourceName = FullItemName(item);
		return System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
	}

	public void RemoveCachedImages(Image theSrc)
	{
		if (_palettedImages != null)
		{
			int hashCode = theSrc.GetHashCode();
			string itemName = string.Format("{0}_", hashCode.ToString());

			string[] keys = _palettedImages.Keys.Where(x => x.Contains(itemName)).ToArray();
			foreach (var k in keys)
			{
				Image secondImage = _palettedImages[k];

				secondImage.Dispose();
				_palettedImages.Remove(k);
			}
		}
	}

	public void ClearCache()
	{
		if (_palettedImages != null)
		{
			foreach (var kvp in _palettedImages)
			{
				kvp.Value.Dispose();
			}

			_palettedImages.Clear();
		}
	}

	// copy the image and convert each pixel to an ARGB integer
	private static int[] DecodeImage(Image src, int width, int height, bool bOpaque)
	{
		int pixels = width * height;

		int[] buf = new int[pixels];

		using (Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb))
		{
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.DrawImage(src, 0, 0, width, height);
			}
			BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(data.Scan0, buf, 0, pixels);
			bmp.UnlockBits(data);
		}

		// make color table
		if (!bOpaque)
		{
			for (int i = 0; i < pixels; i++)
			{
				buf[i] = (buf[i] == 0) ? buf[i] : ~buf[i] << 8; ;
			}
		}

		return buf;
	}

	// convert ARGB buffer back to an image
	private static Image EncodeImage(int[] argb, int rgb, Size size)
	{
		int pixels = size.Width * size.Height;
		// apply color
		for (int i = 0; i < pixels; i++)
		{
			argb[i] = (argb[i] & ~0xFFFFFF) | rgb;
		}

		Bitmap bm = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
		BitmapData data = bm.LockBits(new Rectangle(0, 0, size.Width, size.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
		Marshal.Copy(argb, 0, data.Scan0, pixels);
		bm.UnlockBits(data);
		return bm;
	}

	private static string FullItemName(string itemName)
	{
		// just take off the file extension and see what resource is in it.. no matter of the location
		Assembly executing = Assembly.GetExecutingAssembly();

		// create the extension .ext
		itemName = "." + itemName;

		string[] manifestResources = executing.GetManifestResourceNames();
		string manifestResourceName = string.Empty;

		for (int i = 0; i < manifestResources.Length; i++)
		{
			manifestResourceName = manifestResources[i];
			if (manifestResourceName.EndsWith(itemName, StringComparison.OrdinalIgnoreCase))
			{
				return manifestResourceName;
			}
		}

		return string.Empty;
	}

	// split an image strip into a uniform array
	// the images will share the same pallete
	private static void SplitImage(Image theImage, Image[] theCup)
	{
		if (theImage != null)
		{
			Bitmap theSubImage = null;

			//
			// Assumption is that the image strip is in the order of the array
			//
			int numImages = theCup.Length;

			int height = theImage.Height;
			int subImageWidth = theImage.Width / numImages;

			// reinsert them a pallette at a time
			for (int i = 0; i < numImages; i++)
			{
				theSubImage =
					new Bitmap(subImageWidth, height,
					PixelFormat.Format32bppPArgb);

				Graphics g = Graphics.FromImage(theSubImage);
				g.DrawImage(
					theImage,
					new Rectangle(0, 0, subImageWidth, height),
					i * subImageWidth,
					0,
					subImageWidth,
					height,
					GraphicsUnit.Pixel,
					null, null, System.IntPtr.Zero);
				g.Dispose();

				theCup[i] = theSubImage;
			}
		}
	}

	// returns "R; G; B" (or "A; R; G; B") or the color name if 'color' is a named color
	private static string ColorToString(Color color, string prefix)
	{
		if (string.IsNullOrEmpty(prefix))
			prefix = string.Empty;

		if (color.IsEmpty)
			return prefix;

		if (color.IsNamedColor)
			return color.Name;

		if (color.A == 255)
			return string.Format("{0}; {1}; {2}", color.R, color.G, color.B);

		return string.Format("{0}; {1}; {2}; {3}", color.A, color.R, color.G, color.B);
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			// free managed resources
			ClearCache();
			_palettedImages = null;
		}
	}

	#region IDisposable
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	#endregion
}
