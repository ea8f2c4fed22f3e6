/*
 * Sweeps a cross-section along a path. Each Add places the in and out profile points beside
 * position along right, appends them to meshEditor with UVs, and stitches quads to the previous
 * row. When shadow is on, it also adds a flat strip through shadowMeshEditor. Setting the two
 * profiles precomputes signed horizontal offsets, V coordinates and the shadow width; a section
 * runs from its first Add to LastCap or EndSection.
 */
using UnityEngine;

/// <summary>
/// 高さのある連続メッシュを生成します
/// </summary>
public class ContinuousHeightModelMeshEditor
{
	public MeshEditor meshEditor = new MeshEditor();
	public ContinuousMeshEditor shadowMeshEditor = new ContinuousMeshEditor();

	Vector3[] _outBases;
	float[] _outBasesXZLength;
	Vector3[] _inBases;
	float[] _inBasesXZLength;
	bool _flipTriangles;
	bool _reverseFlipTriangles = true;

	float _height;
	float _UVu;
	float[] _UVvs;

	bool _first = true;
	Vector3[] _beginVector = new Vector3[] { Vector3Tool.zero, Vector3Tool.zero };
	Vector3[] _beforeVector = new Vector3[] { Vector3Tool.zero, Vector3Tool.zero };

	public bool shadow = true;
	public float shadowPadding = 1;
	float _shadowWidth;
	float _shadowHalfWidth;

	public ContinuousHeightModelMeshEditor() { }
	public ContinuousHeightModelMeshEditor(Vector3[] outBases, Vector3[] inBases, bool flipTriangles = false)
	{
		this.outBases = outBases;
		this.inBases = inBases;
		this.flipTriangles = flipTriangles;
	}

	public Vector3[] outBases
	{
		get { return _outBases; }
		set
		{
			_outBases = value;
			_outBasesXZLength = new float[_outBases.Length];
			Vector3 v;
			for (int i = 0; i < _outBases.Length; i++)
			{
				v = _outBases[i];
				v.y = 0;
				// Signed horizontal distance from the origin, negative when x < 0; (-3, 1, 4)
				// gives -5.
				_outBasesXZLength[i] = Vector3Tool.Distance(Vector3Tool.zero, v) * (v.x < 0 ? -1 : 1);
			}

			MakeShadowWidth();
		}
	}
	public Vector3[] inBases
	{
		get { return _inBases; }
		set
		{
			_inBases = value;
			_inBasesXZLength = new float[_inBases.Length];
			_UVvs = new float[_inBases.Length];

			Vector3 v, t = Vector3Tool.zero;

			_height = 0;

			for (int i = 0; i < _inBases.Length; i++)
			{
				v = _inBases[i];

				if (i == 0) _UVvs[i] = 0;
				else
				{
					// _height is the length of the in-profile's polyline, and each V is the
					// running length over it, so V goes from 0 to 1.
					_height += Vector3Tool.Distance(t, v);
					_UVvs[i] = _height;
				}
				t = v;

				v.y = 0;
				_inBasesXZLength[i] = Vector3Tool.Distance(Vector3Tool.zero, v) * (v.x < 0 ? -1 : 1);
			}

			for (int i = 0; i < _inBases.Length; i++)
			{
				_UVvs[i] /= _height;
			}

			MakeShadowWidth();
		}
	}

	void MakeShadowWidth()
	{
		// Runs only once both profiles are set with equal lengths; the width is the largest gap
		// between matching in and out offsets, plus shadowPadding.
		if (_inBases == null || _outBases == null || _inBases.Length != _outBases.Length) return;
		for (int i = 0; i < _inBasesXZLength.Length; i++)
		{
			var v = MathfTool.Abs(_inBasesXZLength[i] - _outBasesXZLength[i]);
			if (v > _shadowWidth) _shadowWidth = v;
		}
		_shadowWidth += shadowPadding;
		_shadowHalfWidth = _shadowWidth / 2;
		shadowMeshEditor.width = _shadowWidth;
	}

