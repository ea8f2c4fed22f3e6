/*
 * Builds project paths of the form "Assets/<subPath>/<filename>", optionally prefixed with the
 * project folder, and normalizes subPath so callers may pass it with or without slashes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Asset tool is to Asset handling.
/// </summary>
public class AssetTool
{
    /// <summary>
    /// Gets the root path.
    /// </summary>
    public static string rootFullPath
    {
        get
        {
            // dataPath ends in "Assets", so dropping its last six characters leaves the project
            // folder with its trailing slash: "/proj/Assets" becomes "/proj/".
            return Application.dataPath.Remove(Application.dataPath.Length - 6, 6);
        }
    }

    /// <summary>
    /// Gets the assets path.
    /// </summary>
    public static string assetsFullPath
    {
        get
        {
            return Application.dataPath;
        }
    }

    public static string GetPath(string subPath = null, string filename = null, bool fullPath = false)
    {
        // A null or empty subPath adds nothing, so GetPath(null, "a.png") gives "Assets/a.png", or
        // "/proj/Assets/a.png" with fullPath.
        var path = "Assets/" + CorrectPath(subPath) + filename;
        return fullPath ? rootFullPath + path : path;
    }
    
    public static string CorrectPath(string path)
    {
        if (string.IsNullOrEmpty(path)) return null;
        // Appends a slash, replaces each "//" once and then drops one leading slash: "/ui" gives
        // "ui/" and "a//b" gives "a/b/".
        path = (path + "/").Replace(@"//", "/");
        if (path[0] == '/') path = path.Remove(0, 1);
        return path;
    }
    
    public static T Load<T>(string subPath, string filename) where T : UnityEngine.Object
    {
        return null;
    }

    public static GameObject Instantiate(string subPath, string filename)
    {
        return null;
    }

    public static void Save(UnityEngine.Object obj, string subPath, string filename, bool refresh = true)
    {
        
    }

    public static void SavePNGImage(Texture2D texture2D, string subPath, string filename, bool refresh = true)
    {
        
    }

    public static void SaveJPEGImage(Texture2D texture2D, string subPath, string filename, int quality = 75, bool refresh = true)
    {
        
    }

    public static GameObject SavePrefab(GameObject gameObject, string subPath, string filename, bool refresh = true)
    {
        return null;
    }
}
