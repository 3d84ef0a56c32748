/*
 * Declares what a scene-graph node offers: parent and child links, a prev/next pair, z order and
 * layer, visibility, colour and opacity with cascade flags, lifecycle callbacks, name and hash
 * lookups, space conversion and five per-frame update methods.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scene-graph node: CCNode and SkeletonAnimation both implement it, so either can be the parent,
/// child or draw-order neighbour of the other.
/// </summary>
public interface INode
{
    INode parent { get; set; }
    bool parentExist { get; }
    INode prev { get; set; }
    INode next { get; set; }
    int zOrder { get; set; }
    string zLayer { get; set; }
    string title { get; set; }
    /// <summary>
    /// Pairs with getChildByHash and getChild, which find nodes by a name hash instead of a string.
    /// </summary>
    int titleHashCode { get; }
    int layer { get; set; }
    Transform tf { get; }
    GameObject go { get; }
    bool paused { get; }
    bool visible { get; set; }
    bool cascadeOpacityEnabled { get; }
    bool cascadeColorEnabled { get; }
    Color displayColor { get; }
    float alpha { get; set; }
    float rotation { get; set; }
    float scale { get; set; }
    float scaleX { get; set; }
    float scaleY { get; set; }
    Vector2 xy { get; set; }
    Color color { get; set; }
    IEnumerable<INode> childrenArray { get; }
    int childrenCount { get; }

    void updateDisplayedOpacity(float parentOpacity);
    void updateDisplayedColor(Color parentColor);
    void handleVisibleChanged();
    void onEnter();
    void onEnterTransitionDidFinish();
    void onExitTransitionDidStart();
    void onExit();
    void cleanup();
    INode getChildByName(string name, INode root);
    INode getChildByHash(int nameHashCode, INode root);
    INode getChild(int nameHashCode, bool isRecursive);
    void removeFromParent();
    void removeChild(INode child, bool cleanup);
    void addChild(INode child);
    void reorderChild(INode child);
    void getSortingList(out INode first, out INode last);
    /// <summary>
    /// sortingOrder is passed by ref, so successive calls can advance one shared counter.
    /// </summary>
    void updateSortingList(ref int sortingOrder);
    Vector2 convertToNodeSpace(Vector2 vector);
    Vector2 convertToWorldSpace(Vector2 vector);
    void iterateBeginUpdate(float dt);
    void iterateUpdate(float dt);
    void iterateMidUpdate(float dt);
    void iterateActualUpdate(float dt);
    void iterateFixedUpdate(float dt);
}
