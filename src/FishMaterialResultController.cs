using UnityEngine;

/// <summary>
/// The material fishing's result panel: the session's score and the materials it caught, each a
/// copy of preItem in the grid; confirm goes back to the main scene. Create shows the materials the
/// local material log counted, CreateByReward the given rewards.
/// </summary>
public class FishMaterialResultController : MonoBehaviour {
    private static string GUI_PATH = "Fish/GUI/FishMaterialResultPanel";

    public UILabel scoreTxt;

    public UIGrid grid;

    public GameObject preItem;

    public UILabel titleTxt;

    public UILabel confirmTxt;

    bool isSweep_ = false;

	public static FishMaterialResultController Create(int score){
        JsonValue materials = JsonValue.Array();
        foreach (System.Collections.Generic.KeyValuePair<int, int> pair in FishMaterialConfigManager.GetInstance().GetData()) {
            JsonValue item = JsonValue.Object();
            item.Add("type", pair.Key);
            item.Add("num", pair.Value);
            materials.Add(item);
        }
        return CreateByReward(score, RewardInfo.CreateRewardInfo(materials));
    }

    public static FishMaterialResultController CreateByReward(int score, RewardInfo rewardInfo) {
        GameObject gui = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
        FishMaterialResultController ctrl = gui.GetComponent<FishMaterialResultController>();
        ctrl.scoreTxt.text = score.ToString();
        foreach (KnapsackItem item in rewardInfo.GetItems()) {
            GameObject go = NGUITools.AddChild(ctrl.grid.gameObject, ctrl.preItem);
            go.SetActive(true);
            BaseBehavior.GetControllerObj<KnapsackItemController>(go).Refresh(item, true);
        }
        ctrl.grid.Reposition();
        UIEventListener.Get(ctrl.confirmTxt.gameObject).onClick = delegate { FishScene.BackToMainScene(gui); };
        return ctrl;
    }
}
