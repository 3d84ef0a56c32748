// Stand-in for FairyGUI's simple objects and widgets (FairyGUI): GGraph, GImage, GGroup, GTextField,
// GRichTextField (with TextFormat and AutoSizeType), GLoader (with NTexture), GLabel, GButton and
// GProgressBar. They keep what the game sets on them. A label or button shows its title in its child
// named "title" when it has one, as FairyGUI does.
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class GGraph : GObject
    {
        /// <summary>Puts another display object (e.g. a GoWrapper) in this graph's place; null restores a blank one.</summary>
        public void SetNativeObject(DisplayObject obj)
        {
            displayObject = obj ?? new DisplayObject();
            displayObject.gOwner = this;
        }
    }

    public class GImage : GObject { }

    public class GGroup : GObject { }

    public enum AutoSizeType { Both = 1, Height = 2 }

    public class TextFormat
    {
        public int size = 12;
        public Color color = Color.black;
    }

    public class GTextField : GObject
    {
        string _text = string.Empty;
        TextFormat _format = new TextFormat();

        public override string text { get => _text; set => _text = value ?? string.Empty; }
        public Color color { get => _format.color; set => _format.color = value; }
        public AutoSizeType autoSize { get; set; } = AutoSizeType.Both;

        public TextFormat textFormat
        {
            get => _format;
            set => _format = value ?? new TextFormat();
        }

        internal override void Setup(XML e)
        {
            base.Setup(e);
            text = e.GetAttribute("text", _text);
        }
    }

    public class GRichTextField : GTextField { }

    /// <summary>A texture as FairyGUI wraps it.</summary>
    public class NTexture
    {
        public NTexture(Texture texture) { nativeTexture = texture; }

        public Texture nativeTexture { get; }
    }

    public class GLoader : GObject
    {
        string _url;
        NTexture _texture;

        /// <summary>The resource shown ("ui://..." or another path); setting it drops a texture set before.</summary>
        public string url { get => _url; set { _url = value; _texture = null; } }

        /// <summary>A texture shown directly; setting it clears url.</summary>
        public NTexture texture { get => _texture; set { _texture = value; _url = null; } }

        internal override void Setup(XML e)
        {
            base.Setup(e);
            url = e.GetAttribute("url", _url);
        }
    }

    public class GLabel : GComponent
    {
        string _title;
        GObject _titleObject;

        public string title
        {
            get => _titleObject != null ? _titleObject.text : _title;
            set { _title = value; if (_titleObject != null) _titleObject.text = value; }
        }

        public override string text { get => title; set => title = value; }

        internal override void ConstructExtension()
        {
            _titleObject = GetChild("title");
            if (_titleObject != null && _title != null) _titleObject.text = _title;
        }

        internal override void Setup(XML e)
        {
            base.Setup(e);
            string t = e.GetAttribute("title", e.GetAttribute("text"));
            if (t != null) title = t;
        }
    }

    public class GButton : GComponent
    {
        string _title;
        GObject _titleObject;

        public string title
        {
            get => _titleObject != null ? _titleObject.text : _title;
            set { _title = value; if (_titleObject != null) _titleObject.text = value; }
        }

        public override string text { get => title; set => title = value; }

        public bool selected { get; set; }

        internal override void ConstructExtension()
        {
            _titleObject = GetChild("title");
            if (_titleObject != null && _title != null) _titleObject.text = _title;
        }

        internal override void Setup(XML e)
        {
            base.Setup(e);
            string t = e.GetAttribute("title", e.GetAttribute("text"));
            if (t != null) title = t;
        }
    }

    public class GProgressBar : GComponent { }
}
