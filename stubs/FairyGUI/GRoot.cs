// Stand-in for FairyGUI's root and stage (FairyGUI): GRoot (the display list's top, screen-sized;
// windows, popups and the modal layer live in it), Window, UIPanel, Stage, UIConfig, FontManager,
// BaseFont and NGraphics. Stage keeps a hidden "Stage" GameObject whose behaviour ticks Timers each
// frame; when that object is gone (EngineHost.Reset), the next use of Stage, GRoot or Timers makes a
// new one with a fresh GRoot, Timers and Stage.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GRoot : GComponent
    {
        internal static GRoot s_inst;
        readonly List<(GObject popup, GObject target)> _popups = new List<(GObject, GObject)>();
        GGraph _modalLayer;

        public static GRoot inst
        {
            get
            {
                Stage.Ensure();
                return s_inst ??= new GRoot();
            }
        }

        GRoot()
        {
            name = "GRoot";
            SetSize(Screen.width, Screen.height);
        }

        public void ShowWindow(Window win)
        {
            AddChild(win);
            AdjustModalLayer();
        }

        public void HideWindowImmediately(Window win)
        {
            if (win.parent == this) RemoveChild(win);
            AdjustModalLayer();
        }

        /// <summary>Shows popup on top of everything, below target when one is given.</summary>
        public void ShowPopup(GObject popup, GObject target)
        {
            HidePopup(popup);
            if (target != null) popup.xy = target.LocalToGlobal(new Vector2(0, target.height));
            AddChild(popup);
            _popups.Add((popup, target));
        }

        public void HidePopup(GObject popup)
        {
            _popups.RemoveAll(p => p.popup == popup);
            if (popup.parent == this) RemoveChild(popup);
        }

        /// <summary>A touch on target closes every popup that neither contains target nor was opened by it.</summary>
        internal void ClosePopupsFor(GObject target)
        {
            foreach (var (popup, opener) in _popups.ToArray())
                if (!IsInside(target, popup) && (opener == null || !IsInside(target, opener))) HidePopup(popup);
        }

        /// <summary>False when a modal window covers target (target is below the modal layer).</summary>
        internal bool Reaches(GObject target)
        {
            if (_modalLayer == null || _modalLayer.parent != this) return true;
            GObject top = target;
            while (top.parent != null && top.parent != this) top = top.parent;
            return GetChildIndex(top) > GetChildIndex(_modalLayer);
        }

        static bool IsInside(GObject obj, GObject container)
        {
            for (GObject o = obj; o != null; o = o.parent)
                if (o == container) return true;
            return false;
        }

        void AdjustModalLayer()
        {
            int top = -1;
            for (int i = numChildren - 1; i >= 0 && top < 0; i--)
                if (GetChildAt(i) is Window w && w.modal) top = i;
            if (top < 0)
            {
                _modalLayer?.RemoveFromParent();
                return;
            }
            _modalLayer ??= new GGraph { name = "modalLayer" };
            _modalLayer.SetSize(width, height);
            if (_modalLayer.parent == this && GetChildIndex(_modalLayer) < top) top--;
            AddChildAt(_modalLayer, top);
        }
    }

    public class Window : GComponent
    {
        GComponent _contentPane;
        bool _inited;

        public bool modal;

        public Window()
        {
            onAddedToStage.Add(Shown);
            onRemovedFromStage.Add(Hidden);
        }

        /// <summary>The component the window shows; setting it adds it as the window's child and takes its size.</summary>
        public GComponent contentPane
        {
            get => _contentPane;
            set
            {
                if (_contentPane == value) return;
                _contentPane?.RemoveFromParent();
                _contentPane = value;
                if (value == null) return;
                AddChild(value);
                SetSize(value.width, value.height);
            }
        }

        public bool isShowing => parent != null;

        public void Show() => GRoot.inst.ShowWindow(this);

        public void Hide()
        {
            if (isShowing) DoHideAnimation();
        }

        public void HideImmediately() => GRoot.inst.HideWindowImmediately(this);

        public void Init()
        {
            if (_inited) return;
            _inited = true;
            OnInit();
        }

        protected virtual void OnInit() { }
        protected virtual void OnShown() { }
        protected virtual void OnHide() { }
        protected virtual void DoShowAnimation() => OnShown();
        protected virtual void DoHideAnimation() => HideImmediately();

        void Shown()
        {
            Init();
            DoShowAnimation();
        }

        void Hidden() => OnHide();
    }

    /// <summary>A scene's UI: CreateUI builds componentName of packageName and puts it in GRoot (below
    /// windows and popups); destroying the panel disposes it.</summary>
    public class UIPanel : MonoBehaviour
    {
        public string packageName;
        public string componentName;

        public GComponent ui { get; private set; }

        public void CreateUI()
        {
            ui?.Dispose();
            ui = UIPackage.CreateObject(packageName, componentName) as GComponent;
            if (ui == null)
            {
                Debug.LogError($"FairyGUI: cannot create {packageName}/{componentName}");
                return;
            }
            GRoot.inst.AddChildAt(ui, 0);
        }

        void OnDestroy()
        {
            ui?.Dispose();
            ui = null;
        }
    }

    public class Stage
    {
        static Stage s_inst;
        static StageEngine s_engine;

        public static Stage inst
        {
            get
            {
                Ensure();
                return s_inst;
            }
        }

        public float soundVolume = 1;

        internal static void Ensure()
        {
            if (s_engine != null) return;
            var go = new GameObject("Stage") { hideFlags = HideFlags.HideInHierarchy };
            Object.DontDestroyOnLoad(go);
            s_inst = new Stage();
            Timers.s_inst = new Timers();
            GRoot.s_inst = null;
            s_engine = go.AddComponent<StageEngine>();
            // The camera that shows the stage, centred on it, as FairyGUI makes it.
            var cameraObject = new GameObject("Stage Camera");
            Object.DontDestroyOnLoad(cameraObject);
            float upp = StageCamera.UnitsPerPixel;
            cameraObject.transform.position = new Vector3(Screen.width / 2f * upp, -Screen.height / 2f * upp, -1);
            var camera = cameraObject.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = Screen.height / 2f * upp;
            cameraObject.AddComponent<StageCamera>();
        }
    }

    /// <summary>The stage's camera; the stage lies in world space at UnitsPerPixel world units per pixel.</summary>
    public class StageCamera : MonoBehaviour
    {
        public static float UnitsPerPixel = 0.02f;
    }

    sealed class StageEngine : MonoBehaviour
    {
        void Update() => Timers.s_inst.Update(Time.unscaledDeltaTime);
    }

    public static class UIConfig
    {
        public static Color modalLayerColor = new Color(0f, 0f, 0f, 0.4f);
        public static int touchScrollSensitivity = 20;
        public static int touchDragSensitivity = 10;
        public static string defaultFont = "";
    }

    public class BaseFont
    {
        public string name;
    }

    /// <summary>Fonts by name: GetFont gives the registered font, else a new dynamic font of that name.</summary>
    public static class FontManager
    {
        static readonly Dictionary<string, BaseFont> s_Fonts = new Dictionary<string, BaseFont>();

        public static BaseFont GetFont(string name)
        {
            if (!s_Fonts.TryGetValue(name, out var font)) s_Fonts[name] = font = new BaseFont { name = name };
            return font;
        }

        public static void RegisterFont(BaseFont font, string alias)
        {
            s_Fonts[font.name] = font;
            if (alias != null) s_Fonts[alias] = font;
        }

        public static void UnregisterFont(BaseFont font)
        {
            foreach (var key in new List<string>(s_Fonts.Keys))
                if (s_Fonts[key] == font) s_Fonts.Remove(key);
        }
    }

    public class NGraphics
    {
        /// <summary>The sorting layer the UI draws in; renderers shown inside the UI use it too.</summary>
        public static string sortingLayer = "Default";
    }
}
