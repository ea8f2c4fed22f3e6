// Helper for the Texture2D stand-in (the engine is absent here): hands the pixels to SkiaSharp to write a PNG or a JPEG.
using System;
using SkiaSharp;

namespace UnityEngine
{
	internal static class ImageEncoder
	{
		static byte ToByte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }

		/// <summary>Unity's row 0 is the bottom of the image, an image file's the top.</summary>
		static byte[] Encode(int width, int height, Color[] pixels, SKEncodedImageFormat format, int quality)
		{
			using (var bitmap = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul))
			{
				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++)
					{
						Color c = pixels[y * width + x];
						bitmap.SetPixel(x, height - 1 - y, new SKColor(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a)));
					}
				using (SKData data = bitmap.Encode(format, quality)) return data.ToArray();
			}
		}

		internal static byte[] Png(int width, int height, Color[] pixels) { return Encode(width, height, pixels, SKEncodedImageFormat.Png, 100); }

		internal static byte[] Jpeg(int width, int height, Color[] pixels, int quality) { return Encode(width, height, pixels, SKEncodedImageFormat.Jpeg, quality); }
	}
}
