/*
 * Detaches chosen NGUI atlases from the sprites under this object and reattaches them at runtime
 * from asset bundles. Export finds every child UISprite that uses an atlas named in atlases,
 * records those sprite objects per atlas name in atlasRequestRefs and clears their atlas
 * reference. Awake calls Import, which loads each recorded atlas once and assigns it back to those
 * sprites. ResourcesPath turns a file name into an Assets-relative path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AtlasRef
{
    public string atlasName;
    public GameObject[] atlasRequestGOs;
}

public class UIAtlasHandler : MonoBehaviour
{
    public AtlasRef[] atlasRequestRefs;
    public string[] atlases = new string[0]; // 这个是Export的时候，addressableAtlas指定的Atlas名
    /// <summary>
    /// Set of atlas names to detach, rebuilt from atlases at the start of each Export.
    /// </summary>
    private Dictionary<string, bool> mAtlasMap = new Dictionary<string, bool>();

    public void Export()
    {
        mAtlasMap.Clear();
        foreach (string atlas in atlases)
        {
            mAtlasMap[atlas] = true;
        }

        //遍历gameObject下所有的UISprite的effectAtlasName是否包含需要处理的图集名称，如包含则需要进行读取
        Dictionary<string, List<GameObject>> effectAtlasNameMap = new Dictionary<string, List<GameObject>>();
        // Passing true includes inactive children.
        UISprite[] allSprite = this.gameObject.GetComponentsInChildren<UISprite>(true);
        for (int i = 0, length = allSprite.Length; i < length; i++)
        {
            UISprite sprite = allSprite[i];
            if (sprite.atlas == null)
            {
                Debug.Log("null atlas name is " + sprite.gameObject.name);
                continue;
            }
            string atlasName = sprite.atlas.gameObject.name;

            if (effectAtlasNameMap.ContainsKey(atlasName))
            {
                effectAtlasNameMap[atlasName].Add(sprite.gameObject);
                sprite.atlas = null;
            }
            else
            {
                // Only atlases listed in atlases are detached; sprites of other atlases keep their
                // reference.
                if (mAtlasMap.ContainsKey(atlasName))
                {
                    List<GameObject> goLst = new List<GameObject>();
                    goLst.Add(sprite.gameObject);

                    effectAtlasNameMap[atlasName] = goLst;

                    sprite.atlas = null;
                }
            }
        }

        List<AtlasRef> lst = new List<AtlasRef>();
        foreach (var pair in effectAtlasNameMap)
        {
            var aRef = new AtlasRef();
            aRef.atlasName = pair.Key;
            aRef.atlasRequestGOs = pair.Value.ToArray();

            lst.Add(aRef);
        }

        // Replaces any previous refs; if no sprite matched, this is an empty array.
        atlasRequestRefs = lst.ToArray();
    }

    public void Import()
    {
        Dictionary<string, UIAtlas> map = new Dictionary<string, UIAtlas>();

        foreach (AtlasRef v in atlasRequestRefs)
        {
            foreach (GameObject go in v.atlasRequestGOs)
            {
                UIAtlas atlas = null;
                if (!map.ContainsKey(v.atlasName))
                {
                    var obj = AssetBundleLoad.Instance == null
                        ? null
                        : AssetBundleLoad.Instance.LoadObject<GameObject>(v.atlasName, ".prefab");
                    // A failed or unavailable load is cached as null too, so every sprite of that
                    // atlas gets a null atlas and the load is not retried within this call.
                    map[v.atlasName] = obj == null ? null : obj.GetComponent<UIAtlas>();
                }

                atlas = map[v.atlasName];

                // Each recorded object must still carry a UISprite, since Export recorded it from
                // one.
                go.GetComponent<UISprite>().atlas = atlas;
                NGUITools.SetDirty(go.GetComponent<UISprite>());
            }
        }
    }

    IEnumerator DelayActive(GameObject go)
    {
        yield return 1;
    }

    public string ResourcesPath(string path, string name)
    {
        string[] names = System.IO.Directory.GetFiles(path, name, System.IO.SearchOption.AllDirectories);
        if (names.Length == 0)
        {
            // The fallback path ends in "/Resources/", which does not contain "/Res/", so this
            // retry happens at most once.
            if (path.IndexOf("/Res/") != -1)
            {
                return ResourcesPath(Application.dataPath + "/Resources/", name);
            }
            else
            {
                BJDebug.LogCR("读取错误，不存在" + name + "资源,请检查文件命名！");
                return String.Empty;
            }
        }
        // An ambiguous name logs every match and returns an empty string, the same as not found.
        if (names.Length > 1)
        {
            BJDebug.LogCR("读取错误，存在相同名字的" + name);
            foreach (string s in names)
            {
                BJDebug.Log(s);
            }
            return String.Empty;
        }
        // With dataPath "/proj/Assets" and a match "/proj/Assets/UI/a.prefab", the result is
        // "Assets/UI/a.prefab".
        string assetsPath = names[0].Replace(Application.dataPath, String.Empty);
        assetsPath = "Assets" + assetsPath;
        return assetsPath;
    }

    private void Awake()
    {
        Import();
    }

    private void Update()
    {
    }
}
