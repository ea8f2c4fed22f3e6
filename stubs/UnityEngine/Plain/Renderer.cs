// Stand-in for UnityEngine's Renderer, MeshRenderer and MeshFilter (the engine is absent here): they keep their materials and mesh and draw nothing; bounds come from the mesh for real.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		Material[] _materials = new Material[0];
		// The renderer whose material was made its own copy; a clone made by Instantiate does not match, so it copies again on first use.
		[System.NonSerialized] Renderer _instancedBy;

		public Material[] sharedMaterials
		{
			get { return (Material[])_materials.Clone(); }
			set { _materials = value == null ? new Material[0] : (Material[])value.Clone(); _instancedBy = null; }
		}

		public Material sharedMaterial
		{
			get { return _materials.Length > 0 ? _materials[0] : null; }
			set
			{
				if (_materials.Length == 0) _materials = new Material[1];
				_materials[0] = value;
				_instancedBy = null;
			}
		}

		/// <summary>This renderer's own copy of its first material, made on first read (as Unity does).</summary>
		public Material material
		{
			get
			{
				if (_instancedBy != this && sharedMaterial != null)
				{
					_materials = (Material[])_materials.Clone();
					_materials[0] = new Material(_materials[0]);
					_materials[0].name = _materials[0].name + " (Instance)";
					_instancedBy = this;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; _instancedBy = this; }
		}

		/// <summary>World-space box around the mesh of this object's MeshFilter; an empty box at the position when there is none.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				Vector3[] vertices = mesh != null ? mesh.vertices : null;
				if (vertices == null || vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
				Vector3 min = transform.TransformPoint(vertices[0]), max = min;
				for (int i = 1; i < vertices.Length; i++)
				{
					Vector3 p = transform.TransformPoint(vertices[i]);
					min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
					max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh _sharedMesh;
		// The filter whose mesh was made its own copy; a clone made by Instantiate does not match, so it copies again on first use.
		[System.NonSerialized] MeshFilter _instancedBy;

		public Mesh sharedMesh
		{
			get { return _sharedMesh; }
			set { _sharedMesh = value; _instancedBy = null; }
		}

		/// <summary>This filter's own copy of the shared mesh, made on first read (a new empty mesh when there is none).</summary>
		public Mesh mesh
		{
			get
			{
				if (_instancedBy != this || _sharedMesh == null)
				{
					Mesh copy = _sharedMesh == null ? new Mesh() : Mesh.Copy(_sharedMesh);
					if (_sharedMesh != null) copy.name = _sharedMesh.name + " Instance";
					_sharedMesh = copy;
					_instancedBy = this;
				}
				return _sharedMesh;
			}
		}
	}
}
