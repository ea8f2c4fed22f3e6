/*
 * Runs a stack of UI screens. Show and PutPool instantiate a prefab named under ASSET_PATH, and
 * because Awake runs inside that instantiation, the arguments reach it through the static Awake_*
 * fields, which Awake reads and resets. Awake then either pools the screen hidden or registers it:
 * non-embedded screens are pushed onto stack and take focus with OnLeave and OnReturn calls, and
 * embedded ones merge their panels into the owning screen. PanelUpdate renumbers panel depths in
 * stack order, and Close pops a screen, refocuses the new top and destroys the popped screen later
 * unless it is pooled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI : MonoBehaviour
{
    [System.Serializable]
    public class ToggleController
    {
        public UIToggle[] toggles;
        
        private static UIToggle _uiToggle = null;
        
        public int value
        {
            get
            {
                // Returns the index of the first toggle that is on, or 0 when none is, so "none
                // on" and "first on" read the same.
                for (_f = 0, _count = toggles.Length; _f < _count; _f++)
                {
                    if (toggles[_f].value) return _f;
                }
                return 0;
            }
            set
            {
                for (_f = 0, _count = toggles.Length; _f < _count; _f++)
                {
                    // Set active toggle
                    _uiToggle = toggles[_f];
                    // optionCanBeNone is true during each assignment and false after it, so
                    // toggles may be switched off while the new one is chosen; only the toggle at
                    // index value ends up on, and an out-of-range value turns all of them off.
                    _uiToggle.optionCanBeNone = true;
                    _uiToggle.value = _f == value;
                    _uiToggle.optionCanBeNone = false;
                }
            }
        }
        
        public T ToEnum<T>()
        {
            return value.ToEnum<T>();
        }

        /// <summary>
        /// Set the toggle.
        /// </summary>
        /// <param name="UIToggles">UI toggles.</param>
        /// <param name="setIndex">Set index.</param>
        public static void Set(UIToggle[] UIToggles, int setIndex)
        {
            // Works like the value setter but on any array, and it uses the same static counters
            // shared with UI.
            for (_f = 0, _count = UIToggles.Length; _f < _count; _f++)
            {
                // Set active toggle
                _uiToggle = UIToggles[_f];
                _uiToggle.optionCanBeNone = true;
                _uiToggle.value = _f == setIndex;
                _uiToggle.optionCanBeNone = false;
            }
        }
    }

    [System.Serializable]
    public class TweenersController
    {
        public UITweener[] tweeners;
        
        public void PlayForward()
        {
            // The first tweener stands for the whole group: if it is already enabled, the group
            // counts as playing and nothing restarts. The array must not be empty.
            if (tweeners[0].enabled) return;
            
            for (_f = 0, _count = tweeners.Length; _f < _count; _f++)
            {
                tweeners[_f].enabled = true;
                tweeners[_f].ResetToBeginning();
                tweeners[_f].PlayForward();
            }
        }
        
        public void Stop()
        {
            if (!tweeners[0].enabled) return;
            
            for (_f = 0, _count = tweeners.Length; _f < _count; _f++)
            {
                // Sampling at 0 puts each target back to its start state before its tweener is
                // disabled.
                tweeners[_f].Sample(0, false);
                tweeners[_f].enabled = false;
            }
        }
    }

    [System.Serializable]
    public class TabController
    {
        public ToggleController tabs;
        public GameObject[] contents;
        
        private int _count;
        
        public void Initialize(int tab = 0)
        {
            // Initialize must run before UpdateContents because it sets the count that
            // UpdateContents loops over; contents needs at least as many entries as there are
            // toggles.
            _count = tabs.toggles.Length;
            tabs.value = tab;
            UpdateContents(tab);
        }
        
        public void UpdateContents(int tab)
        {
            for (_f = 0; _f < _count; _f++)
            {
                contents[_f].SetActive(_f == tab);
            }
        }
    }

    public enum RootChannel
    {
        _2D = 0,
        _3D = 1,
    }
    
    /// <summary>
    /// Prefabs and root objects are looked up by these names.
    /// </summary>
    public static readonly string ASSET_PATH = "Prefab/UI/", ROOT_2D_NAME = "UI Root (2D)", ROOT_3D_NAME = "UI Root (3D)";
    
    public static RootChannel rootChannel = RootChannel._2D;
    public static UI focus = null;
    public static Dictionary<string, UI> pool = new Dictionary<string, UI>();
    public static List<UI> stack = new List<UI>();

    /// <summary>
    /// These scratch loop counters are shared by every loop in UI and its nested classes, so those
    /// loops must not run inside one another.
    /// </summary>
    private static int _f = 0, _count = 0;
    private static Transform _root2D = null;
    public static Transform root
    {
        get
        {
            return rootChannel == RootChannel._2D ? root2D : root3D;
        }
    }

    private static Transform _root3D = null;
    public static Transform root2D
    {
        get
        {
            if (_root2D == null)
            {
                // An existing object with the root name is reused, the root prefab is instantiated
                // only when that lookup returns null, and the result is cached.
                if ((_root2D = ROOT_2D_NAME.Find<Transform>()) == null) _root2D = (ASSET_PATH + ROOT_2D_NAME).InstantiateResources<Transform>(false);
            }
            return _root2D;
        }
    }

    public static Transform root3D
    {
        get
        {
            if (_root3D == null)
            {
                if ((_root3D = ROOT_3D_NAME.Find<Transform>()) == null) _root3D = (ASSET_PATH + ROOT_3D_NAME).InstantiateResources<Transform>(false);
            }
            return _root3D;
        }
    }

    public static Camera camera
    {
        get
        {
            // The child named "Camera" under the current root is looked up each time this property
            // is read.
            return root.FindChild("Camera").camera;
        }
    }

    public List<UIPanel> uiPanels;

    /// <summary>
    /// Sets the index of the stack.
    /// </summary>
    public int stackIndex
    {
        set
        {
            var stackIndex = value;
            // Only screens already on the stack can be moved.
            if (!stack.Contains(this)) return;
            
            var beforeIndex = stack.IndexOf(this);
            stack.RemoveAt(beforeIndex);
            
            // The new index applies after this screen has been removed, so larger indexes shift
            // down by one: with stack [A, B, C], A.stackIndex = 3 gives [B, C, A], and A becomes
            // the top.
            if (stackIndex > beforeIndex) stackIndex--;
            stack.Insert(stackIndex, this);
            
            // Depths are renumbered before the focus changes, so the new order is drawn at once.
            PanelUpdate();
            
            var next = stack[stack.Count - 1];
            if (focus != next)
            {
                focus.OnLeave();
                focus = next;
                focus.OnReturn();
            }
        }
    }

    private bool _visible;
    public bool visible
    {
        get
        {
            return _visible;
        }
        set
        {
            // Only activation is changed here, and _visible follows through OnEnable and
            // OnDisable, which copy activeSelf.
            if (_visible != value)
            gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// A screen found in the scene with building set destroys itself in Awake instead of
    /// registering.
    /// </summary>
    public bool building;

    [System.NonSerialized]
    public bool isEmbedded, isPool, isClose;
    
    private static int _debugStep = 0;
    private static string debugStepString
    {
        get
        {
            // Yields "(n) " followed by three spaces per step, so step 2 gives "(2) " and six
            // spaces.
            StringBuilderTool.empty.Append('(').Append(_debugStep).Append(") ");
            for (_f = 0; _f < _debugStep; _f++)
            {
                StringBuilderTool.sb.Append("   ");
            }
            return StringBuilderTool.sb.ToString();
        }
    }
    
    private static void CommonInitialize(Transform transform, Component parent)
    {
        // With no parent the screen goes under the current root, at local position zero.
        transform.parent = parent != null ? parent.transform : root;
        transform.localPosition = Vector3Tool.zero;
    }
    
    /// <summary>
    /// These fields carry arguments from New and CallAwake to Awake; their defaults (hierarchy
    /// true, the rest empty) mean the screen was placed in a scene rather than created by code.
    /// </summary>
    private static bool Awake_hierarchy = true;
    private static string Awake_name = null;
    private static Component Awake_parent = null;
    private static bool Awake_pool = false;

    private static void New(string name, Component parent, bool pool, out GameObject gameObject, out UI ui)
    {
        Awake_hierarchy = false; Awake_name = name; Awake_parent = parent; Awake_pool = pool;

        gameObject = StringBuilderTool.empty.Append(ASSET_PATH).Append(name).ToString().InstantiateResources(false);
        ui = gameObject.GetComponent<UI>();
        // With no UI component, no Awake of this class consumes the handoff, so it is reset here
        // and the object is parented directly.
        if (ui == null)
        {
            Awake_hierarchy = true; Awake_name = null; Awake_parent = null; Awake_pool = false;
            CommonInitialize(gameObject.transform, parent);
        }
    }
    
    private void CallAwake(string name, Component parent, bool pool)
    {
        Awake_hierarchy = false; Awake_name = name; Awake_parent = parent; Awake_pool = pool;
        
        // Awake runs again on an existing object, so a pooled screen goes through Regstration like
        // a new one.
        Awake();
    }

    /// <summary>
    /// Put the pool the specified name and parent.
    /// </summary>
    public static UI PutPool(string name, Component parent = null)
    {
        // A name already in the pool is returned whether it is shown or hidden; otherwise a new
        // pooled instance is made, and it starts hidden. The result is null when the prefab has no
        // UI component.
        var ui = pool.ContainsKey(name) ? pool[name] : null;
        
        if (ui == null)
        {
            GameObject gameObject;
            New(name, parent, true, out gameObject, out ui);
        }
        
        return ui;
    }

    /// <summary>
    /// Show the specified parent.
    /// </summary>
    public static T Show<T>(Component parent = null) where T : Component
    {
        // The component type's name serves as both the prefab name and the pool key.
        var name = typeof(T).Name;
        
        var ui = pool.ContainsKey(name) ? pool[name] : null;

        if (ui == null)
        {
            GameObject gameObject;
            New(name, parent, false, out gameObject, out ui);
            // For a prefab without a UI component the requested component is still returned, but
            // nothing is put on the stack.
            if (ui == null) return gameObject.GetComponent<T>();
        }
        else ui.CallAwake(name, parent, false);
        
        return ui.gameObject.GetComponent<T>();
    }
    
    private void PoolRegstration(string name)
    {
        isPool = true;
        isClose = true;
        gameObject.SetActive(false); _visible = false;
        // Calling Remove before Add lets a later instance with the same name replace the pool
        // entry instead of throwing.
        pool.Remove(name);
        pool.Add(name, this);
    }
    
    private void Regstration(bool inHierarchy)
    {
        // Keeps the same screen from being pushed twice, for example when Show reaches a screen
        // that is already open.
        if (stack.Contains(this)) return;
        
        isClose = false;
        gameObject.SetActive(true); _visible = true;

        if (!isEmbedded)
        {
            if (focus != null) focus.OnLeave();
            stack.Add(this);
            focus = this;
        }
        else
        {
            var ui = FindRootUI();
            // With no owning screen and no focus, the panels are not merged and depths are not
            // renumbered.
            if (ui == null) return;
            
            // For a screen placed in a scene, the owner's list already holds these panels, because
            // OnDrawGizmos gathers all child panels including nested ones; so only screens created
            // by code add theirs.
            if (!inHierarchy) ui.uiPanels.AddRange(uiPanels);
        }   
        
        PanelUpdate();
    }
    
    /// <summary>
    /// Close it
    /// </summary>
    public void Close()
    {
        // After the first call, further calls do nothing.
        if (isClose) return;
        isClose = true;
        visible = false;
        UI next = null;
        
        if (!isEmbedded)
        {
            // A non-embedded screen that is not on the stack returns here, before OnClose.
            if (!stack.Contains(this)) return;
            
            stack.Remove(this);
            
            if (stack.Count <= 0)
                focus = null;
            else
            {
                var back = stack[stack.Count - 1];
                if (focus != back)
                {
                    focus = back;
                    // next is set only when the top differs from the current focus, so OnReturn
                    // runs after OnClose and only when the focus really changes.
                    next = back;
                }
            }
        }
        
        OnClose();
        if (next != null)
        {
            next.OnReturn();
        }
            
        // Destroy after one second
        if (!isPool)
        {
            // The object is destroyed one second later through OnDestroyDelay, while pooled
            // screens stay hidden for reuse.
            Invoke("OnDestroyDelay", 1);
        }
    }
    
    private UI FindRootUI()
    {
        // Walks up the parents and returns the nearest ancestor with a UI; when there is none, it
        // falls back to the current focus.
        FindRootUI_parent = transform;
        while (true)
        {
            FindRootUI_parent = FindRootUI_parent.parent;
            if (FindRootUI_parent == null) return focus;
            if ((FindRootUI_ui = FindRootUI_parent.GetComponent<UI>()) != null) return FindRootUI_ui;
        }
    }
    
    private static Transform FindRootUI_parent = null;
    private static UI FindRootUI_ui = null;
    
    private void PanelUpdate()
    {
        // Depths count up from 0 across the whole stack from bottom to top, so later screens draw
        // above: stack [A with 2 panels, B with 1] gives A depths 0 and 1 and B depth 2. Destroyed
        // screens and panels compare equal to null and are removed, with the index and count
        // stepped back so no entry is skipped.
        for (PanelUpdate_i = 0, PanelUpdate_f = 0, PanelUpdate_stackCount = stack.Count; PanelUpdate_f < PanelUpdate_stackCount; PanelUpdate_f++)
        {
            PanelUpdate_ui = stack[PanelUpdate_f];
            if (PanelUpdate_ui == null)
            {
                stack.RemoveAt(PanelUpdate_f--); PanelUpdate_stackCount--;
                continue;
            }
            
            for (PanelUpdate_z = 0, PanelUpdate_uiPanelsCount = PanelUpdate_ui.uiPanels.Count; PanelUpdate_z < PanelUpdate_uiPanelsCount; PanelUpdate_z++)
            {
                if (PanelUpdate_ui.uiPanels[PanelUpdate_z] == null)
                {
                    PanelUpdate_ui.uiPanels.RemoveAt(PanelUpdate_z--); PanelUpdate_uiPanelsCount--;
                    continue;
                }
                
                PanelUpdate_ui.uiPanels[PanelUpdate_z].depth = PanelUpdate_i++;
            }
        }
    }
    
    private static int PanelUpdate_f = 0, PanelUpdate_z = 0, PanelUpdate_i = 0, PanelUpdate_stackCount = 0, PanelUpdate_uiPanelsCount = 0;
    private static UI PanelUpdate_ui = null;

    public static bool IsNullOrClose(UI ui)
    {
        return ui == null || ui.isClose;
    }

    public static bool IsNullOrClose(string name)
    {
        // Only the stack is searched, so pooled or embedded screens with that name still give
        // true.
        for (IsNullOrClose_f = 0, IsNullOrClose_stackCount = stack.Count; IsNullOrClose_f < IsNullOrClose_stackCount; IsNullOrClose_f++)
        {
            // Returns false when a stacked UI has the given name.
            if (stack[IsNullOrClose_f].name == name) return false;
        }
        return true;
    }
    
    private static int IsNullOrClose_f = 0, IsNullOrClose_stackCount = 0;

    protected void Awake()
    {
        var hierarchy = Awake_hierarchy;
        var name = Awake_name;
        var parent = Awake_parent;
        var pool = Awake_pool;
        
        // The handoff is reset before registration, so any UI created during it starts with the
        // scene defaults.
        Awake_hierarchy = true; Awake_name = null; Awake_parent = null; Awake_pool = false;
        
        if (hierarchy)
        {
            parent = transform.parent;
            // A screen placed in a scene is embedded when its parent is not the current root.
            isEmbedded = root != parent;
            
            if (building)
            {
                gameObject.Destroy();
                return;
            }
            
            Regstration(true);
        }
        else
        {
            // For a screen created by code, embedding depends on whether a parent was given.
            isEmbedded = parent != null;
            CommonInitialize(transform, parent);
            
            if (pool)
            {
                PoolRegstration(name);
            }
            else
            {
                Regstration(false);
            }
        }
    }
    
    protected void OnEnable()
    {
        _visible = gameObject.activeSelf;
    }
    
    protected void OnDisable()
    {
        _visible = gameObject.activeSelf;
    }
    
    protected void Start()
    {
    }
    
    protected void Update()
    {
        // Only the focused screen gets OnFocusUpdate each frame.
        if (focus == this)
        {
            focus.OnFocusUpdate();
        }
    }
    
    protected virtual void OnFocusUpdate()
    {
    }
    
    protected virtual void OnLeave()
    {
    }

    protected virtual void OnReturn()
    {
    }

    protected virtual void OnClose()
    {
    }

    protected void OnDestroyDelay()
    {
        gameObject.Destroy();
    }

    protected void OnDrawGizmos()
    {
        // In the editor the list is refreshed from all child panels, inactive ones included, so
        // the saved list follows the hierarchy; during play it is left as it is.
        if (!Application.isPlaying) uiPanels = new List<UIPanel>(GetComponentsInChildren<UIPanel>(true));
    }
    
    public static void SetButtonColor(UIButton uiButton, float alpha)
    {
        // Both components are taken from tweenTarget, and the sprite must exist.
        var tweenColor = uiButton.tweenTarget.GetComponent<TweenColor>();
        var uiSprite = uiButton.tweenTarget.GetComponent<UISprite>();
        
        if (tweenColor != null)
        {
            tweenColor.enabled = false;
        }
        
        float duration = uiButton.duration;
        uiButton.duration = 0;
        
        _color = uiButton.defaultColor;
        _color.a = alpha;
        uiButton.defaultColor = _color;
        
        // The default, hover and pressed colors all get the same alpha, and the sprite takes the
        // new default color directly.
        uiButton.hover.a = alpha;
        
        uiButton.pressed.a = alpha;
        
        uiSprite.color = _color;
        
        uiButton.duration = duration;
    }
    
    public static void SetButtonColor(UIButton uiButton, int alpha)
    {
        // Scales an alpha from 0–255 to 0–1, so 128 gives about 0.502.
        SetButtonColor(uiButton, alpha / 255f);
    }

    /// <summary>
    /// Scratch color reused by SetButtonColor.
    /// </summary>
    private static Color _color = ColorTool.black;
}
