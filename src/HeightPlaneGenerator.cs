/*
 * Builds a vertical ribbon mesh from a polyline. Each added point contributes a base vertex and a
 * copy raised by height, and MeshEditor's automatic triangulation joins consecutive pairs into
 * quads. U follows the distance travelled, growing when triangles are flipped and shrinking
 * otherwise, while V spans heightUV.min at the base to heightUV.max at the top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
/// <summary>
/// 二点間を上に伸ばしたメッシュを生成する
/// </summary>
public class HeightPlaneGenerator {
	private float _distanceUV;

	// uv.x に掛ける数
	public floatMinMax widthUVRatio = new floatMinMax(1, 1);
	// 二点間の間を上に伸ばす距離
	public float height = 1f;
	// uv.y をプロパティからとる
	public floatMinMax heightUV = new floatMinMax(0, 1);

	private MeshEditor _meshEditor = new MeshEditor();
	public MeshEditor meshEditor{
		get{ return _meshEditor; }
	}

	Vector3 _before = Vector3Tool.zero;

	public HeightPlaneGenerator(bool flipTriangles = false){
		_meshEditor.autoMakeTriangles = true;
		_meshEditor.flipTriangles = flipTriangles;
	}

	/// <summary>
	/// 初期状態にします
	/// </summary>
	public void Clear(){
		_meshEditor.Clear();
		_distanceUV = 0;
	}
	
	/// <summary>
	/// 頂点を追加し UV 情報を更新します
	/// </summary>
	public void AddVertices(Vector3 v){
		_meshEditor.AddVertices(v);
		v.y += height;
		_meshEditor.AddVertices(v);

		// The first point has no predecessor, so _before is set to it and its distance is zero.
		if(_meshEditor.vertices.Count <= 2){
			_before = v;
		}

		if(_meshEditor.flipTriangles){
			_distanceUV += Vector3Tool.Distance(_before, v);
		}else{
			_distanceUV -= Vector3Tool.Distance(_before, v);
		}

		// Keeps the texture's V-per-height rate along U. For example, heightUV 0..1 with height 2
		// and a factor of 1 gives 0.5, so 4 units of travel move U by 2.
		float uv_scale_x = MathfTool.Abs(heightUV.max - heightUV.min) / height * widthUVRatio.random;

		// List<Vector2> UVs に追加するパターン
		_meshEditor.AddUV(new Vector2(_distanceUV * uv_scale_x, heightUV.min));
		_meshEditor.AddUV(new Vector2(_distanceUV * uv_scale_x, heightUV.max));

		_before = v;
	}

	/// <summary>
	/// 計算結果を Mesh で返します。
	/// </summary>
	public Mesh BuildMesh(){
		return _meshEditor.BuildMesh();
	}
}
