/*
 * Draws debug shapes with Unity's Gizmos. Points are drawn as axis crosses, while lines,
 * rectangles and X marks lie flat in the XZ plane at y = 0, with the 2D y coordinate mapped to
 * world z. Overloads without a color use DEFAULT_COLOR, and the point methods keep whatever
 * Gizmos.color is current.
 */
using UnityEngine;

/// <summary>
/// Gizmos tool.
/// </summary>
public class GizmosTool
{
    public static readonly Color DEFAULT_COLOR = ColorTool.red;

    /// <summary>
    /// Draws the point.
    /// </summary>
    public static void DrawPoint(Vector3 v, float length = 1)
    {
        // Three axis-aligned segments reach length on each side of v, so the whole cross spans
        // twice length.
        Gizmos.DrawLine(new Vector3(v.x - length, v.y, v.z), new Vector3(v.x + length, v.y, v.z));
        Gizmos.DrawLine(new Vector3(v.x, v.y - length, v.z), new Vector3(v.x, v.y + length, v.z));
        Gizmos.DrawLine(new Vector3(v.x, v.y, v.z - length), new Vector3(v.x, v.y, v.z + length));
    }

    /// <summary>
    /// Draws the point form X.
    /// </summary>
    public static void DrawPointX(Vector3 v, float length = 1)
    {
        // Halved so the diagonals end length/2 from v on both x and z; a length of 1 puts the
        // corners at ±0.5.
        length /= 2;
        Gizmos.DrawLine(new Vector3(v.x - length, v.y, v.z + length), new Vector3(v.x + length, v.y, v.z - length));
        Gizmos.DrawLine(new Vector3(v.x - length, v.y, v.z - length), new Vector3(v.x + length, v.y, v.z + length));
    }
    
    public static void DrawLine(float sx, float sy, float ex, float ey)
    {
        DrawLine(sx, sy, ex, ey, DEFAULT_COLOR);
    }
    
    public static void DrawLine(float sx, float sy, float ex, float ey, Color color)
    {
        Gizmos.color = color;
        Gizmos.DrawLine(new Vector3(sx, 0, sy), new Vector3(ex, 0, ey));
    }

    public static void DrawRectangle(float xMin, float yMin, float xMax, float yMax)
    {
        // Setting xMin and then xMax on an empty Rect yields the intended x and width: xMin 2 and
        // xMax 5 give x 2 and width 3.
        DrawRectangle(new Rect { xMin = xMin, yMin = yMin, xMax = xMax, yMax = yMax }, DEFAULT_COLOR);
    }
    
    public static void DrawRectangle(float xMin, float yMin, float xMax, float yMax, Color color)
    {
        DrawRectangle(new Rect { xMin = xMin, yMin = yMin, xMax = xMax, yMax = yMax }, color);
    }
    
    public static void DrawRectangle(Rect rect)
    {
        DrawRectangle(rect, DEFAULT_COLOR);
    }

    public static void DrawRectangle(Rect rect, Color color)
    {
        Gizmos.color = color;
        // The edges are drawn as bottom, top, left and right, with rect y mapped to world z.
        Gizmos.DrawLine(new Vector3(rect.xMin, 0, rect.yMin), new Vector3(rect.xMax, 0, rect.yMin));
        Gizmos.DrawLine(new Vector3(rect.xMin, 0, rect.yMax), new Vector3(rect.xMax, 0, rect.yMax));
        Gizmos.DrawLine(new Vector3(rect.xMin, 0, rect.yMin), new Vector3(rect.xMin, 0, rect.yMax));
        Gizmos.DrawLine(new Vector3(rect.xMax, 0, rect.yMin), new Vector3(rect.xMax, 0, rect.yMax));
    }
    
    public static void DrawText(float x, float y, string text)
    {
        DrawText(x, y, text, DEFAULT_COLOR);
    }
    
    public static void DrawText(float x, float y, string text, Color color)
    {
    }
}
