/*
 * Builds and caches tinted copies of images. The source is the image passed in or, if that is
 * null, an embedded PNG resource; its pixels are read as ARGB ints, turned into an alpha mask and
 * filled with one solid color. Results are kept per name and color and never removed, so a repeat
 * call returns the same Image object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace C1.Win.FlexGrid
{
	internal class ImageCache
	{
		// Dictionary Key = imageName_colorCode
		private Dictionary<string, Image> cache;

		public ImageCache()
		{
			cache = new Dictionary<string, Image>();
		}

		public Image GetTintedImage(string imageName, Image image, Color color)
		{
			// The color text is half of the key; e.g. name "arrow" with Color.Red gives
			// "arrow_Red", and an empty color gives "arrow_".
			string colorCode = ColorToString(color, "");
			string key = string.Format("{0}_{1}", imageName, colorCode);

			if (cache.ContainsKey(key))
				return cache[key];

			Image source = null;
			if (image != null)
				source = image;
			else
				source = LoadResourceImage(imageName + ".png");

			int[] pixels = GetInvertedPixels(source, source.Width, source.Height);
			int rgbaFillColor = color.ToArgb() & 0xffffff;
			Image resultImage = CreateColoredImage(pixels, rgbaFillColor, source.Size);

			// Dictionary (Key = imageName_colorCode) 
			cache.Add(key, resultImage);

			return resultImage;
		}

		private static int[] GetInvertedPixels(Image aSourceImage, int nWidth, int nHeight)
		{
			int nArraySize = nWidth * nHeight;
			int[] result = new int[nArraySize];


			// Draw bitmap image using graphics object
			Bitmap sourceBitmap = new Bitmap(nWidth, nHeight, PixelFormat.Format32bppArgb);
			using (Graphics dcGraphics = Graphics.FromImage(sourceBitmap))
			{
				dcGraphics.DrawImage(aSourceImage, 0, 0, nWidth, nHeight);
			}

			// Get ARGB data from source bitmap image
			BitmapData sourceBits = sourceBitmap.LockBits(new Rectangle(0, 0, nWidth, nHeight), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			// For 32bpp ARGB the row stride is width times four, so one copy of width*height ints
			// reads the whole bitmap.
			Marshal.Copy(sourceBits.Scan0, result, 0, nArraySize);
			sourceBitmap.UnlockBits(sourceBits);
			sourceBitmap.Dispose();



			// Reverse the black image's ARGB
			// Change black color to white color
			for (int i = 0; i < nArraySize; i++)
			{
				// Zero pixels stay 0; others are inverted and shifted left one byte, so the new
				// alpha is 255 minus the old red value: opaque black 0xFF000000 becomes 0xFFFFFF00
				// (opaque) and opaque white becomes 0 (transparent).
				result[i] = (result[i] == 0) ? result[i] : ~result[i] << 8;
			}

			return result;
		}

		private static Image CreateColoredImage(int[] argb, int color, Size size)
		{
			// WordArray : 1Byte * 4EA(A, R, G, B) = 32bit
			int nArraySize = size.Width * size.Height;

			// Keeps each pixel's alpha byte (mask 0xFF000000, written as -16777216) and puts the
			// tint's RGB in the rest; the array passed in is changed in place.
			for (int i = 0; i < nArraySize; i++)
			{
				// Set color            change black color to target color
				argb[i] = (argb[i] & -16777216) | color;
			}

			// Generate image operate by ARGB pixels
			Bitmap result = new System.Drawing.Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
			BitmapData targetBits = result.LockBits(new Rectangle(0, 0, size.Width, size.Height), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			// Copy changed ARGB pixels to result bitmap( white color → specified color )
			Marshal.Copy(argb, 0, targetBits.Scan0, nArraySize);
			result.UnlockBits(targetBits);

			return result;
		}

		private static Image LoadResourceImage(string fileName)
		{
			string src = FindResourceName(fileName);

			// The loaded image is copied into a new Bitmap so the stream can be closed, since
			// Image.FromStream needs its stream for the image's lifetime.
			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(src))
			using (Image loaded = Image.FromStream(stream))
				return new Bitmap(loaded);
		}

		private static string FindResourceName(string name)
		{
			Assembly _assembly = Assembly.GetExecutingAssembly();
			// The leading dot makes "x.png" match "Root.Folder.x.png" but not
			// "Root.Folder.ax.png"; the first case-insensitive match wins and no match yields an
			// empty string.
			name = '.' + name;

			string[] resource_names = _assembly.GetManifestResourceNames();
			string resource_name = string.Empty;
			for (int i = 0; i < resource_names.Length; i++)
			{
				resource_name = resource_names[i];
				if (resource_name.EndsWith(name, StringComparison.OrdinalIgnoreCase))
					return resource_name;
			}

			return string.Empty;
		}

		private void SplitStateImages(Image aImage, Image[] dImages)
		{
			if (aImage != null)
			{
				Bitmap image_dest = null;
				int n_state_count = dImages.Length;
				int n_height = aImage.Height;
				// The image is cut into equal-width slices, one per array slot; e.g. width 64 with
				// 4 slots gives 16-pixel slices, and columns left over by integer division are
				// dropped.
				int n_width = aImage.Width / n_state_count;

				for (int i = 0; i < n_state_count; i++)
				{
					image_dest = new System.Drawing.Bitmap(n_width, n_height, PixelFormat.Format32bppPArgb);
					Graphics gr_dest = Graphics.FromImage(image_dest);
					// Paint image_dest to gr_dest graphic
					gr_dest.DrawImage(aImage, new Rectangle(0, 0, n_width, n_height), i * n_width, 0, n_width, n_height, GraphicsUnit.Pixel, null);
					gr_dest.Dispose();

					dImages[i] = image_dest;
				}
			}
		}

		/// <summary>
		/// lp is returned only for an empty color; a named color gives its name, an opaque one "R;
		/// G; B", others "A; R; G; B", e.g. FromArgb(128, 10, 20, 30) gives "128; 10; 20; 30".
		/// </summary>
		private static string ColorToString(Color value, string lp)
		{
			if (string.IsNullOrEmpty(lp))
				lp = string.Empty;

			if (value.IsEmpty)
				return lp;

			if (value.IsNamedColor)
				return value.Name;

			if (value.A == 255)
				return string.Format("{0}; {1}; {2}", value.R, value.G, value.B);

			return string.Format("{0}; {1}; {2}; {3}", value.A, value.R, value.G, value.B);
		}
	}
}
