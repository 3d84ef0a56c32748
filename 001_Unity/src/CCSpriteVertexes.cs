using UnityEngine;

/// <summary>
/// One corner of a sprite quad.
/// </summary>
public struct CCSpriteVertex
{
    public Vector4 position;
    public Vector2 texCoord1;
    public Color color;
}

/// <summary>
/// The four corners of a sprite quad (bottom-left, bottom-right, top-right, top-left).
/// </summary>
public class CCSpriteVertexes
{
    public CCSpriteVertex bl;
    public CCSpriteVertex br;
    public CCSpriteVertex tr;
    public CCSpriteVertex tl;

    public object copy() {
        return MemberwiseClone();
    }
}
