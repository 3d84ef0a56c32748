using UnityEngine;

/// <summary>
/// Makes the GameObjects that carry nodes: fresh ones, or pooled copies of the templates that
/// EducationNode registers with TrashMan ("Node", "Label", "UnitNode", ...).
/// </summary>
public static class GameObjectCreate
{
    /// <summary>
    /// A pooled copy of the template registered under name; a fresh object when no pool holds one.
    /// </summary>
    public static T createByPrefab<T>(string name, string prefabKind) where T : Component {
        if (TrashMan.instance != null && TrashMan.recycleBinForGameObjectName(name) != null) {
            GameObject go = TrashMan.spawn(name);
            if (go != null) {
                return getComponent<T>(go);
            }
        }
        return create<T>(name);
    }

    public static T create<T>(string name) where T : Component {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// The object's T, added when it has none.
    /// </summary>
    public static T getComponent<T>(GameObject go) where T : Component {
        T component = go.GetComponent<T>();
        if (component == null) {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
