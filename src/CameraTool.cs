/*
 * Camera extension methods. Pose fits an orthographic camera around a target's renderer bounds and
 * a sub-rectangle of the screen. Capture copies screen pixels into a new texture and can turn the
 * camera's background color transparent.
 */
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// CameraTool into the set of methods as extention.
/// </summary>
public static class CameraTool
{
    /// <summary>
    /// In the front of this camera, set object.
    /// </summary>
    public static void Pose(this Camera camera, GameObject target, int width = 0, int height = 0, float nearClipPlane = -10, float farClipPlane = 10)
    {
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        // Zero means full screen size, and the viewport rect is a fraction of the screen, so a
        // width of 640 on a 1280-pixel screen gives 0.5.
        if (width  == 0) width  = screenWidth;
        if (height == 0) height = screenHeight;
        
        camera.rect = new Rect(0, 0, (float)width / screenWidth, (float)height / screenHeight);
        camera.orthographic = true;
        
        // The target must have a Renderer, because its world bounds drive the position, clip
        // planes and size.
        var bounds = target.GetComponent<Renderer>().bounds;
        
        camera.transform.position = bounds.center;
        var position = camera.transform.position;
        position.Set(camera.transform.position.x, camera.transform.position.y, -1f + bounds.min.z * 2);
        camera.nearClipPlane = nearClipPlane;
        // The far plane is measured from the camera's z and reaches farClipPlane beyond the far z
        // of the bounds.
        camera.farClipPlane  = -camera.transform.position.z + farClipPlane + bounds.max.z;
        // Half the larger extent plus a 1% margin: bounds 4 wide and 2 tall give max(1, 2) × 1.01
        // = 2.02.
        camera.orthographicSize = 1.01f * Mathf.Max((bounds.max.y - bounds.min.y) / 2, (bounds.max.x - bounds.min.x) / 2);
        var p = camera.transform.position;
        p.Set(camera.transform.position.x, camera.orthographicSize * 0.05f, camera.transform.position.y);
    }

    /// <summary>
    /// Capture.
    /// </summary>
    public static Texture2D Capture(this Camera camera, [Optional, DefaultParameterValue(0)]int left, [Optional, DefaultParameterValue(0)]int top, [Optional, DefaultParameterValue(0)]int width, [Optional, DefaultParameterValue(0)]int height,
                                    [Optional, DefaultParameterValue(true)] bool alphaBackground, [Optional, DefaultParameterValue(TextureFormat.ARGB32)] TextureFormat format, bool mipmap = true, bool linear = true)
    {
        if (width  == 0) width  = Screen.width;
        if (height == 0) height = Screen.height;
        
        var texture2D = new Texture2D(width, height, TextureFormat.ARGB32, true);
        // ReadPixels copies from the active render target, so this must run after the scene has
        // been rendered.
        texture2D.ReadPixels(new Rect(left, top, width, height), 0, 0);
        
        Color color;
        if (camera != null && alphaBackground)
        {
            var cameraColor = camera.backgroundColor;
            var replaceColor = new Color(0, 0, 0, 0);
            for (var z = 0; z < height; z++)
            {
                for (var x = 0; x < width; x++)
                {
                    color = texture2D.GetPixel(x, z);
                    // Only exact matches with the background color become fully transparent, and
                    // every other pixel is made opaque, so blended edge pixels keep their color.
                    if (color == cameraColor)
                        texture2D.SetPixel(x, z, replaceColor);
                    else
                    {
                        color.a = 1.0f;
                        texture2D.SetPixel(x, z, color);
                    }
                }
            }
        }
        else
        {
            for (var z = 0; z < height; z++)
            {
                for (var x = 0; x < width; x++)
                {
                    color = texture2D.GetPixel(x, z);
                    color.a = 1.0f;
                    texture2D.SetPixel(x, z, color);
                }
            }
        }
        
        texture2D.Apply();
        return texture2D;
    }
}
