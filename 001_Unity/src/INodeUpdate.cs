/*
 * Copies a Spine bone's world position, X rotation and scale onto a node so it follows the bone.
 */
using Spine;
using UnityEngine;

public static class INodeUpdate
{
    public static void updatePropertyByBone(this INode node, Bone bone) {
        node.xy = new Vector2(bone.WorldX, bone.WorldY);
        node.rotation = bone.WorldRotationX;
        node.scaleX = bone.WorldScaleX;
        node.scaleY = bone.WorldScaleY;
    }
}
