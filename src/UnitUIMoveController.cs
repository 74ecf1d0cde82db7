using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bottom panel shown while a unit is moved or placed: its op buttons (the objects listed in
/// opObjs) end the move, and the main screen's bottom panel comes back.
/// </summary>
public class UnitUIMoveController : MonoBehaviour
{
    private const string MOVE_PANEL = "BottomMovePanel";
    public List<GameObject> opObjs = new List<GameObject>();
    private string mUnitId = string.Empty;

    public static UnitUIMoveController Create()
    {
        return Create(string.Empty);
    }

    /// <summary>
    /// Made under the main screen's bottom container; an empty unit id is a unit being placed.
    /// </summary>
    public static UnitUIMoveController Create(string unitId)
    {
        GameObject parent = BasePanelController.GetInstance().GetBottomContainer();
        GameObject source = AssetBundleLoad.Instance.LoadObject<GameObject>(MOVE_PANEL, ".prefab");
        GameObject go = NGUITools.AddChild(parent, source);
        UnitUIMoveController ctrl = go.GetComponent<UnitUIMoveController>();
        if (ctrl == null)
        {
            ctrl = go.AddComponent<UnitUIMoveController>();
        }
        ctrl.mUnitId = unitId;
        foreach (GameObject op in ctrl.opObjs)
        {
            UIEventListener.Get(op).onClick = ctrl.OnEndMove;
        }
        return ctrl;
    }

    public string GetUnitId()
    {
        return mUnitId;
    }

    public List<GameObject> GetUIListGameObject()
    {
        return opObjs;
    }

    private void OnEndMove(GameObject go)
    {
        EventNotificationCenter.GetInstance().Broadcast("sync_build_notify_event");
        BasePanelController.GetInstance().ResetBottomPanel();
    }
}
