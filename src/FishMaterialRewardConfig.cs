/*
 * Holds nine material counters and saves them as one JSON object with fixed named keys to the
 * player's material log path. Init zeroes and saves them, and Load reads them back.
 * SetMaterialCount changes one counter and saves all nine at once. GetMaterialCount and
 * SetMaterialCount map ShopPropsType values to counters; other types read as 0 and change nothing,
 * though SetMaterialCount still saves.
 */
using UnityEngine;

public class FishMaterialRewardConfig{

    private int petEgg_ = 0;
    private int advancedPetEgg_ = 0;
    private int petFood_ = 0;
    private int petGemFood_ = 0;
    private int petAdvancedFood_ = 0;
    private int treasureMap1_ = 0;
    private int treasureMap2_ = 0;
    private int treasureMap3_ = 0;
    private int treasureMap4_ = 0;

    /// <summary>
    /// The last object Save built. It stays null until the first Save, so after only Load,
    /// GetRewardInfoJson returns null.
    /// </summary>
    private JsonValue resultJson;

    /// <summary>
    /// Called by FishManager.StartGame, so a new session begins with all counts at zero on disk.
    /// </summary>
    public void Init() {
        petEgg_ = 0;
        advancedPetEgg_ = 0;
        petFood_ = 0;
        petGemFood_ = 0;
        petAdvancedFood_ = 0;
        treasureMap1_ = 0;
        treasureMap2_ = 0;
        treasureMap3_ = 0;
        treasureMap4_ = 0;

        Save();
    }

    public void Load() {
        JsonValue json = BJUtility.ReadJsonFromFile(GlobalConfig.GetMaterialLogPath(PlayerInfo.GetInstance().GetGpId()));
        // With no file data, the counters keep their current values and nothing is written.
        if (json == null || json.IsNull()) {
            json = new JsonValue();
            json.Add("id", "sfsfsfsfeas");
        }
        else {
            #region delete

            // Reads the same named keys Save writes; keys written by
            // FishMaterialConfigManager.AddMaterial under numeric ids are not read here.
            petEgg_ = json.Get("PetEgg").GetInt();
            advancedPetEgg_ = json.Get("AdvancedPetEgg").GetInt();
            petFood_ = json.Get("PetFood").GetInt();
            petGemFood_ = json.Get("PetGemFood").GetInt();
            petAdvancedFood_ = json.Get("PetAdvancedFood").GetInt();
            treasureMap1_ = json.Get("TreasureMap1").GetInt();
            treasureMap2_ = json.Get("TreasureMap2").GetInt();
            treasureMap3_ = json.Get("TreasureMap3").GetInt();
            treasureMap4_ = json.Get("TreasureMap4").GetInt();

            #endregion
        }
        

    }

    /// <summary>
    /// Builds the object from these nine keys only; numeric id keys are not part of it.
    /// </summary>
    public void Save() {
        resultJson = new JsonValue();
        resultJson.Add("PetEgg", petEgg_);
        resultJson.Add("AdvancedPetEgg", advancedPetEgg_);
        resultJson.Add("PetFood", petFood_);
        resultJson.Add("PetGemFood", petGemFood_);
        resultJson.Add("PetAdvancedFood", petAdvancedFood_);
        resultJson.Add("TreasureMap1", treasureMap1_);
        resultJson.Add("TreasureMap2", treasureMap2_);
        resultJson.Add("TreasureMap3", treasureMap3_);
        resultJson.Add("TreasureMap4", treasureMap4_);

        BJUtility.WriteJsonToFile(resultJson, GlobalConfig.GetMaterialLogPath(PlayerInfo.GetInstance().GetGpId()));
    }

    public int GetPetEgg() {
        return petEgg_;
    }

    public int GetAdvancedPetEgg() {
        return advancedPetEgg_;
    }

    public int GetPetFood() {
        return petFood_;
    }

    public int GetPetGemFood() {
        return petGemFood_;
    }

    public int GetPetAdvancedFood() {
        return petAdvancedFood_;
    }

    public int GetTreasureMap1() {
        return treasureMap1_;
    }

    public int GetTreasureMap2() {
        return treasureMap2_;
    }

    public int GetTreasureMap3() {
        return treasureMap3_;
    }

    public int GetTreasureMap4() {
        return treasureMap4_;
    }

    //根据材料的类型获取材料的数量
    public int GetMaterialCount(int type) {
        // Types that match no case return 0.
        int tmpCount = 0;
        switch (type) {
            case (int)ShopPropsType.TYPE_PET_EGG:
                tmpCount = GetPetEgg();
                break;
            case (int)ShopPropsType.TYPE_ADVANCED_PET_EGG:
                tmpCount = GetAdvancedPetEgg();
                break;
            case (int)ShopPropsType.TYPE_PET_FOOD:
                tmpCount = GetPetFood();
                break;
            case (int)ShopPropsType.TYPE_ADVANCED_PET_FOOD:
                tmpCount = GetPetAdvancedFood();
                break;
            case (int)ShopPropsType.TYPE_GEM_PET_FOOD:
                tmpCount = GetPetGemFood();
                break;
            case (int)ShopPropsType.TYPE_TREASURE_MAP1:
                tmpCount = GetTreasureMap1();
                break;
            case (int)ShopPropsType.TYPE_TREASURE_MAP2:
                tmpCount = GetTreasureMap2();
                break;
            case (int)ShopPropsType.TYPE_TREASURE_MAP3:
                tmpCount = GetTreasureMap3();
                break;
            case (int)ShopPropsType.TYPE_TREASURE_MAP4:
                tmpCount = GetTreasureMap4();
                break;
        }
        return tmpCount;
    }

    //根据类型设置材料的数量
    public void SetMaterialCount(int type, int val) {
        // Types that match no case change no counter, but the file is still rewritten.
        switch (type) {
            case (int)ShopPropsType.TYPE_PET_EGG:
                petEgg_ = val;
                break;
            case (int)ShopPropsType.TYPE_ADVANCED_PET_EGG:
                advancedPetEgg_ = val;
                break;
            case (int)ShopPropsType.TYPE_PET_FOOD:
                petFood_ = val;
                break;
            case (int)ShopPropsType.TYPE_GEM_PET_FOOD:
                petGemFood_ = val;
                break;
            case (int)ShopPropsType.TYPE_ADVANCED_PET_FOOD:
                petAdvancedFood_ = val;
                break;
            case (int)ShopPropsType.TYPE_TREASURE_MAP1:
                treasureMap1_ = val;
                break;
            case (int)ShopPropsType.TYPE_TREASURE_MAP2:
                treasureMap2_ = val;
                break;
            case (int)ShopPropsType.TYPE_TREASURE_MAP3:
                treasureMap3_ = val;
                break;
            case (int)ShopPropsType.TYPE_TREASURE_MAP4:
                treasureMap4_ = val;
                break;
        }
        Save();
    }

    public JsonValue GetRewardInfoJson() {
        return resultJson;
    }
}
