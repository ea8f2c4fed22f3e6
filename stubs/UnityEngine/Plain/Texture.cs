// Stand-in for UnityEngine's Texture, Texture2D, RenderTexture, TextureFormat and Graphics.Blit (the engine is absent here): pixels are kept in memory and encode to real PNG and JPEG bytes (SkiaSharp); nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public class RenderTexture : Texture { }

	public static class Graphics
	{
		/// <summary>Render textures hold no pixels here, so there is nothing to copy.</summary>
		public static void Blit(Texture source, RenderTexture dest) { }
	}

	public class Texture2D : Texture
	{
		// Kept as fields so a placeholder texture in Resources/ can give its size ("_width", "_height").
		int _width, _height;
		TextureFormat _format = TextureFormat.ARGB32;
		Color[] _pixels;

		Texture2D() { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			_width = Math.Max(0, width);
			_height = Math.Max(0, height);
			_format = format;
		}

		public override int width { get { return _width; } }
		public override int height { get { return _height; } }

		Color[] Pixels
		{
			get
			{
				if (_pixels == null || _pixels.Length != _width * _height) _pixels = new Color[_width * _height];
				return _pixels;
			}
		}

		/// <summary>The pixel at (x, y), y counted from the bottom; coordinates outside repeat, as the default wrap mode does.</summary>
		public Color GetPixel(int x, int y)
		{
			if (_width == 0 || _height == 0) return new Color(0f, 0f, 0f, 0f);
			x %= _width; if (x < 0) x += _width;
			y %= _height; if (y < 0) y += _height;
			return Pixels[y * _width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= _width || y >= _height) return;
			Pixels[y * _width + x] = color;
		}

		/// <summary>Copies a block of the screen into the texture at (destX, destY). Nothing is ever drawn here, so the block is opaque black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width, h = (int)source.height;
			var black = new Color(0f, 0f, 0f, 1f);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					SetPixel(destX + x, destY + y, black);
		}

		/// <summary>Would upload the pixels to the graphics card; there is none, so the pixels simply stay in memory.</summary>
		public void Apply() { }

		public byte[] EncodeToPNG() { return ImageEncoder.Png(_width, _height, Pixels); }

		/// <summary>Baseline JPEG bytes; quality 1..100.</summary>
		public byte[] EncodeToJPG(int quality) { return ImageEncoder.Jpeg(_width, _height, Pixels, quality); }
	}
}
