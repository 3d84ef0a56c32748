using UnityEngine;

/// <summary>
/// A toast waiting to be merged with others: its text and its place as a fraction of the screen
/// (zero: centred).
/// </summary>
public struct NoticeStruct
{
    public string text;
    public Vector2 pos;
}
