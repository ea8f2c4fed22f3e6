/*
 * Builds a flat strip from left and right point pairs: each Add appends two vertices with UVs, and
 * triangles are left to MeshEditor's automatic mode. Bridge closes a loop, and EndSection starts a
 * new section.
 */
using UnityEngine;

/// <summary>
/// 平面の連続メッシュを生成します
/// </summary>
public class ContinuousMeshEditor
{
	public float width;
	public MeshEditor meshEditor = new MeshEditor();

	bool _first = true;
	Vector3[] _beginVector = new Vector3[] { Vector3Tool.zero, Vector3Tool.zero };
	Vector3[] _beforeVector = new Vector3[] { Vector3Tool.zero, Vector3Tool.zero };
	float _UVv;

	public ContinuousMeshEditor()
	{
		meshEditor.autoMakeTriangles = true;
	}

	public void Clear()
	{
		meshEditor.Clear();

		_first = true;

		_UVv = 0;

		_beginVector[0] = Vector3Tool.zero;
		_beginVector[1] = Vector3Tool.zero;
		_beforeVector[0] = Vector3Tool.zero;
		_beforeVector[1] = Vector3Tool.zero;
	}

	public void Add(Vector3 leftPosition, Vector3 rightPosition, bool uvReverse = false)
	{
		float d = 0.0f;

		if (_first) { _beginVector[0] = leftPosition; _beginVector[1] = rightPosition; _first = false; d = 0; }
		else d = Vector3Tool.Distance(_beforeVector[0], leftPosition);

		// V advances by the left edge's travel over width, so the texture repeats every width
		// units; width 2 and a 3-unit step add 1.5. Width must be nonzero.
		_UVv += d / width;

		meshEditor.AddVertices(new Vector3[] { leftPosition, rightPosition });
		// uvReverse swaps u 0 and 1 between the two edges.
		if (!uvReverse) meshEditor.AddUV(new Vector2[] { new Vector2(0, _UVv), new Vector2(1, _UVv) });
		else meshEditor.AddUV(new Vector2[] { new Vector2(1, _UVv), new Vector2(0, _UVv) });

		_beforeVector[0] = leftPosition;
		_beforeVector[1] = rightPosition;
	}

	public void Bridge()
	{
		if (_first) return;
		Add(_beginVector[0], _beginVector[1]);
	}

	public void EndSection()
	{
		_first = true;

		_UVv = 0;

		_beginVector[0] = Vector3Tool.zero;
		_beginVector[1] = Vector3Tool.zero;
		_beforeVector[0] = Vector3Tool.zero;
		_beforeVector[1] = Vector3Tool.zero;

		// Also resets MeshEditor's automatic triangle state.
		meshEditor.ResetAutoMakeTriangles();
	}
}
