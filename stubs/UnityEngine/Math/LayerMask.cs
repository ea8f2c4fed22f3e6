// Stand-in for UnityEngine's LayerMask (the engine is absent here): a 32-bit layer mask that converts to and from int.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		// Bit n set means layer n is included.
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.value = intVal; return m; }
	}
}
