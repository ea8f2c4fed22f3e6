// Helper for the Texture2D stand-in (the engine is absent here): writes pixels as a PNG (zlib from System.IO.Compression) or a small baseline JPEG (4:4:4, the standard tables).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	internal static class ImageEncoder
	{
		static byte ToByte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }

		// ---- PNG ------------------------------------------------------------------------------------------------

		static uint[] crcTable;

		static uint Crc(byte[] data, int start, int count)
		{
			if (crcTable == null)
			{
				var table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				crcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}

		static void BigEndian(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

		static void Chunk(Stream s, string type, byte[] data)
		{
			BigEndian(s, (uint)data.Length);
			var body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			BigEndian(s, Crc(body, 0, body.Length));
		}

		/// <summary>8-bit RGBA PNG; the texture's bottom row (y = 0) is the image's last row.</summary>
		internal static byte[] Png(int width, int height, Color[] pixels)
		{
			var raw = new byte[height * (1 + width * 4)];
			int p = 0;
			for (int y = height - 1; y >= 0; y--)
			{
				raw[p++] = 0;
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					raw[p++] = ToByte(c.r); raw[p++] = ToByte(c.g); raw[p++] = ToByte(c.b); raw[p++] = ToByte(c.a);
				}
			}
			var header = new MemoryStream();
			BigEndian(header, (uint)width);
			BigEndian(header, (uint)height);
			header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			var compressed = new MemoryStream();
			using (var z = new ZLibStream(compressed, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", compressed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// ---- JPEG -----------------------------------------------------------------------------------------------

		static readonly int[] ZigZag = {
			0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
			35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };

		static readonly int[] LumaQuant = {
			16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62,
			18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92, 49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99 };

		static readonly int[] ChromaQuant = {
			17, 18, 24, 47, 99, 99, 99, 99, 18, 21, 26, 66, 99, 99, 99, 99, 24, 26, 56, 99, 99, 99, 99, 99, 47, 66, 99, 99, 99, 99, 99, 99,
			99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99 };

		static readonly byte[] DcLumaBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
		static readonly byte[] DcChromaBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
		static readonly byte[] DcValues = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
		static readonly byte[] AcLumaBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
		static readonly byte[] AcLumaValues = {
			0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07, 0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08,
			0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0, 0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0a, 0x16, 0x17, 0x18, 0x19, 0x1a, 0x25, 0x26, 0x27, 0x28,
			0x29, 0x2a, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59,
			0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
			0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6,
			0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda, 0xe1, 0xe2,
			0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa };
		static readonly byte[] AcChromaBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
		static readonly byte[] AcChromaValues = {
			0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71, 0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91,
			0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0, 0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1, 0x25, 0xf1, 0x17, 0x18, 0x19, 0x1a, 0x26,
			0x27, 0x28, 0x29, 0x2a, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58,
			0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87,
			0x88, 0x89, 0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4,
			0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda,
			0xe2, 0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa };

		/// <summary>Canonical Huffman codes and lengths, indexed by symbol.</summary>
		sealed class Huffman
		{
			internal readonly int[] code = new int[256];
			internal readonly int[] length = new int[256];
			internal Huffman(byte[] bits, byte[] values)
			{
				int k = 0, c = 0;
				for (int len = 1; len <= 16; len++)
				{
					for (int i = 0; i < bits[len - 1]; i++) { code[values[k]] = c++; length[values[k]] = len; k++; }
					c <<= 1;
				}
			}
		}

		sealed class BitWriter
		{
			internal readonly MemoryStream stream = new MemoryStream();
			int buffer, count;
			internal void Write(int value, int bits)
			{
				for (int i = bits - 1; i >= 0; i--)
				{
					buffer = (buffer << 1) | ((value >> i) & 1);
					if (++count == 8) { Emit(); }
				}
			}
			void Emit()
			{
				stream.WriteByte((byte)buffer);
				if (buffer == 0xFF) stream.WriteByte(0);
				buffer = 0; count = 0;
			}
			internal void Flush() { while (count != 0) Write(1, 1); }
		}

		static int[] ScaledQuant(int[] table, int quality)
		{
			quality = Math.Clamp(quality, 1, 100);
			int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
			var result = new int[64];
			for (int i = 0; i < 64; i++) result[i] = Math.Clamp((table[i] * scale + 50) / 100, 1, 255);
			return result;
		}

		static void Marker(Stream s, int marker, byte[] body)
		{
			s.WriteByte(0xFF); s.WriteByte((byte)marker);
			int len = body.Length + 2;
			s.WriteByte((byte)(len >> 8)); s.WriteByte((byte)len);
			s.Write(body, 0, body.Length);
		}

		static byte[] Concat(params byte[][] parts)
		{
			var m = new MemoryStream();
			foreach (byte[] part in parts) m.Write(part, 0, part.Length);
			return m.ToArray();
		}

		static readonly double[,] Cos = MakeCos();
		static double[,] MakeCos()
		{
			var c = new double[8, 8];
			for (int u = 0; u < 8; u++)
				for (int x = 0; x < 8; x++)
					c[u, x] = (u == 0 ? Math.Sqrt(0.125) : 0.5) * Math.Cos((2 * x + 1) * u * Math.PI / 16);
			return c;
		}

		/// <summary>Two-pass 8x8 forward DCT of a level-shifted block (natural order in and out).</summary>
		static double[] Dct(double[] block)
		{
			var tmp = new double[64];
			var result = new double[64];
			for (int y = 0; y < 8; y++)
				for (int u = 0; u < 8; u++)
				{
					double s = 0;
					for (int x = 0; x < 8; x++) s += Cos[u, x] * block[y * 8 + x];
					tmp[y * 8 + u] = s;
				}
			for (int u = 0; u < 8; u++)
				for (int v = 0; v < 8; v++)
				{
					double s = 0;
					for (int y = 0; y < 8; y++) s += Cos[v, y] * tmp[y * 8 + u];
					result[v * 8 + u] = s;
				}
			return result;
		}

		static int Category(int v) { v = Math.Abs(v); int n = 0; while (v > 0) { n++; v >>= 1; } return n; }

		static void WriteValue(BitWriter w, int v, int category)
		{
			if (category == 0) return;
			w.Write(v < 0 ? v - 1 + (1 << category) : v, category);
		}

		static int EncodeBlock(BitWriter w, double[] block, int[] quant, int previousDc, Huffman dc, Huffman ac)
		{
			double[] f = Dct(block);
			var q = new int[64];
			for (int i = 0; i < 64; i++) q[i] = (int)Math.Round(f[ZigZag[i]] / quant[ZigZag[i]]);
			int diff = q[0] - previousDc;
			int cat = Category(diff);
			w.Write(dc.code[cat], dc.length[cat]);
			WriteValue(w, diff, cat);
			int run = 0;
			for (int i = 1; i < 64; i++)
			{
				if (q[i] == 0) { run++; continue; }
				while (run >= 16) { w.Write(ac.code[0xF0], ac.length[0xF0]); run -= 16; }
				cat = Category(q[i]);
				int symbol = (run << 4) | cat;
				w.Write(ac.code[symbol], ac.length[symbol]);
				WriteValue(w, q[i], cat);
				run = 0;
			}
			if (run > 0) w.Write(ac.code[0], ac.length[0]);
			return q[0];
		}

		/// <summary>Baseline JPEG (YCbCr 4:4:4, no sub-sampling); alpha is dropped and the texture's bottom row is the image's last row.</summary>
		internal static byte[] Jpeg(int width, int height, Color[] pixels, int quality)
		{
			int[] lq = ScaledQuant(LumaQuant, quality), cq = ScaledQuant(ChromaQuant, quality);
			var dcL = new Huffman(DcLumaBits, DcValues);
			var acL = new Huffman(AcLumaBits, AcLumaValues);
			var dcC = new Huffman(DcChromaBits, DcValues);
			var acC = new Huffman(AcChromaBits, AcChromaValues);

			var jpg = new MemoryStream();
			jpg.WriteByte(0xFF); jpg.WriteByte(0xD8);
			Marker(jpg, 0xE0, new byte[] { (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 });
			var dqt = new byte[130];
			dqt[0] = 0; dqt[65] = 1;
			for (int i = 0; i < 64; i++) { dqt[1 + i] = (byte)lq[ZigZag[i]]; dqt[66 + i] = (byte)cq[ZigZag[i]]; }
			Marker(jpg, 0xDB, dqt);
			Marker(jpg, 0xC0, new byte[] { 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 3, 1, 0x11, 0, 2, 0x11, 1, 3, 0x11, 1 });
			Marker(jpg, 0xC4, Concat(new byte[] { 0x00 }, DcLumaBits, DcValues, new byte[] { 0x10 }, AcLumaBits, AcLumaValues,
				new byte[] { 0x01 }, DcChromaBits, DcValues, new byte[] { 0x11 }, AcChromaBits, AcChromaValues));
			Marker(jpg, 0xDA, new byte[] { 3, 1, 0x00, 2, 0x11, 3, 0x11, 0, 63, 0 });

			var w = new BitWriter();
			int prevY = 0, prevCb = 0, prevCr = 0;
			var by = new double[64]; var bcb = new double[64]; var bcr = new double[64];
			for (int top = 0; top < height; top += 8)
				for (int left = 0; left < width; left += 8)
				{
					for (int j = 0; j < 8; j++)
						for (int i = 0; i < 8; i++)
						{
							int x = Math.Min(left + i, width - 1);
							int row = Math.Min(top + j, height - 1);
							Color c = pixels[(height - 1 - row) * width + x];
							double r = ToByte(c.r), g = ToByte(c.g), b = ToByte(c.b);
							by[j * 8 + i] = 0.299 * r + 0.587 * g + 0.114 * b - 128;
							bcb[j * 8 + i] = -0.168736 * r - 0.331264 * g + 0.5 * b;
							bcr[j * 8 + i] = 0.5 * r - 0.418688 * g - 0.081312 * b;
						}
					prevY = EncodeBlock(w, by, lq, prevY, dcL, acL);
					prevCb = EncodeBlock(w, bcb, cq, prevCb, dcC, acC);
					prevCr = EncodeBlock(w, bcr, cq, prevCr, dcC, acC);
				}
			w.Flush();
			byte[] scan = w.stream.ToArray();
			jpg.Write(scan, 0, scan.Length);
			jpg.WriteByte(0xFF); jpg.WriteByte(0xD9);
			return jpg.ToArray();
		}
	}
}
