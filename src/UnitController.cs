/*
 * Component on each building prefab; it ties the unit's id and type to its box controller and its
 * current view action. Create rebuilds a unit known to the server and uses the normal action;
 * outside VisitScene it marks the unit built one frame later. CreateRayOutLand and CreateRayInLand
 * start a new unit in placement mode with a UnitBuildAction, which selects it at once. The unit
 * can be placed at first in the in-land case only. Other objects listen through delegates for
 * selection, reward-state changes, building and extra-info changes.
 */
using UnityEngine;
using System.Collections;

public class UnitController : MonoBehaviour {
	public delegate void UnitSelectDelegate(UnitController unit);
	public GameObject selectDownObj;
	public Transform cameraSite;
	public Transform cameraGuideSite;
	public UnitFlashing unitFlashing;

	private UnitViewAction unitViewAction_;
	private UnitInfo addUnitTempInfo_;
	private string unitType_;
	private string unitId_;
	private UnitBoxController unitBox_;	
	private UnitController.UnitSelectDelegate mSelectDele;
	private SystemDelegate.IntDelegate mStateChangeDele;
	private SystemDelegate.VoidDelegate mBuildingDele;// 建造成功之后 
	private SystemDelegate.VoidDelegate mChangeUnitExtraDele;// 改变建筑企鹅信息 
	private RewardState mRewardState;
	
	private bool isPermitPut_ = true;

	// 选中的声音
	public AudioClip selectedClip;

	public static UnitController Create(string unitId, GameObject birthNode, string unitType = "") {
		// With no type given, the type is looked up by id, so the id must already be registered in
		// UnitManager.
		if (unitType ==string.Empty) {
			unitType = UnitManager.GetInstance().GetUnitInfo(unitId).GetUnitType();
		}
		
		GameObject go = AssetBundleLoad.Instance.CreateGameObject(unitType);
		go.name = unitId;
		go.transform.position = birthNode.transform.position;
		go.transform.rotation = birthNode.transform.rotation;
		
		UnitController unit = go.GetComponent<UnitController>();
		unit.Init(unitId, unitType);
		return unit;
	}

	public static UnitController CreateRayOutLand(Vector3 birthPos, string unitType) {
		
		GameObject go = AssetBundleLoad.Instance.CreateGameObject(unitType);
		go.transform.position = birthPos;
		// New units dropped outside the land always face a fixed -40 degree yaw.
		Quaternion quaternion = Quaternion.Euler(0,-40,0);
		go.transform.rotation = quaternion;
		
		UnitController unit = go.GetComponent<UnitController>();
		unit.CreateInit(unitType);
		return unit;
	}

	public static UnitController CreateRayInLand(GameObject node, UnitInfo tempInfo) {
		GameObject go = AssetBundleLoad.Instance.CreateGameObject(tempInfo.GetUnitType());
		UnitController unit = go.GetComponent<UnitController>();
		// Setup and selection run here before the object is moved onto the node.
		unit.CreateInit(tempInfo);
		
		go.transform.position = node.transform.position;
		go.transform.rotation = node.transform.rotation;
		return unit;
	}
	
	private void Init(string unitId, string unitType) {
		unitId_ = unitId;
		mSelectDele = null;
		mRewardState = RewardState.empty;		
		unitType_ = unitType;		
		unitViewAction_ = new UnitNormalAction();
		unitBox_ = new UnitBoxController(unitType, true, this.gameObject, selectDownObj, unitFlashing);
		StartCoroutine(DelayBuilt(unitId));
	}
	
	private IEnumerator DelayBuilt(string unitId) {
		// Waits one frame, so delegates added just after Create are already subscribed when
		// OnBuilt fires.
		yield return 1; 
		if (HTSceneManager.GetInstance().GetCurrentScene().GetName() == "VisitScene") {
			yield break;
		}
		//在自己的基地中。
		OnBuilt(unitId);
		
	}
	
	private void CreateInit(UnitInfo tempInfo) {
		addUnitTempInfo_ = tempInfo;
		// A temp info may carry the id "tempId", which GetUnitType handles separately.
		unitId_ = addUnitTempInfo_.GetId() ;
		unitBox_ = new UnitBoxController(tempInfo.GetUnitType(), true, this.gameObject, selectDownObj, unitFlashing);
		unitViewAction_ = new UnitBuildAction(this);
		// The first OnSelect of a UnitBuildAction switches the view manager to this unit and opens
		// the move panel.
		unitViewAction_.OnSelect(this);

		ChangePutState(true);
	}

	private void CreateInit(string unitType) {
		// An empty id makes GetUnitType return unitType_ until OnBuilt gives the server id.
		unitId_ = string.Empty;
		unitType_ = unitType;
		unitBox_ = new UnitBoxController(unitType, false, this.gameObject, selectDownObj, unitFlashing);
		unitViewAction_ = new UnitBuildAction(this);
		unitViewAction_.OnSelect(this);

		ChangePutState(false);
	}
	// 获取box 
	public UnitBoxController GetUnitBox() {
		return unitBox_;
	}

	public string GetUnitId() {
		return unitId_;
	}

	public LandController GetLandController() {
		UnitInfo unitInfo = UnitManager.GetInstance().GetUnitInfo(unitId_);
		string landType = unitInfo.GetLandType();
		return UnitViewManager.GetInstance().GetLandControllerByLandType(landType);
	}

	public Transform GetLookTarget() {
		return selectDownObj.transform;
	}

	public UnitInfo GetAddUnitTempInfo() {
		return addUnitTempInfo_;
	}

