/*
 * Shows a snapshot of the main camera's view and lets it be saved or shared. Start clears the
 * saved path and runs Capture, which reads the camera's screen area into a texture and then
 * reveals the picture and its controls. Save writes that texture as a JPEG into a fixed gallery
 * folder and returns the path, or null on any failure.
 */
using System.Collections;
using UnityEngine;

public class UI_Capture : UI_BasicMonitor
{
    #region Field
    public static readonly string FILENAME = "Real Moto";

    public GameObject UI_shadow;

    public GameObject UI_action;

    public UITexture UI_picture;

    public GameObject UI_androidMenu;

    public GameObject UI_iOSMenu;

    private static string _savePath;
    private Texture2D _texture2D;
    #endregion

    #region Unity Method
    protected void Start()
    {
        base.Start();

        // The field is static, so it is cleared on each open; sharing then saves the new picture
        // instead of reusing an earlier file.
        _savePath = null;

        UI_androidMenu.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(Capture());
    }
    #endregion

    #region UI Method
    public override void OnBack()
    {
        base.OnBack();

        if (_texture2D != null)
        {
            Destroy(_texture2D);
        }

        Close();
    }

    public void OnShareClick()
    {
        if (_savePath == null)
        {
            _savePath = Save();
        }

        if (_savePath == null)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "You can store must accept the 'built-in memory contents modify/delete' permission.", true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
        }
        else
        {
            AndroidTool.Share("Real Moto", "Real Moto", _savePath, "image/jpeg");
        }
    }

    public void OnSaveClick()
    {
        UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, Save() != null ? "It has been saved." : "You can store must accept the 'built-in memory contents modify/delete' permission.", true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
        OnBack();
    }
    #endregion

    private IEnumerator Capture()
    {
        // Pixels are read at end of frame so the rendered image is complete.
        yield return new WaitForEndOfFrame();

        int Width = Screen.width;
        int Height = Screen.height;
        Rect CameraRect = UnityEngine.Camera.main.rect;

        // The camera's normalized rect becomes pixels: a full rect on a 1920×1080 screen captures
        // 0, 0, 1920, 1080.
        _texture2D = CameraTool.Capture(null, (int)(CameraRect.xMin * Width), (int)(CameraRect.yMin * Height), (int)(CameraRect.width * Width), (int)(CameraRect.height * Height), true, TextureFormat.ARGB32, true, true);
        UI_picture.mainTexture = _texture2D;

        UI_shadow.SetActive(true);
        UI_action.SetActive(true);
    }

    private string Save()
    {
        string directoryPath = @"/storage/emulated/0/DCIM/Real Moto/";
        // The current time goes into the name with '/' and ':' replaced by '-', which keeps '/'
        // from splitting the path.
        string fileName = StringBuilderTool.empty.Append(FILENAME).Append(' ').Append(System.DateTime.Now.ToString().Replace('/', '-').Replace(':', '-')).Append(".jpg").ToString();
        string savePath = StringBuilderTool.empty.Append(directoryPath).Append(fileName).ToString();

        try
        {
            if (!System.IO.Directory.Exists(directoryPath))
            {
                System.IO.Directory.CreateDirectory(directoryPath);
            }

            if (System.IO.File.Exists(savePath))
            {
                System.IO.File.Delete(savePath);
            }

            TextureTool.SaveJPEGImage(_texture2D, savePath, 75);
            AndroidTool.GalleryRefresh(savePath);

            // Success means the file exists afterwards; any exception also yields null, which
            // callers report with the permission message.
            return System.IO.File.Exists(savePath) ? savePath : null;
        }
        catch
        {
            return null;
        }
    }
}