	public bool flipTriangles { get { return _flipTriangles; } set { _flipTriangles = value; _reverseFlipTriangles = !value; } }

	public void Clear()
	{
		meshEditor.Clear();
		shadowMeshEditor.Clear();

		_first = true;
		_UVu = 0;
		_beginVector[0] = Vector3Tool.zero;
		_beginVector[1] = Vector3Tool.zero;
		_beforeVector[0] = Vector3Tool.zero;
		_beforeVector[1] = Vector3Tool.zero;
	}

	public void Add(Vector3 position, Vector3 right)
	{
		if (Error()) return;

		Vector3 v;
		int i;

		float d = 0.0f;

		if (_first) { _beginVector[0] = position; _beginVector[1] = right; d = 0; }
		else d = Vector3Tool.Distance(_beforeVector[0], position);

		_beforeVector[0] = position;
		_beforeVector[1] = right;

		// U advances in units of the profile length: with _height 2, a 4-unit step adds 2.
		_UVu += d / _height;

		for (i = 0; i < _inBases.Length; i++)
		{
			v = position + right * _inBasesXZLength[i];
			v.y = _inBases[i].y;
			meshEditor.AddVertices(v);
			meshEditor.AddUV(new Vector2(_UVu, _UVvs[i]));
		}

		for (i = 0; i < _outBases.Length; i++)
		{
			v = position + right * _outBasesXZLength[i];
			v.y = _outBases[i].y;
			meshEditor.AddVertices(v);
			// Out points reuse the V values of the in profile.
			meshEditor.AddUV(new Vector2(_UVu, _UVvs[i]));
		}

		if (shadow)
		{
			var s = position + right * -_shadowHalfWidth;
			var e = position + right * _shadowHalfWidth;
			// The shadow strip lies flat at height 0.1, centered on position.
			s.y = e.y = 0.1f;
			shadowMeshEditor.Add(s, e);
		}

		// The first row of a section has nothing to stitch to.
		if (_first) { _first = false; return; }

		var baseLength = _inBases.Length;

		var offset = baseLength * 4;//ポリゴン4分構成
		var polyCount = 1 + (offset - 8) / 4;
		// Points at the start of the previous row, since each Add appends 2b vertices for b points
		// per profile. With b = 3, after the second Add the first quad is 0,1,6,7 and the second
		// 1,2,7,8; polyCount is b - 1.
		var index = meshEditor.vertices.Count - offset;

		var tris = new int[4];
		var count = baseLength * 2 - 1;

		tris[0] = index;
		tris[1] = tris[0] + 1;
		tris[2] = tris[1] + count;
		tris[3] = tris[2] + 1;

		for (i = 0; i < polyCount; i++)
		{
			// _reverseFlipTriangles is always the opposite of flipTriangles.
			meshEditor.MakePoly(tris, _reverseFlipTriangles);
			tris[0]++;
			tris[1]++;
			tris[2]++;
			tris[3]++;
		}
	}

	public void FirstCap()
	{
	}

	public void LastCap()
	{
		if (_first) return;
		EndSection();
	}

	public void Bridge()
	{
		if (_first) return;

		// Repeats the first row to close the loop, and does the same for the shadow strip.
		Add(_beginVector[0], _beginVector[1]);
		shadowMeshEditor.Bridge();
	}

	public void EndSection()
	{
		_first = true;
		_UVu = 0;

		_beginVector[0] = Vector3Tool.zero;
		_beginVector[1] = Vector3Tool.zero;
		_beforeVector[0] = Vector3Tool.zero;
		_beforeVector[1] = Vector3Tool.zero;

		shadowMeshEditor.EndSection();
	}

	bool Error()
	{
		// Requires both profiles, with equal lengths and at least two points.
		return _inBases == null || _outBases == null || _inBases.Length < 2 || _inBases.Length != _outBases.Length;
	}
}
