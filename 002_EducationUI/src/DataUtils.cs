using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Battle helpers shared by every unit: objects made from class names, pools of the small containers
/// units and colliders use, the names of the contact handlers and reflection lookups for them.
/// </summary>
public class DataUtils : SingletonData<DataUtils>
{
    /// <summary>
    /// Skill configs by skill type name; none ship, so skills run from the parameters they are given.
    /// </summary>
    public Dictionary<string, SkillConfigObject> unitSkillConfig { get; private set; }

    readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
    readonly Dictionary<string, string> _beginContacts = new Dictionary<string, string>();
    readonly Dictionary<string, string> _presolveContacts = new Dictionary<string, string>();
    readonly Dictionary<string, string> _endContacts = new Dictionary<string, string>();

    readonly Stack<Dictionary<string, object>> _dicts = new Stack<Dictionary<string, object>>();
    readonly Stack<ContactPoint2D[]> _contactPoints = new Stack<ContactPoint2D[]>();
    readonly Stack<ExtendList<SkeletonPartGroup>> _partGroups = new Stack<ExtendList<SkeletonPartGroup>>();
    readonly Stack<ExtendList<SkeletonPartFixture>> _partFixtures = new Stack<ExtendList<SkeletonPartFixture>>();
    readonly Stack<float[]> _skeletonVerts = new Stack<float[]>();
    readonly Stack<Vector2[]> _skeletonVectors = new Stack<Vector2[]>();

    public const int ContactPointCount = 16;

    protected override void OnInit()
    {
        unitSkillConfig = new Dictionary<string, SkillConfigObject>();
    }

    /// <summary>
    /// Empties the pools before a battle scene is built.
    /// </summary>
    public void battlePrepare()
    {
        battleClear();
    }

    /// <summary>
    /// Drops everything pooled during the battle.
    /// </summary>
    public void battleClear()
    {
        _dicts.Clear();
        _contactPoints.Clear();
        _partGroups.Clear();
        _partFixtures.Clear();
        _skeletonVerts.Clear();
        _skeletonVectors.Clear();
    }

    /// <summary>
    /// A new instance of the game's class named className (global namespace), as T.
    /// </summary>
    public T getObject<T>(string className) where T : class
    {
        if (!_types.TryGetValue(className, out Type type))
        {
            type = typeof(DataUtils).Assembly.GetType(className) ?? throw new ArgumentException("DataUtils: no class " + className);
            _types[className] = type;
        }
        return (T)Activator.CreateInstance(type);
    }

    static T pop<T>(Stack<T> stack, Func<T> create)
    {
        return stack.Count > 0 ? stack.Pop() : create();
    }

    public Dictionary<string, object> popDict()
    {
        return pop(_dicts, () => new Dictionary<string, object>());
    }

    public void pushDict(Dictionary<string, object> dict, bool clear)
    {
        if (clear)
        {
            dict.Clear();
        }
        _dicts.Push(dict);
    }

    /// <summary>
    /// A unit's table of appended colliders; it lives as long as the unit.
    /// </summary>
    public ExtendList<Collider2D> popCollider2D()
    {
        return new ExtendList<Collider2D>();
    }

    public ContactPoint2D[] popContactPoint2D()
    {
        return pop(_contactPoints, () => new ContactPoint2D[ContactPointCount]);
    }

    public void pushContactPoint2D(ContactPoint2D[] points, bool clear)
    {
        if (clear)
        {
            Array.Clear(points, 0, points.Length);
        }
        _contactPoints.Push(points);
    }

    public ExtendList<SkeletonPartGroup> popSaPartGroup()
    {
        return pop(_partGroups, () => new ExtendList<SkeletonPartGroup>());
    }

    public void pushSaPartGroup(ExtendList<SkeletonPartGroup> list, bool clear)
    {
        if (clear)
        {
            list.Clear();
        }
        _partGroups.Push(list);
    }

    public ExtendList<SkeletonPartFixture> popSaPartFixture()
    {
        return pop(_partFixtures, () => new ExtendList<SkeletonPartFixture>());
    }

    public void pushSaPartFixture(ExtendList<SkeletonPartFixture> list, bool clear)
    {
        if (clear)
        {
            list.Clear();
        }
        _partFixtures.Push(list);
    }

    /// <summary>
    /// Room for the 4 corners (x, y) of a region attachment.
    /// </summary>
    public float[] popSkeletonVerts()
    {
        return pop(_skeletonVerts, () => new float[8]);
    }

    public void pushSkeletonVerts(float[] verts, bool clear)
    {
        if (clear)
        {
            Array.Clear(verts, 0, verts.Length);
        }
        _skeletonVerts.Push(verts);
    }

    public Vector2[] popSkeletonVertors()
    {
        return pop(_skeletonVectors, () => new Vector2[4]);
    }

    public void pushSkeletonVertors(Vector2[] vectors, bool clear)
    {
        if (clear)
        {
            Array.Clear(vectors, 0, vectors.Length);
        }
        _skeletonVectors.Push(vectors);
    }

    /// <summary>
    /// The handler a unit runs when a unit of unitType starts touching it, e.g. "beginContactWithHuman".
    /// </summary>
    public string getBeginContact(string unitType)
    {
        return contactName(_beginContacts, "beginContactWith", unitType);
    }

    public string getPresolveContact(string unitType)
    {
        return contactName(_presolveContacts, "presolveContactWith", unitType);
    }

    public string getEndContact(string unitType)
    {
        return contactName(_endContacts, "endContactWith", unitType);
    }

    static string contactName(Dictionary<string, string> names, string prefix, string unitType)
    {
        if (!names.TryGetValue(unitType, out string name))
        {
            name = prefix + unitType;
            names[unitType] = name;
        }
        return name;
    }

    /// <summary>
    /// The instance method name of obj's class taking one argument (a contact); null if there is none.
    /// nonPublic also finds private and protected methods.
    /// </summary>
    public static MethodInfo getMethod(object obj, string name, bool nonPublic)
    {
        return getMethod(obj, name, 1, nonPublic);
    }

    /// <summary>
    /// The instance method name of obj's class taking as many arguments as ps holds; null if there is none.
    /// </summary>
    public static MethodInfo getMethod(object obj, string name, object[] ps)
    {
        return getMethod(obj, name, ps == null ? 0 : ps.Length, true);
    }

    static MethodInfo getMethod(object obj, string name, int count, bool nonPublic)
    {
        var flags = BindingFlags.Instance | BindingFlags.Public | (nonPublic ? BindingFlags.NonPublic : 0);
        foreach (MethodInfo mi in obj.GetType().GetMethods(flags))
        {
            if (mi.Name == name && mi.GetParameters().Length == count)
            {
                return mi;
            }
        }
        return null;
    }
}
