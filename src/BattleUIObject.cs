using UnityEngine;

/// <summary>
/// A fighter's bar object (HP bar and name), built from a prefab on the model's UI mount point.
/// </summary>
public class BattleUIObject : MonoBehaviour
{
    protected TBDViewAgent viewAgent_;

    public static BattleUIObject Create(GameObject prefab, TBDViewAgent viewAgent, bool isUILayer)
    {
        PlayerModel model = viewAgent.GetModel();
        GameObject mount = model != null && model.battleUIMountObj != null ? model.battleUIMountObj : viewAgent.gameObject;
        GameObject obj = prefab != null ? NGUITools.AddChild(mount, prefab) : NGUITools.AddChild(mount, new GameObject("ui_object"));
        if (isUILayer)
        {
            int layer = LayerMask.NameToLayer("UI");
            obj.layer = layer;
            NGUITools.SetChildLayer(obj.transform, layer);
        }
        BattleUIObject uiObj = obj.GetComponent<BattleUIObject>();
        if (uiObj == null)
            uiObj = obj.AddComponent<BattleUIObject>();
        uiObj.viewAgent_ = viewAgent;
        return uiObj;
    }
}
