// Stand-in for UnityEngine's Mesh (the engine is absent here): real vertex, normal, uv and per-sub-mesh triangle arrays, with normals recalculated from the triangles.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector3[] _normals = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		List<int[]> _subMeshes = new List<int[]> { new int[0] };

		public Mesh() { }

		/// <summary>A mesh with the same arrays (the copy MeshFilter.mesh makes).</summary>
		internal static Mesh Copy(Mesh source)
		{
			var copy = new Mesh();
			copy.name = source.name;
			copy._vertices = (Vector3[])source._vertices.Clone();
			copy._normals = (Vector3[])source._normals.Clone();
			copy._uv = (Vector2[])source._uv.Clone();
			copy._subMeshes = source._subMeshes.ConvertAll(t => (int[])t.Clone());
			return copy;
		}

		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }

		/// <summary>Every sub-mesh's triangles one after another; setting it makes a single sub-mesh.</summary>
		public int[] triangles
		{
			get
			{
				var all = new List<int>();
				foreach (int[] t in _subMeshes) all.AddRange(t);
				return all.ToArray();
			}
			set
			{
				if (!IndicesValid(value)) return;
				_subMeshes = new List<int[]> { value == null ? new int[0] : (int[])value.Clone() };
			}
		}

		public int subMeshCount { get { return _subMeshes.Count; } }

		public int[] GetTriangles(int submesh)
		{
			if (submesh < 0 || submesh >= _subMeshes.Count) throw new System.IndexOutOfRangeException("Mesh.GetTriangles: sub-mesh " + submesh + " out of range");
			return (int[])_subMeshes[submesh].Clone();
		}

		public void Clear()
		{
			_vertices = new Vector3[0];
			_normals = new Vector3[0];
			_uv = new Vector2[0];
			_subMeshes = new List<int[]> { new int[0] };
		}

		/// <summary>Each vertex's normal is the sum of its triangles' unnormalised cross products (so larger faces weigh more), normalised.</summary>
		public void RecalculateNormals()
		{
			var sums = new Vector3[_vertices.Length];
			foreach (int[] tris in _subMeshes)
				for (int i = 0; i + 2 < tris.Length; i += 3)
				{
					int a = tris[i], b = tris[i + 1], c = tris[i + 2];
					Vector3 n = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
					sums[a] = sums[a] + n;
					sums[b] = sums[b] + n;
					sums[c] = sums[c] + n;
				}
			for (int i = 0; i < sums.Length; i++) sums[i] = sums[i].normalized;
			_normals = sums;
		}

		/// <summary>As Unity does, bad triangles are reported and not set.</summary>
		bool IndicesValid(int[] tris)
		{
			if (tris == null) return true;
			if (tris.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return false; }
			foreach (int i in tris)
				if (i < 0 || i >= _vertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return false; }
			return true;
		}
	}
}
