using UnityEngine;

/// <summary>
/// Both factories always return null, so callers get no panel object.
/// </summary>
public class FishMaterialResultController {
    private static string GUI_PATH = "Fish/GUI/FishMaterialResultPanel";

    public UILabel scoreTxt;

    public UIGrid grid;

    public GameObject preItem;

    public UILabel titleTxt;

    public UILabel confirmTxt;

    bool isSweep_ = false;

	public static FishMaterialResultController Create(int score){

        return null;
    }

    public static FishMaterialResultController CreateByReward(int score, RewardInfo rewardInfo) {
        return null;
    }
}
