/*
 * Text label node that drives a Unity TextMesh. The label factory builds one from a prefab and
 * sets its text, font and size, while Awake wires the mesh and renderer into CCNode and centres
 * the anchor.
 */
using UnityEngine;

public class CCLabelTTF : CCNode {

    TextMesh _mesh;
    UnityEngine.Renderer _meshRenderer;

    private string _fontName;
    public string fontName {
        get {
            return _fontName;
        }
        set {
            if (_fontName == value) {
                return;
            }
            _fontName = value;
            // Assumes Awake has already set _mesh. The renderer takes the font's material so the
            // mesh draws with that font.
            _mesh.font = SingletonData<CacheUtils>.Instance.getFontData(_fontName);
            _meshRenderer.material = _mesh.font.material;
        }
    }

    public string str {
        get {
            return _mesh.text;
        }
        set {
            if (_mesh.text == value) {
                return;
            }
            _mesh.text = value;
        }
    }

    public int fontSize {
        get {
            return _mesh.fontSize;
        }
        set {
            // Stored at five times the value given: fontSize = 12 stores 60, and the getter then
            // returns 60.
            int fsize = value * 5;
            if (_mesh.fontSize == fsize) {
                return;
            }
            _mesh.fontSize = fsize;
        }
    }

    public override void handleColorChanged() {
        base.handleColorChanged();
        _mesh.color = color;
    }

    public static CCLabelTTF label(string s, string fontName, int fontSize) {
        return label<CCLabelTTF>(s, fontName, fontSize, "Label");
    }

    public static CCLabelTTF label<T>(string s, string fontName, int fontSize, string name = "Label") where T : CCLabelTTF {
        T label = GameObjectCreate.createByPrefab<T>(name, null);
        label.str = s;
        label.fontName = fontName;
        label.fontSize = fontSize;
        return label;
    }

    protected override void Awake() {
        _mesh = GameObjectCreate.getComponent<TextMesh>(go);
        // Setting render before base.Awake makes renderExist true, so inherited setters such as
        // alpha, zLayer and zOrder reach this renderer.
        render = GameObjectCreate.getComponent<Renderer>(go);
        base.Awake();
        _meshRenderer = render;
        anchorPoint = new Vector2(0.5f, 0.5f);
    }

    public override void handleAnchorPointChanged() {
        base.handleAnchorPointChanged();
        if (_anchorPoint.Equals(new Vector2(0.5f, 0.5f))) {
            _mesh.anchor = TextAnchor.MiddleCenter;
        }
    }
}
