/*
 * Sets up the 2D physics collision matrix between unit layers. IgnoreLayer first turns off
 * collisions for every pair of layers from ControlBody up to Max, then turns collisions back on
 * for each pair listed in the four arrays, so the arrays name the layers that do collide.
 */
using UnityEngine;

public static class UnitIgnoreLayer
{
    /// <summary>
    /// Empty, and no other list names ControlBody, so it ends up colliding with no unit layer.
    /// </summary>
    public static UnitLayer[] ControlBody = new UnitLayer[]{
    };

    public static UnitLayer[] Human = new UnitLayer[]{
        UnitLayer.Building,
        UnitLayer.Human,
        UnitLayer.Room,
    };

    public static UnitLayer[] Building = new UnitLayer[]{
        UnitLayer.Human,
    };

    public static UnitLayer[] Room = new UnitLayer[]{
        UnitLayer.Human,
        UnitLayer.Room,
        UnitLayer.Building,
    };

    public static void IgnoreLayer()
    {
        for (UnitLayer i = UnitLayer.ControlBody; i < UnitLayer.Max; i++)
        {
            for (UnitLayer j = UnitLayer.ControlBody; j < UnitLayer.Max; j++)
            {
                // The two-argument call ignores the pair; ignoreLayer passes false afterwards to
                // undo it.
                Physics2D.IgnoreLayerCollision((int)i, (int)j);
            }
        }

        ignoreLayer(UnitLayer.ControlBody, ControlBody);
        ignoreLayer(UnitLayer.Human, Human);
        ignoreLayer(UnitLayer.Building, Building);
        ignoreLayer(UnitLayer.Room, Room);
    }

    private static void ignoreLayer(UnitLayer layer, UnitLayer[] ignoreLayers)
    {
        foreach (var i in ignoreLayers)
        {
            Physics2D.IgnoreLayerCollision((int)layer, (int)i, false);
        }
    }
}
