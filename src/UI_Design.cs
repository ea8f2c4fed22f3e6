/*
 * Stores layout numbers for NGUI scroll lists in a ScriptableObject asset and applies them to
 * scene objects. FixList finds each configured path and skips paths that find nothing. It then
 * sizes the scroll panel's clip region, background and vertical scrollbar to the stored width and
 * height. PopupList sizes a popup's clip area from item height times visible item count. It then
 * grows the inner frame, outer frame, title position and quit-button position outward from that
 * size. Each update is logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Design : EasyScriptableObject<UI_Design>
{
    public class UI_DesignBase
    {
        public string name;
        public Transform[] prefabs;
        protected virtual void Update(Transform targetRoot)
        {
        }
    };
    [System.Serializable]
    public class FixList
    {
        public string name;
        public string[] gameObjectPaths;
        public float YOffset;
        public float width;
        public float height;
        public float scrollBarHeightOffset;
        /// <summary>
        /// Each found object must carry a UIScrollViewHelper, because Update uses that component
        /// without a null check.
        /// </summary>
        public void UpdateAll()
        {
            Transform Target;
            foreach (string Path in gameObjectPaths)
            {
                Target = GameObjectTool.Find<Transform>(Path);
                if (Target == null)
                {
                    continue;
                }
                Update(Target);
            }
        }
        protected void Update(Transform targetRoot)
        {
            UIScrollViewHelper Helper = targetRoot.GetComponent<UIScrollViewHelper>();
            float InnerFrameWidth = width;
            float InnerFrameHeight = height;
            // The panel is centred on its position, so this puts its left edge at x = -640. For
            // example, width 400 gives x = -440, so the panel spans -640 to -240.
            Vector3 V3 = new Vector3(-640.0f + InnerFrameWidth / 2.0f, YOffset, 0.0f);
            Helper.uiPanel.transform.localPosition = V3;
            // Clearing clipOffset and centring the clip region makes the visible area match the
            // new size before the scrollbars are recomputed. The scrollbar is then reset to value
            // 0.
            Helper.uiPanel.clipOffset = Vector2Tool.zero;
            Helper.uiPanel.baseClipRegion = new Vector4(0.0f, 0.0f, InnerFrameWidth, InnerFrameHeight);
            Helper.uiScrollView.UpdateScrollbars(true);
            Helper.uiScrollView.verticalScrollBar.value = 0.0f;
            UISprite Background = targetRoot.FindChild<UISprite>("Background");
            if (Background != null)
            {
                Background.transform.localPosition = V3;
                Background.SetDimensions((int)InnerFrameWidth, (int)InnerFrameHeight);
            }
            UIProgressBar VerticalScrollBar = Helper.uiScrollView.verticalScrollBar;
            // Moves the scrollbar to the panel's right edge; with width 400 it sits at x = -240.
            V3.x += InnerFrameWidth / 2.0f;
            VerticalScrollBar.transform.localPosition = V3;
            // The scrollbar keeps its width, and its height is the frame height plus
            // scrollBarHeightOffset. The foreground is then matched to the background's size.
            VerticalScrollBar.backgroundWidget.SetDimensions(VerticalScrollBar.backgroundWidget.width, (int)(InnerFrameHeight + scrollBarHeightOffset));
            VerticalScrollBar.foregroundWidget.SetDimensions(VerticalScrollBar.backgroundWidget.width, VerticalScrollBar.backgroundWidget.height);
            Debug.Log("[UI_Design] fix list update " + targetRoot);
        }
    };
    [System.Serializable]
    public class PopupList : UI_DesignBase
    {
        public int viewItemCount;
        public float frameWidthSpace;
        public float frameHeightSpace;
        public float titleHeight;
        public float titleYOffset;
        public float quitButtonXOffset;
        public float innerFrameWidthSpace;
        public float innerFrameHeightSpace;
        public float innerFrameHeightOffset;
        public float scrollBarHeightOffset;
        public bool scrollBar = true;

        public bool rootActionList;

        protected override void Update(Transform targetRoot)
        {
            // Every later child path is built from this prefix, so the whole popup lives either
            // under Action/List or directly under Action.
            string UnitName = rootActionList == true ? "Action/List" : "Action";

            UIScrollViewHelper Helper = targetRoot.FindChild<UIScrollViewHelper>(UnitName);

            float InnerFrameWidth = Helper.uiPanel.width;
            // The visible height fits exactly viewItemCount rows. For example, itemHeight 60, 5
            // items and offset 10 give 310. The width is kept as the panel was authored.
            float InnerFrameHeight = Helper.itemHeight * viewItemCount + innerFrameHeightOffset;

            // Shifting the panel down by half the title height leaves room for the title above it.
            // The inner frame shares this position.
            Vector3 V3 = new Vector3(0.0f, -titleHeight / 2.0f, 0.0f);
            Helper.uiPanel.transform.localPosition = V3;
            Helper.uiPanel.clipOffset = Vector2Tool.zero;
            Helper.uiPanel.baseClipRegion = new Vector4(0.0f, 0.0f, InnerFrameWidth, InnerFrameHeight);
            Helper.uiScrollView.UpdateScrollbars(true);
            Helper.uiScrollView.verticalScrollBar.value = 0.0f;

            UISprite Frame = targetRoot.FindChild<UISprite>(UnitName + "/Inner Frame");
            // From here InnerFrameWidth and InnerFrameHeight hold the grown inner-frame size. The
            // scrollbar placement and the outer frame both build on these grown values.
            InnerFrameWidth += innerFrameWidthSpace;
            InnerFrameHeight += innerFrameHeightSpace;
            Frame.transform.localPosition = V3;
            Frame.SetDimensions((int)InnerFrameWidth, (int)InnerFrameHeight);

            UIProgressBar VerticalScrollBar = Helper.uiScrollView.verticalScrollBar;
            // The scrollbar sits on the inner frame's right edge, at half its widened width.
            V3.x = InnerFrameWidth / 2.0f;
            VerticalScrollBar.transform.localPosition = V3;
            VerticalScrollBar.backgroundWidget.SetDimensions(VerticalScrollBar.backgroundWidget.width, (int)(InnerFrameHeight + scrollBarHeightOffset));
            VerticalScrollBar.foregroundWidget.SetDimensions(VerticalScrollBar.backgroundWidget.width, VerticalScrollBar.backgroundWidget.height);

            UISprite Select = targetRoot.FindChild<UISprite>(UnitName + "/Items/Item Base/Select");
            if (Select != null)
            {
                UISprite ItemSprite = targetRoot.FindChild<UISprite>(UnitName + "/Items/Item Base");
                // Without a scrollbar the selection highlight spans the whole item. With one, it
                // is narrowed by the scrollbar width and shifted left by half of it. For example,
                // item 400 and bar 20 give width 380 at x = -10, so it ends where the bar begins.
                if (scrollBar == false)
                {
                    Select.transform.localPosition = Vector3Tool.zero;
                    Select.SetDimensions(ItemSprite.width, Select.height);
                }
                else
                {
                    Select.transform.localPosition = new Vector3(-VerticalScrollBar.backgroundWidget.width / 2.0f, 0.0f, 0.0f);
                    Select.SetDimensions((int)((float)ItemSprite.width - (float)VerticalScrollBar.backgroundWidget.width), Select.height);
                }
            }

            UISprite Background = targetRoot.FindChild<UISprite>(UnitName + "/Frame");
            // The outer frame adds frameWidthSpace on top of the inner frame, plus the title
            // height and frameHeightSpace.
            InnerFrameWidth += frameWidthSpace;
            InnerFrameHeight += titleHeight + frameHeightSpace;
            Background.transform.localPosition = Vector3Tool.zero;
            Background.SetDimensions((int)InnerFrameWidth, (int)InnerFrameHeight);
            // The title is centred in the top band. For example, frame height 400 and titleHeight
            // 60 give y = 200 - 30 = 170, before titleYOffset is added.
            V3 = new Vector3(0.0f, InnerFrameHeight / 2.0f - titleHeight / 2.0f + titleYOffset, 0.0f);
            targetRoot.FindChild(UnitName + "/Title").localPosition = V3;
            // The quit button reuses the title's y and sits on the outer frame's right edge plus
            // quitButtonXOffset.
            V3.x = InnerFrameWidth / 2.0f + quitButtonXOffset;
            targetRoot.FindChild(UnitName + "/Quit Button").localPosition = V3;
            Debug.Log("[UI_Design] popup list update " + targetRoot);
        }
    };

    public static readonly string ASSET_PATH = "Prefab/UI/UI_Design";

    static UI_Design _instance;
    public string rootName;
    public FixList[] fixLists;
    public PopupList[] popupLists;
}
