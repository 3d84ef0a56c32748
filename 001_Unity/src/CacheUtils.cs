using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads fonts and sprite frames once and keeps them. Sprite frames are PNG files under
/// res/Sprites/[bundle/]frame.png.
/// </summary>
public class CacheUtils : SingletonData<CacheUtils>
{
    Dictionary<string, Font> _fonts = new Dictionary<string, Font>();
    Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

    public Font getFontData(string fontName) {
        Font font;
        if (!_fonts.TryGetValue(fontName, out font)) {
            font = new Font(fontName);
            _fonts[fontName] = font;
        }
        return font;
    }

    public Sprite AddSprite(string frameName, Vector2 anchor, string bundleName) {
        string key = bundleName == null ? frameName : bundleName + "/" + frameName;
        Sprite sprite;
        if (_sprites.TryGetValue(key, out sprite)) {
            return sprite;
        }
        string path = Resources.FullPath("Sprites/" + key + ".png");
        if (path == null) {
            Debug.LogError("CacheUtils.AddSprite: no frame " + key);
            return null;
        }
        // A PNG keeps its width and height as big-endian ints at bytes 16 and 20.
        byte[] png = File.ReadAllBytes(path);
        int width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
        int height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
        var texture = new Texture2D(width, height) { name = frameName };
        sprite = Sprite.Create(texture, new Rect(0, 0, width, height), anchor);
        _sprites[key] = sprite;
        return sprite;
    }
}
