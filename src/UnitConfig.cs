/*
 * Reads one building or land config from JSON, including its name, size, costs, unlock rules,
 * footprint grid and function ids. unlockInfo, removeCostInfo, mapInfo and functionInfo arrive as
 * JSON strings and are parsed again. unlockInfo feeds two maps keyed by level: the count allowed
 * and the VIP level needed. mapInfo becomes a grid of rows plus a list of node ids where cells
 * equal 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitConfig  {
	private List<int> functionList_ = new List<int>();

	private string type_;
	private string name_;
	public string desc_;
	private string functionDesc_;
	private int buildingType_;
	private int canUpgrade_;
	private int col_;
	private int row_;
	private  RewardInfo costInfo_;
	private RewardInfo removeCostInfo_;
	
	private string bundleName_;
	private string dependency_;

	private JsonValue unlockInfo_;
	private Dictionary<int, int> unlockMap_ = new Dictionary<int, int>();
	private int initUnLockLv_; // 初始解锁等级。

	private Dictionary<int, int> mVipUnlockMap = new Dictionary<int, int>();
	private JsonValue functionInfo_;
	
	private Dictionary<int, int[]> mMapInfo = new Dictionary<int, int[]>();
	private List<int> canPutList = new List<int>();
	private int isOpen_;
	private JsonValue mLandData;

	public UnitConfig(JsonValue json) {
		type_ = json.Get("buildingId").GetString();
		name_ = json.Get("name").GetString();
		desc_ = json.Get("desc").GetString();
		functionDesc_ = json.Get("functionDesc").GetString();
		buildingType_ = json.Get("buildingType").GetInt();
		canUpgrade_ = json.Get("canUpgrade").GetInt();
		col_ = json.Get("col").GetInt();
		row_ = json.Get("row").GetInt();
		// The cost is read from the same root object, not from a sub-field.
		costInfo_ =new RewardInfo(json);
		removeCostInfo_ = RewardInfo.CreateCostInfo(JsonUtility.ToObjectFromJS(json.Get("removeCostInfo").GetString()));
		
		bundleName_ = json.Get("bundleName").GetString();
		dependency_ = json.Get("dependency").GetString();
		

		//解锁 
		unlockInfo_ = JsonUtility.ToObjectFromJS(json.Get("unlockInfo").GetString());
		// levelLimit takes precedence; if it is null, the first unlock entry's level is used, so
		// unlockInfo must then have at least one entry.
		if (!json.Get("levelLimit").IsNull()) {
			initUnLockLv_ = json.Get("levelLimit").GetInt();
		} else {
			BJDebug.Log(desc_ + json.Get("unlockInfo").GetString());
			initUnLockLv_ = unlockInfo_.Get(0).Get("level").GetInt();
		}
		
		InitUnlockMap(unlockInfo_);
		InitVipUnlock(unlockInfo_);
		
		// map. 用于随机建筑的功能，也用于大地图。
		if (!json.Get("landId").IsNull()) {
			// When landId is present it replaces the buildingId set earlier, so GetUnitType,
			// GetType and GetLandType all return the land id.
			type_ =  json.Get("landId").GetString();
		} else {
			type_ = json.Get("buildingId").GetString();
		}
		isOpen_ = json.Get("isOpen").GetInt();
		mLandData = json.Get("mapInfo");
		InitMapInfo(mLandData);
	

		// function
		functionInfo_ = JsonUtility.ToObjectFromJS(json.Get("functionInfo").GetString());
		InitFunctionList(functionInfo_);

	}

	
	private void InitVipUnlock(JsonValue vipUnlockJson) {
		for (int i = 0; i < vipUnlockJson.GetLength(); i++) {
			if (!vipUnlockJson.Get(i).Get("vipLevel").IsNull()) {
				// Entries without vipLevel map to 0. If two entries share a level, the later one
				// wins.
				mVipUnlockMap[vipUnlockJson.Get(i).Get("level").GetInt()] = vipUnlockJson.Get(i).Get("vipLevel").GetInt();
			} else {
				mVipUnlockMap[vipUnlockJson.Get(i).Get("level").GetInt()] = 0;
			}
		}
	}

	private void InitUnlockMap(JsonValue unlockJson) {
		for (int i = 0;i < unlockJson.GetLength();i++) {
			// If two entries share a level, the later one wins.
			unlockMap_[unlockJson.Get(i).Get("level").GetInt()] = unlockJson.Get(i).Get("num").GetInt() ;
		}
	}

	// 初始化功能列表 
	private void InitFunctionList(JsonValue functionJson) {
		for (int i = 0;i < functionInfo_.GetLength() ;i++) {
			functionList_.Add(functionJson.Get(i).GetInt() );
		}
	}

	// 初始化占地信息
	private void InitMapInfo(JsonValue data) {
		// mapInfo holds a JSON string of rows, each an array of ints.
		JsonValue landInfo = JsonUtility.ToObjectFromJS(data.GetString()) ;
		int index = 0;
		// Rows are read last to first, so the last JSON row gets index 0. For example, with 3 rows
		// and col_ 4, a 1 in JSON row 2 at column 1 gets index 0 and node 1.
		for (int i = landInfo.GetLength(); i > 0; i--) {
			JsonValue tempJson = landInfo.Get(i - 1);

			int[] arr = new int[tempJson.GetLength()];
			for (int j = 0; j < tempJson.GetLength(); j++) {				
				arr[j] = tempJson.Get(j).GetInt();
				if (tempJson.Get(j).GetInt() == 1) {
					canPutList.Add(GetNodeId(index, j));
				}
			}
			mMapInfo[index] = arr;

			index++;
		}
	}

	public List<int> GetFunctionInfo() {
		return functionList_;
	}
	
	public List<int> GetCanPutList() {
		return canPutList;
	}

	public int GetNodeId(int rowIndex, int colIndex) {
		// col_ is the stride. For example, with col_ 4, rowIndex 2 and colIndex 1, the node is
		// 4*2+1 = 9.
		return col_*rowIndex + colIndex;
	}
	/// <summary>
	/// level and num
	/// </summary>
	/// <returns></returns>
	public Dictionary<int,int> GetUnlockMap() {
		return unlockMap_;
	}
	// 通过等级获得数量限制 
	public int GetNumByLv(int lv) {
		//没有vip也没有等级
		if(unlockMap_.ContainsKey(lv)) {
			// Only an exact level match counts, with no fallback to a lower level. For example, if
			// only level 5 is listed, GetNumByLv(6) returns 0.
			return  unlockMap_[lv];
		} else {
			return 0;
		}
	}
	// 解锁vip信息 
	public Dictionary<int,int> GetVipUnlockMap() {
		return mVipUnlockMap;
	}
	public int GetCol() {
		return col_;
	}
	public int GetRow() {
		return row_;
	}
	public string GetDependency() {
		return dependency_;
	}
	public string GetBundleName() {
		return bundleName_;
	}
	public string GetUnitType() {
		return type_;
	}
	/// <summary>
	/// Returns the same type_ as GetUnitType and GetLandType.
	/// </summary>
	public string GetType() {
		return type_;
	}

	public RewardInfo GetRemoveCostInfo() {
		return removeCostInfo_;
	}
	public int GetInitUnLockLevel() {
		return initUnLockLv_;
	}
	/// <summary>
	/// Keys are the reversed row indices from InitMapInfo.
	/// </summary>
	public Dictionary<int,int[]> GetMap() {
		return mMapInfo;
	}

	public string GetLandType() {
		return type_;
	}
	public string GetName() {
		return name_;
	}
	public string GetDesc() {
		return desc_;
	}
	public int GetBuildingType() {
		return buildingType_;
	}
	public int GetCanUpgrade() {
		return canUpgrade_;
	}
	public string GetFunctionDesc() {
		return functionDesc_;
	}
	public RewardInfo GetCostInfo() {
		return costInfo_;
	}
	public int GetLandCol() {
		return col_;
	}
	public int GetLandRow() {
		return row_;
	}


	public JsonValue GetLandData() {
		return mLandData;
	}
	public bool GetIsOpen() {
		// Any positive isOpen value counts as open.
		return isOpen_ > 0 ? true : false;
	}
}
