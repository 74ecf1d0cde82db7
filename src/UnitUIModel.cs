using UnityEngine;
using System.Collections.Generic;
using enum2int;

public class UnitUIModel : LSharpBehavior
{
    private const string BASE_PANEL = "BottomBasePanel";
    private const string BOTTOM_PANEL_NAME_PREFIX = "bottom_panel_";
    public GameObject container;
    protected string mUnitId;
    protected string mUnitType;
    protected List<GameObject> mOpObjs = new List<GameObject>();

    /// <summary>
    /// Instantiates the shared bottom panel prefab under the base panel's bottom container; needs a
    /// live BasePanelController.
    /// </summary>
    public static UnitUIModel Create(string unitId)
    {
        GameObject parent = BasePanelController.GetInstance().GetBottomContainer();
        GameObject source = AssetBundleLoad.Instance.LoadObject<GameObject>(BASE_PANEL, ".prefab");
        GameObject go = NGUITools.AddChild(parent, source);
        UnitUIModel unit = go.GetComponent<UnitUIModel>();
        unit.Init(unitId);
        return unit;
    }
    // The controller reads the unit id that Init sets once the view is made, so it is built at
    // Start (LSharpBehavior builds it on first use) and not at Awake.
    void Awake()
    {
    }

    protected void Init(string unitId)
    {
        mUnitId = unitId;
        // An empty id skips the unit lookup, leaving the type null and the object's name
        // unchanged.
        if (mUnitId != string.Empty)
        {
            mUnitType = UnitManager.GetInstance().GetUnitInfo(mUnitId).GetUnitType();
            gameObject.name = BOTTOM_PANEL_NAME_PREFIX + mUnitType;
        }
        // Each Init adds a GuidePause; OnDisable resets its IsDone so guides wait again when the
        // panel is re-enabled.
        gameObject.AddComponent<GuidePause>();
    }

    void OnDisable()
    {
        GuidePause guid = gameObject.GetComponent<GuidePause>();
        guid.IsDone = false;
    }

    public void PlayBottomAnim()
    {
        // Runs the script-side method named PlayBottomAnimation.
        CallMethod("PlayBottomAnimation");
    }

    public string GetUnitId()
    {
        return mUnitId;
    }

    public string GetUnitType()
    {
        return mUnitType;
    }

    public List<GameObject> GetOpButtons()
    {
        return mOpObjs;
    }
}
