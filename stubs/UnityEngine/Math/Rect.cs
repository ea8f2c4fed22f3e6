// Stand-in for UnityEngine's Rect (the engine is absent here): a real x/y/width/height rectangle.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Rect : IEquatable<Rect>
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		// Setting one edge keeps the opposite edge where it was.
		public float xMin { get { return x; } set { float xMax0 = x + width; x = value; width = xMax0 - x; } }
		public float yMin { get { return y; } set { float yMax0 = y + height; y = value; height = yMax0 - y; } }
		public float xMax { get { return x + width; } set { width = value - x; } }
		public float yMax { get { return y + height; } set { height = value - y; } }

		public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }

		public bool Equals(Rect other) { return x.Equals(other.x) && y.Equals(other.y) && width.Equals(other.width) && height.Equals(other.height); }
		/// <summary>
		/// Unlike Unity's ==, which compares the fields with float ==, this one calls Equals, so
		/// rectangles with NaN in the same fields compare equal here.
		/// </summary>
		public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
		public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }
		public override bool Equals(object obj) { return obj is Rect && Equals((Rect)obj); }
		public override int GetHashCode() { return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1); }
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}