	public string GetUnitType() {
		// An empty or null id means an unbuilt unit, so the stored type is used. "tempId" uses the
		// temp info, and any other id is looked up in UnitManager.
		if (unitId_ == string.Empty || unitId_ == string.Empty || unitId_ == null) {
			return unitType_;
		}
		if (unitId_ == "tempId") {		//临时unit无服务器信息 
			return addUnitTempInfo_.GetUnitType();
		}
	
		return UnitManager.GetInstance().GetUnitInfo(unitId_).GetUnitType();
	}

	// 重置状态  
	public void ResetViewAction() {
		unitViewAction_ = new UnitNormalAction();
	}

	public void OnBuilt(string unitId) {
		// Stores the final id, then notifies build listeners.
		unitId_= unitId;
		if (mBuildingDele != null) {
			mBuildingDele();
		}
	}

	public void AddSelectDele(UnitController.UnitSelectDelegate  selectDele) {
		mSelectDele += selectDele;
	}
	
	public void AddStateChangeDele(SystemDelegate.IntDelegate stateChangeDele) {
		mStateChangeDele += stateChangeDele;
	}

	public void AddBuildingDele(SystemDelegate.VoidDelegate buildingDele) {
		mBuildingDele += buildingDele;
	}

	public void AddChangeUnitExtraDele(SystemDelegate.VoidDelegate changeUnitExtraDele) {
		mChangeUnitExtraDele += changeUnitExtraDele;
	}

	public void SetUnitExtraInfo(JsonValue extraInfoJson) {
		// GetUnitInfo returns null for ids not in UnitManager, so this needs a registered unit.
		GetUnitInfo().SetExtraJson(extraInfoJson);

		if (mChangeUnitExtraDele != null) {
			mChangeUnitExtraDele();
		}
	}

	public void SetRewardState(RewardState rewardState) {
		// Listeners hear only real changes; setting the same state again is silent.
		if (mRewardState != rewardState && mStateChangeDele != null) {
			mStateChangeDele((int)rewardState);
		}
		mRewardState = rewardState;
	}

	public RewardState GetRewardState() {
		return mRewardState;
	}

	public UnitInfo GetUnitInfo() {
		if (UnitManager.GetInstance().GetUnitInfos().ContainsKey(unitId_) ) {
			return UnitManager.GetInstance().GetUnitInfo(unitId_);
		}
		return null;
	}

	public void SetNode(Vector3 pos) {
		this.transform.position = pos;
	}

	public void OnSelected() {
		// Listeners run first, then the box raises its collider and starts flashing. The default
		// clip plays when PlaySound returns null for selectedClip.
		if (mSelectDele != null) {
			mSelectDele(this);
		}
		
		unitBox_.OnSelectUnit();

		AudioSource unitSelClip = AudioManager.GetInstance().PlaySound(selectedClip);
		if (unitSelClip == null) {
			AudioClip curClip = AudioManager.GetInstance().GetDefaultClip();
			AudioManager.GetInstance().PlaySound(curClip);
		}
	}
	
	public UnitViewAction GetViewAction() {
		return unitViewAction_;
	}

	public UnitUIModel CreateBottomController()  {
		return UnitUIModel.Create(unitId_);
	}

	// 判断是否满足快速进入的条件： 只有一种功能 
	public bool IsImmediateEnter() {
		UnitConfig unitConfig =  UnitManager.GetInstance().GetUnitConfig(GetUnitType());
		// Quick entry needs exactly one function id and an isOpen of 0 or less.
		return unitConfig.GetFunctionInfo().Count == 1 && unitConfig.GetIsOpen() == false;
	}

	// 快速进入 
	public IEnumerator ImmediateEnter() {
		float length = PlayClickAnim();
		// Waits for the click animation to finish before navigating to the single function.
		yield return new WaitForSeconds(length);

		UnitConfig unitConfig =  UnitManager.GetInstance().GetUnitConfig(GetUnitType());
		if (unitConfig.GetFunctionInfo().Count == 1) {
			int functionId = unitConfig.GetFunctionInfo()[0];
			EventNotificationCenter.GetInstance().Broadcast<int>("NavigationDataEvent", functionId);
		}
	}

	// 关于点击建筑物的动画 
	private float PlayClickAnim() {
		Animation  unitAnim = BJUtility.AddComponentIfNull<Animation>(this.gameObject);
		AnimationClip unitClip = AssetBundleLoad.Instance.LoadObject<AnimationClip>("unitScale", ".anim");
		// The clip is added again under "click" on every call; the component is added only once.
		unitAnim.AddClip(unitClip, "click");

		unitAnim.Play("click");
		return unitClip.length;
	}
	
	public void UnSelected() {
		unitBox_.RestUnitBox();
	}

	public void ChangePutState (bool val) {
		isPermitPut_ = val;
		// Stores the flag, tells listeners, and switches the plate texture, all from the one
		// value.
		EventNotificationCenter.GetInstance().Broadcast<bool>(UnitEvent.JUDGE_UNIT_PUT, val);
		unitBox_.SetDragBoxMat(val);
	}

	public bool GetIsPermitPut() {
		return this.isPermitPut_;
	}

	// 当点击其他unit只算作不能放置 
	public void ClickOtherUnitCanNotPut(Vector3 resetPos) {
		// Moves back to resetPos first, then marks the unit as placeable, the same result as
		// ChangePutState(true).
		SetNode(resetPos);
		EventNotificationCenter.GetInstance().Broadcast<bool>(UnitEvent.JUDGE_UNIT_PUT, true);
		isPermitPut_ = true;
		unitBox_.SetDragBoxMat(true);
	}


}
