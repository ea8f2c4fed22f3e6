// Stand-in for UnityEngine's Ray (the engine is absent here): an origin and a unit direction.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 _origin;
		Vector3 _direction;

		public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }

		public Vector3 origin { get { return _origin; } }
		public Vector3 direction { get { return _direction; } }

		public override string ToString()
		{
			return "Origin: " + _origin + ", Dir: " + _direction;
		}
	}
}
