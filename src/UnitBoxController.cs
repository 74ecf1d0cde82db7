/*
 * Fits a unit's BoxCollider, NavMeshObstacle and footprint plate (mDownObj) to the row and column
 * size in its config, then shifts all three so the footprint is centred. The plate shows the
 * can-put or cannot-put texture, and mSelEffectObj flashes while the unit is selected. A name
 * label with a lock icon is spawned under "nameSite", and the lock is asked about again on every
 * "upgrade_level" event.
 */
using UnityEngine;

public class UnitBoxController  {
	private GameObject mUnitObj;
	private GameObject mDownObj;	
	private UnitFlashing mSelEffectObj;
	private UnitConfig mConfig;
	private float mRow;
	private float mCol;
	private GameObject mNameObj;
	private GameObject mLockObj;

	/// <summary>
	/// Subtracted from the collider size to get the obstacle size. For example, a 5x5 footprint
	/// gives a collider of (5,1,5) and an obstacle of (2,1,2).
	/// </summary>
	public static UnityEngine.Vector3 NavDiff = new Vector3(3,0,3);
	public UnitBoxController(string unitType, bool isCanPut,GameObject unitObj, GameObject downObj,UnitFlashing unitFlashing) {
		mUnitObj= unitObj;
		mDownObj = downObj;
		mConfig = UnitManager.GetInstance().GetUnitConfig(unitType);
		// Turns the int row into a float through its string form; mRow and mCol are used for sizes
		// and parity checks.
		mRow= float.Parse(mConfig.GetRow().ToString());
		mCol =float.Parse(mConfig.GetCol().ToString());
		mSelEffectObj =unitFlashing;
		mSelEffectObj.Init(mRow, mCol);
		// Everything after this depends on mConfig, mRow and mCol set above. InitBoxOffset adds to
		// positions, so it must run only once.
		SetDragBoxMat(isCanPut);
		InitBoxSize();
		InitBoxScale();
		InitBoxOffset();
		ShowName();
		EventNotificationCenter.GetInstance().AddListener("upgrade_level", HandleLock);
	}

	private void InitBoxSize() {
		// Columns lie on x and rows on z.
		Vector3 size = new Vector3(mCol, 1, mRow);
		mUnitObj.GetComponent<BoxCollider>().size = size;	
		Vector3 navSize = size - NavDiff;
		mUnitObj.GetComponent<UnityEngine.AI.NavMeshObstacle>().size = navSize;
	}

	private void InitBoxScale() {
		mDownObj.transform.localScale = new Vector3(mCol, 0.1f, mRow);
	}

	private void InitBoxOffset() {
		Vector3 resetPos = Vector3.zero;
		// row
		if (mRow % 2 != 0) {
			// GetRow() is an int, so this is integer division: row 3 gives a z offset of 1, and
			// row 4 (below) gives 4/2-0.5 = 1.5. Both cases come to (row-1)/2.
			resetPos += new Vector3(0,0,mConfig.GetRow()/2);
		} else {
			resetPos += new Vector3(0,0,mConfig.GetRow()/2 -0.5f);
		}

		if (mCol % 2 != 0) {
			resetPos +=  new Vector3(mConfig.GetCol()/2, 0, 0);
		} else {
			resetPos +=  new Vector3(mConfig.GetCol()/2 -0.5f, 0, 0);
		}
				
		// Adds to the plate's parent position and to both centres, so running this a second time
		// would double the shift.
		mDownObj.transform.parent.transform.localPosition += resetPos;
		mUnitObj.GetComponent<BoxCollider>().center += resetPos ;
		mUnitObj.GetComponent<UnityEngine.AI.NavMeshObstacle>().center += resetPos;
	}

	public void SetDragBoxMat(bool val) {
		Texture canPut = UnitViewManager.GetInstance().canPutTexture;
		Texture canNotPut = UnitViewManager.GetInstance().canNotPutTexture;

		Texture mat = val ? canPut : canNotPut;
		// Renderer.material gives this renderer its own material instance before the texture is
		// set.
		mDownObj.gameObject.GetComponent<Renderer>().material.mainTexture = mat;
	}

	// 初始化添加的情况 
	public void InitAddUnit() {	
		// Moves the unit to the "DragAdding" layer and shows the plate while it is being added.
		mUnitObj.transform.gameObject.layer = LayerMask.NameToLayer("DragAdding");
		SetDragBox(true);
	}

	public void SetDragBox(bool val) {
		mDownObj.SetActive(val);
	}

	// 选中建筑物 
	public void OnSelectUnit() {
		// 因为scale变化,碰撞box也要变化
		Vector3 size  = mUnitObj.GetComponent<BoxCollider>().size;
		// Height goes to 2 while selected; RestUnitBox sets it back to 1.
		mUnitObj.GetComponent<BoxCollider>().size = new Vector3(size.x,2f,size.z);
		ShowSelection(true);
	}

	public void ShowSelection(bool val) {
		if (mSelEffectObj == null) {
			return;
		}
		if (val) {
			mSelEffectObj.SwitchOn();
		} else {
			mSelEffectObj.SwitchOff();
		}
	}
	
	// 重置为未选状态下的状态 
	public void RestUnitBox() {
		Vector3 size  = mUnitObj.GetComponent<BoxCollider>().size;
		mUnitObj.GetComponent<BoxCollider>().size = new Vector3(size.x,1f,size.z);
		ShowSelection(false);
		// Also hides the footprint plate, which is only shown while dragging or adding.
		SetDragBox(false);
	}

	public void HideRewardInfo() {
		GameObject questionNotify = FindObjBJUtility.FindChild(mUnitObj, "BuildNotifyPanel");
		if (questionNotify != null) {
			questionNotify.SetActive(false);
		}
	}

	public void ShowRewardInfo() {
		GameObject questionNotify = FindObjBJUtility.FindChild(mUnitObj, "BuildNotifyPanel");
		if (questionNotify != null) {
			questionNotify.SetActive(true);
		}
	}

	private void ShowName() {
		mNameObj = FindObjBJUtility.FindChild(mUnitObj, "nameSite");
		if (mNameObj != null) {
			// The label is built only when a "nameSite" child exists. Otherwise mLockObj stays
			// null and ShowLockInfo does nothing.
			GameObject nameObj = AssetBundleLoad.Instance.CreateGameObject("unit_infoView_obj");
			NGUIUtility.SetParentToIdentity(nameObj, mNameObj);
			GameObject lab = FindObjBJUtility.FindChild(nameObj, "view_lab");
			if (lab != null) {
				lab.GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText(mConfig.GetName());
			}

			mLockObj = FindObjBJUtility.FindChild(nameObj, "view_lock");
			HandleLock();
		}
	}

	private void HandleLock() {
		// Sends the first function id with false, and ShowLockInfo as the reply callback. The
		// config must list at least one function id, or the [0] lookup throws.
		EventNotificationCenter.GetInstance().Broadcast<int, bool, SystemDelegate.BoolDelegate>("NavigationDataStoryEnoughEvent",
			                                                                                   mConfig.GetFunctionInfo()[0], 
			                                                                                   false, ShowLockInfo);
	}

	public void ShowLockInfo(bool val) {
		if (mLockObj != null) {
			// The lock icon shows when the reply is false and hides when it is true.
			mLockObj.SetActive(!val);	
		}
	}

	public void SetCollider(bool val) {
		mUnitObj.GetComponent<BoxCollider>().enabled = val;
	}

	public void ControllerNav(bool val) {
		mUnitObj.GetComponent<UnityEngine.AI.NavMeshObstacle>().enabled = val;
	}
}
