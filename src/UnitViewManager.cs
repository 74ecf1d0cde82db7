using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buildings of the base scene: its lands, the unit objects by id, the current unit and the
/// current view action (normal or moving).
/// </summary>
public class UnitViewManager : MonoBehaviour
{
    public Texture canPutTexture;
    public Texture canNotPutTexture;
    public List<LandController> lands = new List<LandController>();

    private static UnitViewManager instance_;
    private Dictionary<string, UnitController> unitMap_ = new Dictionary<string, UnitController>();
    private UnitController curUnit_;
    private UnitViewAction curAction_ = new UnitNormalAction();

    public static UnitViewManager GetInstance()
    {
        return instance_;
    }

    void Awake()
    {
        instance_ = this;
        // The move panel's buttons end a move or placement.
        EventNotificationCenter.GetInstance().AddListener(SceneEvent.SYNC_BUILD_NOTIFY_EVENT, OnEndMove);
    }

    /// <summary>
    /// The player's buildings stand on the nodes of their lands; a click on one goes to the current
    /// view action.
    /// </summary>
    void Start()
    {
        foreach (UnitInfo info in UnitManager.GetInstance().GetUnitInfos().Values)
        {
            LandController land = GetLandControllerByLandType(info.GetLandType());
            GameObject node = land != null ? land.GetNode(info.GetNodeId()) : null;
            if (node != null)
            {
                SetUnitToMap(info.GetId(), UnitController.Create(info.GetId(), node));
            }
        }
    }

    private void OnClickUnit(GameObject go)
    {
        curAction_.OnSelect(go.GetComponent<UnitController>());
    }

    private void OnDragUnit(GameObject go, Vector2 delta)
    {
        DragGesture gesture = new DragGesture();
        gesture.DeltaMove = delta;
        curAction_.OnDraging(gesture);
    }

    void OnDestroy()
    {
        EventNotificationCenter.GetInstance().RemoveListener(SceneEvent.SYNC_BUILD_NOTIFY_EVENT, OnEndMove);
        if (instance_ == this)
        {
            instance_ = null;
        }
    }

    public void ChangeViewAction(UnitViewAction action)
    {
        curAction_ = action;
        curAction_.Ready();
    }

    public UnitViewAction GetViewAction()
    {
        return curAction_;
    }

    public void SetCurUnitController(UnitController unit)
    {
        curUnit_ = unit;
    }

    /// <summary>
    /// The current unit starts moving.
    /// </summary>
    public void ChangeToMoveAction()
    {
        if (curUnit_ != null)
        {
            ChangeViewAction(new UnitMoveAction(curUnit_));
        }
    }

    /// <summary>
    /// The moved unit is put down, and the base goes back to the normal mode.
    /// </summary>
    private void OnEndMove()
    {
        UnitMoveAction move = curAction_ as UnitMoveAction;
        if (move == null)
        {
            return;
        }
        move.PutUnit();
        foreach (LandController land in lands)
        {
            land.ShowGrid(false);
        }
        foreach (UnitController unit in unitMap_.Values)
        {
            unit.GetUnitBox().SetDragBox(false);
        }
        if (curUnit_ != null)
        {
            curUnit_.ResetViewAction();
            curUnit_.UnSelected();
        }
        curAction_ = new UnitNormalAction();
    }

    /// <summary>
    /// The unit stands under the lands from now on, and a click or a drag on it goes to the current
    /// action.
    /// </summary>
    public void SetUnitToMap(string unitId, UnitController unit)
    {
        unitMap_[unitId] = unit;
        unit.transform.SetParent(transform, true);
        UIEventListener.Get(unit.gameObject).onClick = OnClickUnit;
        UIEventListener.Get(unit.gameObject).onDrag = OnDragUnit;
    }

    public void DeleteUnit(string unitId)
    {
        UnitController unit;
        if (unitMap_.TryGetValue(unitId, out unit))
        {
            unitMap_.Remove(unitId);
            if (unit == curUnit_)
            {
                curUnit_ = null;
            }
            Destroy(unit.gameObject);
        }
        UnitManager.GetInstance().GetUnitInfos().Remove(unitId);
    }

    public void DrawGrid()
    {
        foreach (LandController land in lands)
        {
            land.ShowGrid(true);
        }
    }

    /// <summary>
    /// The plates of all units show where the base is taken.
    /// </summary>
    public void ShowAllUnitDragBox(UnitController selected)
    {
        foreach (UnitController unit in unitMap_.Values)
        {
            unit.GetUnitBox().SetDragBox(true);
        }
        if (selected != null)
        {
            selected.GetUnitBox().SetDragBox(true);
        }
    }

    public LandController GetLandControllerByLandType(string landType)
    {
        foreach (LandController land in lands)
        {
            if (land.landType == landType)
            {
                return land;
            }
        }
        return null;
    }

    /// <summary>
    /// A random node id of the land; 0 when the land is unknown or has no nodes.
    /// </summary>
    public int RandomCreateNode(string landType)
    {
        LandController land = GetLandControllerByLandType(landType);
        if (land == null || land.GetNodeCount() == 0)
        {
            return 0;
        }
        return Random.Range(0, land.GetNodeCount());
    }

    public bool FindNearestNode(Vector3 pos, out LandController nearestLand, out int nearestNode)
    {
        nearestLand = null;
        nearestNode = -1;
        float best = float.MaxValue;
        foreach (LandController land in lands)
        {
            for (int i = 0; i < land.GetNodeCount(); i++)
            {
                float dist = (land.GetNode(i).transform.position - pos).sqrMagnitude;
                if (dist < best)
                {
                    best = dist;
                    nearestLand = land;
                    nearestNode = i;
                }
            }
        }
        return nearestLand != null;
    }

    /// <summary>
    /// No other unit stands on that node.
    /// </summary>
    public bool IsNodeFree(string landType, int nodeId, UnitController except)
    {
        foreach (KeyValuePair<string, UnitController> pair in unitMap_)
        {
            if (pair.Value == except)
            {
                continue;
            }
            UnitInfo info = UnitManager.GetInstance().GetUnitInfo(pair.Key);
            if (info != null && info.GetLandType() == landType && info.GetNodeId() == nodeId)
            {
                return false;
            }
        }
        return true;
    }
}
