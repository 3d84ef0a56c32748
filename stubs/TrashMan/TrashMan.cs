// Stand-in for TrashMan (prime31's GameObject pool, global namespace). Each recycle bin pools
// clones (Object.Instantiate) of its prefab: despawn deactivates an instance and parks it under
// the TrashMan object; spawn takes a parked one back (unparented, at the origin, SetActive(true) so
// OnEnable runs) or clones a new one. A bin preallocates when it is managed and, with
// cullExcessPrefabs, destroys parked instances above 5 every 10 seconds. The bins belong to the
// TrashMan instance (set in Awake); a prefab carrying this component is the usual way to make it.
using System.Collections.Generic;
using UnityEngine;

public class TrashMan : MonoBehaviour
{
    public static TrashMan instance;

    readonly Dictionary<string, TrashManRecycleBin> _binsByName = new Dictionary<string, TrashManRecycleBin>();
    internal readonly Dictionary<int, TrashManRecycleBin> _binByInstanceId = new Dictionary<int, TrashManRecycleBin>();

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        foreach (var bin in _binsByName.Values) bin.CullIfDue();
    }

    /// <summary>Registers the bin under its prefab's name and preallocates its instances. Without a
    /// TrashMan in the scene, one is made on a new GameObject "TrashMan".</summary>
    public static void manageRecycleBin(TrashManRecycleBin recycleBin)
    {
        if (instance == null) new GameObject("TrashMan").AddComponent<TrashMan>();
        string name = recycleBin.prefab.name;
        if (instance._binsByName.ContainsKey(name))
        {
            Debug.LogError("TrashMan already manages a recycle bin for " + name);
            return;
        }
        instance._binsByName[name] = recycleBin;
        recycleBin.Initialize(instance);
    }

    public static TrashManRecycleBin recycleBinForGameObjectName(string gameObjectName)
    {
        if (instance == null || gameObjectName == null) return null;
        return instance._binsByName.TryGetValue(gameObjectName, out var bin) ? bin : null;
    }

    /// <summary>An instance from the bin named gameObjectName, or null when there is no such bin.</summary>
    public static GameObject spawn(string gameObjectName)
    {
        TrashManRecycleBin bin = recycleBinForGameObjectName(gameObjectName);
        if (bin == null)
        {
            Debug.LogError("TrashMan has no recycle bin for " + gameObjectName);
            return null;
        }
        return bin.Spawn();
    }

    /// <summary>Returns a pooled instance to its bin; any other object is destroyed.</summary>
    public static void despawn(GameObject go)
    {
        if (go == null) return;
        if (instance != null && instance._binByInstanceId.TryGetValue(go.GetInstanceID(), out var bin)) bin.Despawn(go);
        else Destroy(go);
    }
}

[System.Serializable]
public class TrashManRecycleBin
{
    const int InstancesToMaintainInPool = 5;
    const float CullInterval = 10f;

    public GameObject prefab;
    public int instancesToPreallocate = 1;
    public bool cullExcessPrefabs;

    readonly List<GameObject> _parked = new List<GameObject>();
    TrashMan _owner;
    float _lastCull;

    internal void Initialize(TrashMan owner)
    {
        _owner = owner;
        _lastCull = Time.time;
        for (int i = 0; i < instancesToPreallocate; i++) Park(NewInstance());
    }

    internal GameObject Spawn()
    {
        GameObject go = null;
        while (go == null && _parked.Count > 0)
        {
            go = _parked[_parked.Count - 1];
            _parked.RemoveAt(_parked.Count - 1);
        }
        if (go == null)
        {
            go = NewInstance();
            go.transform.position = Vector3.zero;
            go.transform.rotation = Quaternion.identity;
            return go;
        }
        go.transform.SetParent(null, false);
        go.transform.position = Vector3.zero;
        go.transform.rotation = Quaternion.identity;
        go.SetActive(true);
        return go;
    }

    internal void Despawn(GameObject go)
    {
        if (_parked.Contains(go)) return;
        Park(go);
    }

    internal void CullIfDue()
    {
        if (!cullExcessPrefabs || Time.time - _lastCull < CullInterval) return;
        _lastCull = Time.time;
        while (_parked.Count > InstancesToMaintainInPool)
        {
            GameObject go = _parked[0];
            _parked.RemoveAt(0);
            if (go == null) continue;
            _owner._binByInstanceId.Remove(go.GetInstanceID());
            Object.Destroy(go);
        }
    }

    GameObject NewInstance()
    {
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        _owner._binByInstanceId[go.GetInstanceID()] = this;
        return go;
    }

    void Park(GameObject go)
    {
        go.SetActive(false);
        go.transform.SetParent(_owner.transform, false);
        _parked.Add(go);
    }
}
