/*
 * Wraps Unity's Java bridge to reach the running Android activity. The player class and the
 * activity are fetched once and cached in static fields, and every other member goes through
 * currentActivity to reach package manager, permission, broadcast and intent APIs. The queries
 * turn any Java exception into null or false, GalleryRefresh swallows failures and Share logs
 * them. ProcessSystemService and runOnUiThread queue their work on the Android UI thread, so the
 * callbacks run later.
 */
using UnityEngine;
using System;

/// <summary>
/// Android tool is supporting of Android indivisual features.
/// </summary>
public class AndroidTool
{
    #region Static Members

    /// <summary>
    /// Both are cached on first access and kept for the whole process, so unlike the per-call
    /// objects below they are never disposed.
    /// </summary>
    private static AndroidJavaObject _currentActivity = null;
    private static AndroidJavaClass _unityPlayer = null;

    /// <summary>
    /// Gets UnityPlayer.
    /// </summary>
    public static AndroidJavaClass unityPlayer
    {
        get
        {
            if (_unityPlayer == null)
                _unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return _unityPlayer;
        }
    }

    /// <summary>
    /// Gets current activity.
    /// </summary>
    public static AndroidJavaObject currentActivity
    {
        get
        {
            if (_currentActivity == null)
                _currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            return _currentActivity;
        }
    }

    /// <summary>
    /// Gets the signature.
    /// </summary>
    public static string signature
    {
        get
        {
            try
            {
                using (var packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
                {
                    using (var packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", currentActivity.Call<string>("getPackageName"), 64))
                    {
                        // Only the first signature is returned, as the string from toCharsString;
                        // an empty array throws inside the try and so gives null like any other
                        // failure.
                        var signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
                        return signatures[0].Call<string>("toCharsString");
                    }
                }
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// serviceClass names a static string field read from the activity's class, and that field's
    /// value is passed to getSystemService. The service object is disposed as soon as onProcess
    /// returns, so the callback must not keep it.
    /// </summary>
    public static void ProcessSystemService(string serviceClass, Action<AndroidJavaObject> onProcess)
    {
        runOnUiThread(() =>
        {
            using (var service = currentActivity.Call<AndroidJavaObject>("getSystemService", currentActivity.GetStatic<string>(serviceClass)))
            {
                onProcess(service);
            }
        });
    }

    public static void runOnUiThread(Action onProcess)
    {
        // The delegate is wrapped in a Java Runnable and queued on the activity's UI thread, so
        // this method returns before onProcess runs.
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            onProcess();
        }));
    }

    /// <summary>
    /// Returns whether it is packages that are.
    /// </summary>
    public static bool PackageExists(string packageName)
    {
        try
        {
            using (var packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
            {
                // getApplicationInfo throws for an unknown package, so a missing package reaches
                // the catch and returns false.
                using (var applicationInfo = packageManager.Call<AndroidJavaObject>("getApplicationInfo", packageName, 0))
                {
                    return applicationInfo != null;
                }
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Returns whether it can process of received permission this application.
    /// </summary>
    public static bool CheckPermission(string permission)
    {
        try
        {
            using (var packageManager = new AndroidJavaClass("android.content.pm.PackageManager"))
            {
                // The result code is compared with PERMISSION_GRANTED read at runtime, and any
                // exception counts as not granted.
                return currentActivity.Call<int>("checkCallingOrSelfPermission", permission) == packageManager.GetStatic<int>("PERMISSION_GRANTED");
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Refreshes the media gallery.
    /// </summary>
    public static void GalleryRefresh(string path)
    {
        try
        {
            using (var uri = new AndroidJavaClass("android.net.Uri"))
            {
                using (var fileUri = uri.CallStatic<AndroidJavaObject>("parse", StringBuilderTool.empty.Append("file://").Append(path).ToString()))
                {
                    using (var intent = new AndroidJavaObject("android.content.Intent", "android.intent.action.MEDIA_SCANNER_SCAN_FILE", fileUri))
                    {
                        currentActivity.Call("sendBroadcast", intent);
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Displays native share UI of Android.
    /// </summary>
    public static void Share(string subject, string text, string path, string type)
    {
        try
        {
            using (var intentClass = new AndroidJavaClass("android.content.Intent"))
            {
                using (var intent = new AndroidJavaObject("android.content.Intent"))
                {
                    using (var uriClass  = new AndroidJavaClass("android.net.Uri"))
                    {
                        using (var fileUri = uriClass.CallStatic<AndroidJavaObject>("parse", StringBuilderTool.empty.Append("file://").Append(path).ToString()))
                        {
                            // The intent carries the file as EXTRA_STREAM plus the text and
                            // subject, and type is the MIME type that apps are matched against.
                            intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                            intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), fileUri);
                            intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
                            intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
                            intent.Call<AndroidJavaObject>("setType", type);
                            currentActivity.Call("startActivity", intent);
                        }
                    }
                }
            }
            
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    #endregion
}
