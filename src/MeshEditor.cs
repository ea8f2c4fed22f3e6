/*
 * Collects vertex, UV and triangle-index lists and turns them into a Unity Mesh in BuildMesh. With
 * autoMakeTriangles on, vertices arrive in pairs, and each new pair forms a quad with the previous
 * pair through MakePoly, whose winding follows flipTriangles. The + operator appends one editor
 * into another.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshEditor{
	public List<Vector3> vertices = new List<Vector3>();
	public List<Vector2> UVs = new List<Vector2>();
	public List<int> triangles = new List<int>();

	private bool _autoMakeTriangles;
	private int _autoMakeTrianglesCount;

	public bool autoMakeTriangles{
		get{ return _autoMakeTriangles; }
		set{
			if((_autoMakeTriangles = value) == true){
				// With four or more vertices present, the counter starts at 2 so that the next two
				// vertices join the last existing pair. With fewer, counting restarts and the
				// existing vertices are not joined.
				_autoMakeTrianglesCount = vertices.Count < 4 ? 0 : 2;
			}
		}
	}
	public void ResetAutoMakeTriangles(){
		_autoMakeTrianglesCount = 0;
	}
	
	public void Clear(){
		vertices.Clear();
		UVs.Clear();
		triangles.Clear();
		_autoMakeTrianglesCount = 0;
	}
	
	public void AddVertices(Vector3 v){
		vertices.Add(v);

		if(!_autoMakeTriangles){
			return;
		}

		// The counter reaches 4 on the second vertex of each new pair and drops back to 2:
		// vertices 0..3 make one quad, then 4..5 make the next quad with 2..3.
		if(++_autoMakeTrianglesCount >= 4){
			_autoMakeTrianglesCount = 2;

			int c = vertices.Count;
			MakePoly(c - 4, c - 3, c - 2, c - 1);
		}
	}
	public void AddVertices(params Vector3[] vs){
		foreach(var v in vs){
			AddVertices(v);
		}
	}
	
	public void AddUV(Vector2 v){
		UVs.Add(v);
	}
	public void AddUV(params Vector2[] vs){
		foreach(var v in vs){
			AddUV(v);
		}
	}

	public void AddTriangles(int index){
		triangles.Add(index);
	}
	public void AddTriangles(params int[] indexs){
		foreach(var index in indexs){
			AddTriangles(index);
		}
	}
	
	// set_triangles
	public void MakePoly(int index1, int index2, int index3, int index4, bool flip){
		// Unflipped, indices 0,1,2,3 become triangles (0,2,1) and (1,2,3); flipping swaps the last
		// two indices of each triangle, which reverses the facing.
		if(!flip){
			AddTriangles(index1, index3, index2);
			AddTriangles(index2, index3, index4);
		}else{
			AddTriangles(index1, index2, index3);
			AddTriangles(index2, index4, index3);
		}
	}
	public void MakePoly(int[] indexs, bool flip){
		MakePoly(indexs[0], indexs[1], indexs[2], indexs[3], flip);
	}
	public void MakePoly(int index1, int index2, int index3, int index4){
		MakePoly(index1, index2, index3, index4, flipTriangles);
	}
	
	// flip
	public bool flipTriangles;
	
	public Mesh BuildMesh(){
		Mesh m = new Mesh();
		m.Clear();
		// Vertices are assigned before triangles because Unity checks indices against the current
		// vertex count. UVs need one entry per vertex.
		m.vertices = vertices.ToArray();
		m.uv = UVs.ToArray();
		m.triangles = triangles.ToArray();
		m.RecalculateNormals();
		return m;
	}

	/// <summary>
	/// 作成した Mesh を Save して返す
	/// </summary>
	public Mesh Save(string path){
		var m = BuildMesh();
		Save(m, path);
		return m;
	}
	/// <summary>
	/// Mesh を Save
	/// </summary>
	public static void Save(Mesh mesh, string path){
	}

	#region operator
	
	public static MeshEditor operator + (MeshEditor a, MeshEditor b){
		int aVerticesCount = a.vertices.Count;
		int aTrianglesCount = a.triangles.Count;

		// Mesh 情報を紐付けなおす
		a.vertices.InsertRange(a.vertices.Count, b.vertices);
		a.UVs.InsertRange(a.UVs.Count, b.UVs);
		a.triangles.InsertRange(aTrianglesCount, b.triangles);
		
		// Only b's copied indices are shifted by a's old vertex count, so b's index 0 becomes 4
		// when a held four vertices. a is modified and returned.
		for(int i = aTrianglesCount; i < a.triangles.Count; i++){
			a.triangles[i] += aVerticesCount;
		}
		return a;
	}
	
	#endregion
}
