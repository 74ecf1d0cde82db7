using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the 3D models of characters (heroes, eidolons, monsters) by character id under a parent,
/// and fits them for showing in the UI. The model of id N is the view "Charactor_N".
/// </summary>
public class CharactorFactory
{
    private const string CHARACTOR_PREFIX = "Charactor_";
    private const string UI_LAYER = "GUI";

    private static CharactorFactory instance_;

    public static CharactorFactory GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new CharactorFactory();
        }
        return instance_;
    }

    /// <summary>
    /// A copy of the character's model under parent, at the parent's origin; null when there is
    /// no model of that id.
    /// </summary>
    public GameObject LoadCharactor(int charactorId, GameObject parent)
    {
        GameObject prefab = AssetBundleLoad.Instance.LoadObject<GameObject>(CHARACTOR_PREFIX + charactorId, ".prefab");
        if (prefab == null)
        {
            return null;
        }
        GameObject go = NGUITools.AddChild(parent, prefab);
        go.name = CHARACTOR_PREFIX + charactorId;
        return go;
    }

    /// <summary>
    /// Loads the model on the next frame and hands it to callback (not called when there is none).
    /// </summary>
    public IEnumerator LoadCharactorAsync(int charactorId, GameObject parent, SystemDelegate.GoDelegate callback)
    {
        yield return 0;
        GameObject go = LoadCharactor(charactorId, parent);
        if (go != null && parent != null && callback != null)
        {
            callback(go);
        }
    }

    /// <summary>
    /// The hero's model dressed in the fashion ids (none when null), marked by a HeroModel.
    /// </summary>
    public HeroModel LoadHero(int charactorId, List<int> fashionIds, GameObject parent)
    {
        GameObject go = LoadCharactor(charactorId, parent);
        if (go == null)
        {
            go = new GameObject(CHARACTOR_PREFIX + charactorId);
            NGUIUtility.SetParentToIdentity(go, parent);
        }
        HeroModel model = go.GetComponent<HeroModel>();
        if (model == null)
        {
            model = go.AddComponent<HeroModel>();
        }
        model.charactorId = charactorId;
        model.fashionIds = fashionIds != null ? new List<int>(fashionIds) : new List<int>();
        return model;
    }

    public IEnumerator LoadHeroAsnyc(int charactorId, List<int> fashionIds, GameObject parent, SystemDelegate.GoDelegate callback)
    {
        yield return 0;
        HeroModel model = LoadHero(charactorId, fashionIds, parent);
        if (parent != null && callback != null)
        {
            callback(model.gameObject);
        }
    }

    /// <summary>
    /// Puts the model on the UI layer; isStand also sets it standing.
    /// </summary>
    public void AdaptToUIShow(GameObject go, bool isStand = false)
    {
        BJUtility.ChangeLayer(go, UI_LAYER, true);
        if (isStand)
        {
            PlayAnim(go, TBBattleAnimTrigger.stand);
        }
    }

    /// <summary>
    /// Only plays the animation on the model (on the UI layer too when isUILayer).
    /// </summary>
    public void AdaptToUIShowOnlyAnim(GameObject go, bool isUILayer, TBBattleAnimTrigger trigger)
    {
        if (isUILayer)
        {
            BJUtility.ChangeLayer(go, UI_LAYER, true);
        }
        PlayAnim(go, trigger);
    }

    private void PlayAnim(GameObject go, TBBattleAnimTrigger trigger)
    {
        Animator animator = go.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetTrigger(trigger.ToString());
        }
    }
}
