/*
 * Highlights one rectangle. An outside panel clips to it, two frame sprites outline it, and box
 * colliders control clicks around it. Normally a focus button covers the rect and the first
 * collider is moved to x 3000. In through mode the focus button is off and four colliders are
 * placed beside, above and below the rect. The rect's x and y are used as its centre throughout.
 */
using UnityEngine;

public class UI_Focus : UI_BasicMonitor
{
    public BoxCollider[] boxColliders;
    public BoxCollider UI_focusButton;
    public UIPanel UI_outsidePanel;
    public UISprite[] UI_insdieFrames;
    /// <summary>
    /// Shared scratch vectors. _v4's x and y stay 0, so the clip region always sits at the panel
    /// origin and only its size changes.
    /// </summary>
    static Vector2 _v2 = Vector2Tool.zero;
    static Vector3 _v3 = Vector3Tool.zero;
    static Vector4 _v4 = Vector4Tool.zero;
    public override void OnBack()
    {
        base.OnBack();

        Close();
    }
    public void OnFocusClick()
    {
    }
    public void Focus(Rect rect, bool through = false)
    {
        _v2.x = rect.xMin;
        _v2.y = rect.yMin;
        UI_outsidePanel.clipOffset = _v2;
        _v4.z = rect.width;
        _v4.w = rect.height;
        UI_outsidePanel.baseClipRegion = _v4;

        UI_insdieFrames[0].transform.localPosition = _v2;
        // The inner outline is 2 units smaller in each dimension and the outer one 2 units larger.
        // For example, 100x50 gives 98x48 and 102x52.
        UI_insdieFrames[0].SetDimensions((int)rect.width - 2, (int)rect.height - 2);

        UI_insdieFrames[1].transform.localPosition = _v2;
        UI_insdieFrames[1].SetDimensions((int)rect.width + 2, (int)rect.height + 2);

        if (through == false)
        {
            // The first collider is moved to x 3000, and the focus button takes the rect's centre
            // and size.
            _v3.x = 3000.0f;
            _v3.y = 0.0f;
            _v3.z = 0.0f;
            boxColliders[0].center = _v3;
            UI_focusButton.enabled = true;
            _v3.x = rect.xMin;
            _v3.y = rect.yMin;
            _v3.z = 0.0f;
            UI_focusButton.center = _v3;
            _v3.x = rect.width;
            _v3.y = rect.height;
            _v3.z = 0.0f;
            UI_focusButton.size = _v3;
        }
        else
        {
            // Converts the centre into corner values for edge offsets. For example, x 100 with
            // width 200 gives xMin 0 and xMax 200.
            rect.x -= rect.width / 2.0f;
            rect.y -= rect.height / 2.0f;

            // Left and right colliders are offset from the rect's side edges, and the upper and
            // lower ones from its top and bottom edges.
            _v3.x = 1500.0f + rect.xMin;
            _v3.y = 0.0f;
            _v3.z = 0.0f;
            boxColliders[0].center = _v3;

            _v3.x = 4500.0f + rect.xMax;
            _v3.y = 0.0f;
            _v3.z = 0.0f;
            boxColliders[1].center = _v3;

            _v3.x = 3000.0f;
            _v3.y = 1000.0f + rect.yMax;
            _v3.z = 0.0f;
            boxColliders[2].center = _v3;

            _v3.x = 3000.0f;
            _v3.y = -1000.0f + rect.yMin;
            _v3.z = 0.0f;
            boxColliders[3].center = _v3;

            UI_focusButton.enabled = false;
        }
    }
}
