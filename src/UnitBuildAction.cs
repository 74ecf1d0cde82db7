/*
 * Action for a unit still being placed. Only a click on its own controller counts, and the first
 * such click switches the view manager to this unit and opens the move panel. Ready draws the
 * grid, takes the start land and node from the temp info if there is one, and turns off the unit's
 * nav obstacle. OnRequestPutUnit sends socket command 21003, and SuccessCreatePut registers the
 * server's building and finishes the placement.
 */
using UnityEngine;

public class UnitBuildAction : UnitMoveAction {
	private bool isReadyBuild_;
	public UnitBuildAction(UnitController buildUnit) {
		selectController_ = buildUnit;
	}
	public override void OnSelect(UnitController  unitController) {
		// Clicks on any other unit are ignored while this one is being placed.
		if (selectController_ != unitController) {
			Debug.Log("only can click self");
			return;
		}
		// The flag makes the panel and view switch happen only on the first valid click.
		if (!isReadyBuild_) {
			UnitViewManager.GetInstance().ChangeViewAction(unitController.GetViewAction());
			UnitViewManager.GetInstance().SetCurUnitController(unitController);
			BasePanelController.GetInstance().ChangeBottomPanel(UnitUIMoveController.Create().gameObject);
			unitController.OnSelected();
			isReadyBuild_= true;
		}
	}

	public override void CancleAddUnit() {
		// Cancelling destroys the whole unit GameObject.
		GameObject.Destroy(selectController_.gameObject);
	}
	
	protected override void OnRequestPutUnit() {
		SocketNetCommand cmd = new SocketNetCommand(UnitViewManager.GetInstance(), (short)21003, SuccessCreatePut );
		cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
		// curLand_ and putNode_ come from the inherited move state and hold where the unit was
		// last dropped.
		cmd.AddField("landId", curLand_);
		cmd.AddField("buildingId", selectController_.GetUnitType());
		cmd.AddField("nodeId", putNode_);
		SocketManager.GetInstance().Send(cmd);
		
	}
	
	private void SuccessCreatePut(JsonValue jsonData) {
		Debug.Log("[SuccessCreate]");
		UnitInfo unitInfo = new UnitInfo(jsonData.Get("buildingInfo"));
		string unitId = unitInfo.GetId();
		UnitManager.GetInstance().SetUnitInfo(unitInfo);
		// The unit is registered under the server-issued id before OnBuilt fires the build
		// delegates.
		UnitViewManager.GetInstance().SetUnitToMap(unitId, selectController_);
		selectController_.OnBuilt(unitId);
		
		RewardInfo ri = new RewardInfo(jsonData);
		RewardManager.GetInstance().ProcessCurrency(ri, false, false);
		// Turns back on the obstacle that Ready turned off, now that the unit stands on the map.
		selectController_.GetUnitBox().ControllerNav(true);
		selectController_.gameObject.name = unitId;
		EventNotificationCenter.GetInstance().Broadcast("add_build_success");
	}

	public override void Ready() {
		Debug.Log("[isReady]" + isReady_);
		UnitViewManager.GetInstance().DrawGrid();
		
		if (selectController_.GetAddUnitTempInfo() != null) {
			starLand_ = selectController_.GetAddUnitTempInfo().GetLandType();
			// The current land and node start out equal to the starting ones until the unit is
			// moved.
			curLand_ = starLand_;
			startNode_ = selectController_.GetAddUnitTempInfo().GetNodeId();
			putNode_ = startNode_;
		}
		UnitViewManager.GetInstance().ShowAllUnitDragBox(selectController_);
		selectController_.GetUnitBox().ControllerNav(false);
	}
}
