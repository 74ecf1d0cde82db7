/*
 * Singleton store for fashion data: four static config tables, plus the player's owned fashions
 * keyed by fashion id. The constructor clears the previous instance before replacing it. Init then
 * registers listeners and loads one table per coroutine step, so lookups are complete only after
 * Init has run to the end. Owned entries arrive from the player-info event or from the add event.
 * Queries combine them with the fashion config, which gives each fashion's type, and with the
 * hero's worn list to tell what is dressed, what is owned and which types need a notice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SystemDelegate;
using EventNotificationCenterNamespace;

namespace Base{ public class FashionManager:IBaseManager
{

    private static string FASHION_CONFIG_PATH = "GameConfigFashion";
    private static string FASHION_LV_CONFIG_PATH = "GameConfigFashionLevel";
    private static string FASHION_EXTRA_CONFIG_PATH = "GameConfigFashionExtra";
    private static string FASHION_GROUP_CONFIG_PATH = "GameConfigFashionGroup";

    /// <summary>
    /// Static reference returned by GetInstance; each constructor call swaps it for the new object.
    /// </summary>
    private static FashionManager mInstance;

    private Dictionary<int,FashionConfig> mFashionConfigMap = new Dictionary<int, FashionConfig> ();
    /// <summary>
    /// Level configs grouped by type; each value groups them further by quality and then by level,
    /// the chain that GetLvConfig walks.
    /// </summary>
    private Dictionary<int,FashionLvQualityMap> mFashionTypeQuaLvConfigMap = new Dictionary<int, FashionLvQualityMap>();
    /// <summary>
    /// Extra configs grouped by fashion id; each value is keyed by unlock level, as GetExtraConfig
    /// reads it.
    /// </summary>
    private Dictionary<int,FashionExtraUnlockMap> mFashionExtraConfigMap = new Dictionary<int, FashionExtraUnlockMap>();
	private Dictionary<int,FashionGroupConfig> mFashionGroupMap = new Dictionary<int, FashionGroupConfig> ();

    /// <summary>
    /// Owned fashions keyed by id, filled from the network payload and the add event; Clear does
    /// not empty it.
    /// </summary>
    private Dictionary<int,FashionInfo> mInfoMap = new Dictionary<int,FashionInfo>();

    public FashionManager(LSharpBehavior behavior)
    {
        if (mInstance != null) {
            // The old instance's listeners and monitor registration are removed before it is
            // replaced, so these events are not handled by two managers.
            mInstance.Clear ();
        }
        mInstance = this;
    }
    
    public void Clear()
    {
        MonitorManager.GetInstance().Remove(this);
        EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info",NetLoadInfo);
        EventNotificationCenter.GetInstance().RemoveListener<int>("fashion_add_event",AddFashion);
		EventNotificationCenter.GetInstance ().RemoveListener ("TASK_INIT", RefreshNotify);
        mFashionConfigMap.Clear ();
        mFashionTypeQuaLvConfigMap.Clear ();
        mFashionExtraConfigMap.Clear ();
		mFashionGroupMap.Clear ();
    }
    
    public static FashionManager GetInstance()
    {
        return mInstance; 
    }
    
    public IEnumerator Init()
    {
        MonitorManager.GetInstance().Add(this);

        EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info",NetLoadInfo);
        EventNotificationCenter.GetInstance().AddListener<int>("fashion_add_event",AddFashion);
		EventNotificationCenter.GetInstance ().AddListener ("TASK_INIT", RefreshNotify);

		InitFashionConfig ();
        // Each yield hands control back to the coroutine runner between table loads, spreading the
        // loading over several steps.
        yield return 1;
        InitFashionLvConfig ();
        yield return 1;
        InitFashionExtraConfig ();
        yield return 1;
		InitFashionGroupConfig ();
		yield return 1;
    }

    public void NetLoadInfo(JsonValue json){
        JsonValue fashions = json.Get ("fashionInfo");
        // Each element of fashionInfo becomes a FashionInfo stored under its id. A repeated id
        // overwrites the earlier entry, and entries absent from this payload stay in the map.
        for (int i = 0; i < fashions.GetLength (); i++) {
            FashionInfo fashion = new FashionInfo (fashions.Get (i));
            mInfoMap [fashion.GetId ()] = fashion;
        }
    }

    public void UpdateFashionInfo(FashionInfo info){
        mInfoMap [info.GetId()] = info;
    }

    public void RefreshNotify(){
        GetNotifys ();
    }

	/// <summary>
	/// Collects the type of every owned fashion that has a config, but only when the hero wears
	/// nothing of that type. A type is added once per owned fashion: owning ids 5 and 6 of type 2,
	/// with nothing of type 2 worn, returns [2, 2].
	/// </summary>
	public List<int> GetNotifys(){
		List<int> types = new List<int> ();
        foreach(int id in mInfoMap.Keys){
            FashionConfig config = GetFashionConfig(id);
            if(config!=null) {
                int type = config.GetType ();
                if (GetDressId (type) <= 0) {
					types.Add(type);
				}
			}
		}
		// The notice flag is true exactly when at least one type was collected.
		EventNotificationCenter.GetInstance ().Broadcast<int,bool>("notif_ui", 10099, types.Count > 0);
		return types;
	}

    public FashionInfo GetFashionInfo(int id){
        if (mInfoMap.ContainsKey (id)) {
            return mInfoMap[id];
        }
        return null;
    }

    public Dictionary<int,FashionInfo> GetFashionInfoMap(){
        return mInfoMap;
    }

    public List<int> GetPackIds(int type){
        // The keys are copied first; owned ids with no config are left out of the result.
        List<int> ids = new List<int>(GetFashionInfoMap().Keys);
        List<int> cur = new List<int> ();
        for (int i = 0; i < ids.Count; i++) {
            FashionConfig config = GetFashionConfig(ids[i]);
            if(config!=null&&config.GetType()==type){
                cur.Add(ids[i]);
            }
		}
		return cur;
	}

    /// <summary>
    /// 人物穿戴皮肤的id
    /// </summary>
    public int GetDressId(int type){
        
		// Walks the hero's worn fashion ids in order and returns the id of the first one whose
		// config type matches. A result of 0 means nothing of that type is worn, which GetNotifys
		// and the panel treat as undressed.
		List< int > FashionIds = HeroManager.GetInstance().GetHeroInfo().GetFashions();
        for (int i = 0; i < FashionIds.Count; i++) {
            FashionConfig config = GetFashionConfig(FashionIds[i]);
            if (config != null&&config.GetType()==type) {
                return config.GetId();
            }
        }
        return 0;
    }
    public void AddFashion(int id){
        // Stores a FashionInfo built from the id and a type of 1, overwriting any existing entry,
        // then recomputes the notices.
        int type = 1;
        FashionInfo info = new FashionInfo (id, type);
        mInfoMap [id] = info;
        RefreshNotify ();
    }

    public bool HasFashion(int type){
        // True as soon as any owned fashion's config has the given type; owned ids with no config
        // are ignored.
        foreach(KeyValuePair<int,FashionInfo> kv in mInfoMap){
            FashionConfig config = GetFashionConfig(kv.Key);
            if(config!=null&&config.GetType ()==type){
                return true;
            }
        }
        return false;
    }

    private void InitFashionConfig() {
        RootEntity<List<FashionConfig>> entity = BenzDataManager.GetInstance ().LoadConfig<RootEntity<List<FashionConfig>>> (FASHION_CONFIG_PATH);
        List<FashionConfig> array = entity.root;
        if (array != null) {
            for (int i = 0; i < array.Count; i++) {
                FashionConfig config = array [i];
                // A later row with the same id replaces the earlier one.
                mFashionConfigMap [config.GetId ()] = config;
            }
        }
    }

    public FashionConfig GetFashionConfig(int id) {
        if (mFashionConfigMap.ContainsKey (id)) {
            return mFashionConfigMap[id];
        }
        return null;
    }

    private void InitFashionLvConfig()
    {
        RootEntity<List<FashionLevelConfig>> entity = BenzDataManager.GetInstance ().LoadConfig<RootEntity<List<FashionLevelConfig>>> (FASHION_LV_CONFIG_PATH);
        List<FashionLevelConfig> array = entity.root;
        if (array != null) {
            for (int i = 0; i < array.Count; i++) {
                FashionLevelConfig config = array[i];
                config.Init ();
                // Rows of the same type share one FashionLvQualityMap; the first row of a type
                // creates it.
                if (mFashionTypeQuaLvConfigMap.ContainsKey (config.type)) {
                    mFashionTypeQuaLvConfigMap [config.type].PutLvQualityMap (config);
                } else {
                    FashionLvQualityMap lvQua = new FashionLvQualityMap();
                    lvQua.PutLvQualityMap(config);
                    mFashionTypeQuaLvConfigMap[config.type] = lvQua;
                }
            }
        }
    }

    public Dictionary<int,FashionLvQualityMap> GetTypeLvQualityMap(){
        return mFashionTypeQuaLvConfigMap;
    }

    public Dictionary<int,FashionLvMap> GetQuaLvConfigMap(int type){
        if (mFashionTypeQuaLvConfigMap.ContainsKey (type)) {
            FashionLvQualityMap map = mFashionTypeQuaLvConfigMap[type];
            if(map!=null){
                return map.GetLvQuaMap();
            }
        }
        // A missing type yields a new empty dictionary rather than null, so callers can iterate at
        // once. GetLvConfigMap and GetUnlockMap do the same, while the single-item getters return
        // null.
        return new Dictionary<int, FashionLvMap>();
    }

    public Dictionary<int,FashionLevelConfig> GetLvConfigMap(int type,int qua){
        if (mFashionTypeQuaLvConfigMap.ContainsKey (type)) {
            FashionLvQualityMap map = mFashionTypeQuaLvConfigMap[type];
            if(map!=null){
                FashionLvMap lvMap = map.GetLvMap(qua);
                if(lvMap!=null){
                    return lvMap.GetMap();
                }
            }
        }
        return new Dictionary<int,FashionLevelConfig>();
    }

    public FashionLevelConfig GetLvConfig(int type,int qua,int lv){
        if (mFashionTypeQuaLvConfigMap.ContainsKey (type)) {
            FashionLvQualityMap map = mFashionTypeQuaLvConfigMap[type];
            if(map!=null){
                FashionLvMap lvMap = map.GetLvMap(qua);
                if(lvMap!=null){
                    return lvMap.GetConfig(lv);
                }
            }
        }
        return null;
    }


    private void InitFashionExtraConfig(){
        RootEntity<List<FashionExtraConfig>> entity = BenzDataManager.GetInstance ().LoadConfig<RootEntity<List<FashionExtraConfig>>> (FASHION_EXTRA_CONFIG_PATH);
        List<FashionExtraConfig> array = entity.root;
        if (array != null) {
            for (int i = 0; i < array.Count; i++) {
                FashionExtraConfig config = array[i];
                config.Init ();
                // Rows sharing a fashion id go into one FashionExtraUnlockMap, which the first
                // such row creates.
                if (mFashionExtraConfigMap.ContainsKey (config.id)) {
                    mFashionExtraConfigMap [config.id].PutUnlockMap (config);
                } else {
                    FashionExtraUnlockMap unlockMap = new FashionExtraUnlockMap();
                    unlockMap.PutUnlockMap(config);
                    mFashionExtraConfigMap[config.id] = unlockMap;
                }
            }
        }
    }

    public Dictionary<int,FashionExtraConfig> GetUnlockMap(int id){
        if (mFashionExtraConfigMap.ContainsKey(id)) {
            return mFashionExtraConfigMap[id].GetUnlockMap();
        }
        return new Dictionary<int, FashionExtraConfig>();
    }

    public FashionExtraConfig GetExtraConfig(int id,int unlockLv){
        if (mFashionExtraConfigMap.ContainsKey(id)) {
            FashionExtraUnlockMap map = mFashionExtraConfigMap[id];
            if(map.GetUnlockMap().ContainsKey(unlockLv)){
                return map.GetUnlockMap()[unlockLv];
            }
        }
        return null;
    }

	/// <summary>
	/// 用于皮肤分组
	/// </summary>
	private void InitFashionGroupConfig() {
		RootEntity<List<FashionGroupConfig>> entity = BenzDataManager.GetInstance ().LoadConfig<RootEntity<List<FashionGroupConfig>>> (FASHION_GROUP_CONFIG_PATH);
		List<FashionGroupConfig> array = entity.root;
		if (array != null) {
			for (int i = 0; i < array.Count; i++) {
				FashionGroupConfig config = array [i];
				config.Init ();
				// Unlike the other tables, here the first row for an id wins and later duplicates
				// are skipped.
				if(!mFashionGroupMap.ContainsKey(config.id)){
					mFashionGroupMap [config.id] = config;
				}
			}
		}
	}

	public FashionGroupConfig GetGruopConfig(int id){
		if (mFashionGroupMap.ContainsKey (id)) {
			return mFashionGroupMap[id];
		}
		return null;
	}

	/// <summary>
	/// Gets the gruop map 这个没有具体的等级数据的逻辑
	/// </summary>
	public Dictionary<int,FashionGroupConfig> GetGruopMap() {
		return mFashionGroupMap;
	}
	
}} 
