using UnityEngine;

public static class RendererSetter
{
    /// <summary>
    /// Sets the alpha of the renderer's material colour.
    /// </summary>
    public static void setOpacity(Renderer render, float opacity) {
        Color color = render.material.color;
        color.a = opacity;
        render.material.color = color;
    }
}
