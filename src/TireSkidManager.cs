/*
 * Owns one mesh shared by every tire mark: 20 × 20 = 400 quads, 1600 vertices and 2400 triangle
 * indices. A mark reserves a 20-quad block through NewPolyIndex, writes positions straight into
 * vertices and calls Refresh. LateUpdate then copies the arrays into the mesh at most once per
 * frame, however many marks changed.
 */
using System;
using UnityEngine;

public class TireSkidManager : SingletonMonoBehaviour<TireSkidManager>
{
    #region Field
    public static readonly string ASSET_PATH = "Prefab/Tool/TireSkidManager";
    private static TireSkidManager _instance = null;

    public static readonly int POLY_BLOCK_COUNT = 20;
    public static readonly int POLY_USER_COUNT = 20;
    public static readonly int POLY_MAX_COUNT = POLY_BLOCK_COUNT * POLY_USER_COUNT;

    private Mesh _mesh;
    private int _polyIndex;
    private bool _refresh;

    [NonSerialized]
    public Vector3[] vertices = new Vector3[POLY_MAX_COUNT * 4];
    [NonSerialized]
    public Vector3[] normals = new Vector3[POLY_MAX_COUNT * 4];
    [NonSerialized]
    public Vector2[] UVs = new Vector2[POLY_MAX_COUNT * 4];
    [NonSerialized]
    public int[] triangles = new int[POLY_MAX_COUNT * 3 * 2];
    #endregion

    #region Property
    /// <summary>
    /// Built on first access from ASSET_PATH through NewInstance, then reused.
    /// </summary>
    public static TireSkidManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = NewInstance(ASSET_PATH, false);
            }

            return _instance;
        }
    }

    /// <summary>
    /// Each read hands out the next block start, in quads, and advances by 20. After
    /// POLY_USER_COUNT readers the blocks are handed out again from the first.
    /// </summary>
    public int NewPolyIndex
    {
        get
        {
            int result = _polyIndex;
            // Reads return 0, 20, …, 380 and then 0 again, so a 21st mark shares the first block.
            _polyIndex = (_polyIndex + POLY_BLOCK_COUNT) % POLY_MAX_COUNT;
            return result;
        }
    }
    #endregion

    #region Unity Method
    protected void Awake()
    {
        _mesh = GetComponent<MeshFilter>().mesh;

        int index0;
        int index1;
        int index2;
        int index3;
        int quadIndex = 0;
        int uvIndex = 0;
        int triangleIndex = 0;

        // The UVs and two triangles of every quad are fixed up front so only vertex positions
        // change later.
        for (; quadIndex < POLY_MAX_COUNT; ++quadIndex)
        {
            UVs[uvIndex++] = Vector2Tool._0_0;
            UVs[uvIndex++] = Vector2Tool._1_0;
            UVs[uvIndex++] = Vector2Tool._0_1;
            UVs[uvIndex++] = Vector2Tool._1_1;

            index0 = uvIndex - 4;
            index1 = uvIndex - 3;
            index2 = uvIndex - 2;
            index3 = uvIndex - 1;

            // Vertices 0–3 of a quad are left start, right start, left far and right far as
            // TireSkidController writes them, so v runs along the mark. Quad 1 gets triangles
            // (4,6,5) and (5,6,7).
            triangles[triangleIndex++] = index0;
            triangles[triangleIndex++] = index2;
            triangles[triangleIndex++] = index1;

            triangles[triangleIndex++] = index1;
            triangles[triangleIndex++] = index2;
            triangles[triangleIndex++] = index3;
        }
    }

    protected void LateUpdate()
    {
        if (_refresh)
        {
            _refresh = false;

            // The mesh only takes in array changes when they are assigned again, which is why
            // writers must call Refresh.
            _mesh.Clear();
            _mesh.vertices = vertices;
            _mesh.normals = normals;
            _mesh.uv = UVs;
            _mesh.triangles = triangles;
        }
    }
    #endregion

    public void Refresh()
    {
        _refresh = true;
    }
}
