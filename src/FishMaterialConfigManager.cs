/*
 * Keeps a per-player material log: a JSON object mapping material id strings to counts at the
 * player's material log path, read from and written to the file on each call. AddMaterial adds one
 * to an id's count. GetData returns the positive counts as a dictionary for the result panel.
 * InitConfig and LoadConfig run the named-key counters of FishMaterialRewardConfig, which share
 * the same file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VoidFuncType = SystemDelegate.VoidFuncType;

public class FishMaterialConfigManager : MonoBehaviour {
    private static string MATERIAL_CONFIG_PATH = "GameConfigMaterial";

    /// <summary>
    /// Set by Awake; the latest instance wins.
    /// </summary>
    private static FishMaterialConfigManager instance_;

    private Dictionary<int, int> materialCountMap_ = new Dictionary<int, int>();

    private Dictionary<RewardInfo,int> materialInfoMap_ = new Dictionary<RewardInfo,int>();

    private FishMaterialRewardConfig materialConfig_ = new FishMaterialRewardConfig();

    void Awake() {
        if (instance_!=null) {
            BJDebug.Log("twice");
        }
        instance_ = this;
    }

    public static FishMaterialConfigManager GetInstance() {
        return instance_;
    }

    /// <summary>
    /// Resets the log through FishMaterialRewardConfig.Init, which writes all nine counters as
    /// zero.
    /// </summary>
    public void InitConfig() {
        JsonValue materialConfig = BJUtility.LoadJsonConfig(MATERIAL_CONFIG_PATH).Get("root");
        FishMaterialRewardConfig info = new FishMaterialRewardConfig();//创建材料奖励配置
        info.Init();//初始化材料奖励配置

    }

    public void LoadConfig() {
        JsonValue materialConfig = BJUtility.LoadJsonConfig(MATERIAL_CONFIG_PATH).Get("root");
        FishMaterialRewardConfig info = new FishMaterialRewardConfig();//创建材料奖励配置
        info.Load();//从文件读取材料奖励配置
    }

    /// <summary>
    /// Overwrites the log with an empty object.
    /// </summary>
    public void SetMaterialNull() {
        JsonValue json = new JsonValue();

        BJUtility.WriteJsonToFile(json, GlobalConfig.GetMaterialLogPath(PlayerInfo.GetInstance().GetGpId()));

    }

    /// <summary>
    /// Reads the file twice, once here and once in GetMaterialCountByType, then writes the count
    /// plus one under the id's string key. Example: a stored "7": 2 becomes "7": 3.
    /// </summary>
    public void AddMaterial(int materialId) {
        JsonValue json = BJUtility.ReadJsonFromFile(GlobalConfig.GetMaterialLogPath(PlayerInfo.GetInstance().GetGpId()));
        int count = GetMaterialCountByType(materialId);
        string id = materialId+string.Empty;
        json.Add(id, count+1);
        BJUtility.WriteJsonToFile(json, GlobalConfig.GetMaterialLogPath(PlayerInfo.GetInstance().GetGpId()));
    }

    public void AddMaterialInfo(RewardInfo info) {
        JsonValue json = BJUtility.ReadJsonFromFile(GlobalConfig.GetMaterialLogPath(PlayerInfo.GetInstance().GetGpId()));
        BJUtility.WriteJsonToFile(json, GlobalConfig.GetMaterialLogPath(PlayerInfo.GetInstance().GetGpId()));
    }

    public int GetMaterialCountByType(int materialId) {
        JsonValue json = BJUtility.ReadJsonFromFile(GlobalConfig.GetMaterialLogPath(PlayerInfo.GetInstance().GetGpId()));
        string id = materialId + string.Empty;
        return json.Get(id).GetInt();
    }

    public Dictionary<RewardInfo, int> GetRewardInfo() {
        JsonValue infoList = BJUtility.ReadJsonFromFile(GlobalConfig.GetMaterialLogPath(PlayerInfo.GetInstance().GetGpId()));
        if (infoList == null || infoList.IsNull()) {
            return null;
        }
        for (int i = 0; i < infoList.GetLength(); i++) {
        }
        return materialInfoMap_;
    }

    public Dictionary<int, int> GetData() {
        // Refills and returns the same dictionary on each call, so an earlier result changes too;
        // returns null when the file reads as null.
        materialCountMap_.Clear();

        JsonValue json = BJUtility.ReadJsonFromFile(GlobalConfig.GetMaterialLogPath(PlayerInfo.GetInstance().GetGpId()));
        BJDebug.Log(PlayerInfo.GetInstance().GetGpId());
        if (json == null || json.IsNull()) {
            return null;
        }
        string[] rootKey = new string[json.GetLength()];
        rootKey = json.GetKeys();

        //if the material not zero, return the dictionary
        for (int i = 0; i < json.GetLength(); i++) {
            // Keys that are not integers, such as the named keys FishMaterialRewardConfig.Save
            // writes, make int.Parse throw; the catch logs and skips that entry, and the rest are
            // still read.
            if (json.Get(rootKey[i]).GetInt() > 0) {
                try {
                    materialCountMap_.Add(int.Parse(rootKey[i]), json.Get(rootKey[i]).GetInt());
                }
                catch (Exception) {
                    BJDebug.LogError("这里的逻辑可能有问题，要检查，没问题的话记得把这个log删掉");
                }
            }
        }
        return materialCountMap_;
    }

}
