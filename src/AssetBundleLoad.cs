using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's views and assets by name. Here they all come from one plain folder,
/// assets/Resources/UI/: the view or asset named "X" is assets/Resources/UI/X.json (a texture or
/// other placeholder asset: any file named X there), read with Resources.Load("UI/X"), whatever the
/// extension the bundle would have given it.
/// </summary>
public class AssetBundleLoad : MonoBehaviour
{
    internal const string FOLDER = "UI/";

    private static AssetBundleLoad instance_;
    private ABCache abCache_ = new ABCache();
    // The last object made from each view name, kept for reuse (GetSpecialObj).
    private Dictionary<string, GameObject> specialObjs_ = new Dictionary<string, GameObject>();

    public static AssetBundleLoad Instance
    {
        get { return instance_; }
    }

    private void Awake()
    {
        instance_ = this;
    }

    private void OnDestroy()
    {
        if (instance_ == this)
        {
            instance_ = null;
        }
    }

    public T LoadObject<T>(string name, string extension) where T : Object
    {
        T obj = Resources.Load<T>(FOLDER + name);
        if (obj == null)
        {
            BJDebug.LogWarning("AssetBundleLoad: no asset " + name + extension);
        }
        return obj;
    }

    /// <summary>
    /// A live copy of the view, named after it (the last part of a path in a folder).
    /// </summary>
    public GameObject CreateGameObject(string name)
    {
        GameObject prefab = LoadObject<GameObject>(name, ".prefab");
        if (prefab == null)
        {
            BJDebug.LogError("AssetBundleLoad: no view " + name);
            return null;
        }
        GameObject go = Instantiate(prefab);
        go.name = name.Substring(name.LastIndexOf('/') + 1);
        specialObjs_[name] = go;
        return go;
    }

    public GameObject GetSpecialObj(string name)
    {
        GameObject go;
        specialObjs_.TryGetValue(name, out go);
        return go;
    }

    public void RemoveSpeicalObj(string name)
    {
        GameObject go;
        if (specialObjs_.TryGetValue(name, out go))
        {
            specialObjs_.Remove(name);
            if (go != null)
            {
                Destroy(go);
            }
        }
    }

    public ABCache GetABCache()
    {
        return abCache_;
    }

    /// <summary>
    /// The load priority reached: 0 while the common resources are still loading, 1 once they are.
    /// </summary>
    public int GetPriority()
    {
        return abCache_.IsLoadCommonResFinish() ? 1 : 0;
    }
}
