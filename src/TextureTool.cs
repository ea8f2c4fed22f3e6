using UnityEngine;
using System.IO;

/// <summary>
/// Texture tool is to Texture2D into the extended method.
/// </summary>
public static class TextureTool
{
    /// <summary>
    /// Save the PNG image.
    /// </summary>
    public static void SavePNGImage(this Texture2D texture2D, string path)
    {
        // The file at path is overwritten, and the folder must already exist.
        File.WriteAllBytes(path, texture2D.EncodeToPNG());
    }

    /// <summary>
    /// Save the JPEG image.
    /// </summary>
    public static void SaveJPEGImage(this Texture2D texture2D, string path, int quality = 75)
    {
        // Quality runs from 1 to 100. The file is overwritten.
        File.WriteAllBytes(path, texture2D.EncodeToJPG(quality));
    }
}
