using UnityEngine;

/// <summary>
/// A named mount point (or effect object) of a character model, set in the model's view.
/// </summary>
[System.Serializable]
public class EffectMountPair
{
    public string mountKey;
    public GameObject effectMountObj;
}
