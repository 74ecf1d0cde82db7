using UnityEngine;

/// <summary>
/// The fishing tip panel; the result kind shows the session's score and the coin change, and its
/// confirm goes back to the main scene.
/// </summary>
public class FishTipPanelController : MonoBehaviour
{
    public enum panelType
    {
        result,
    }

    private const string GUI_PATH = "Fish/GUI/FishTipPanel";

    public UILabel scoreLab;
    public UILabel coinLab;
    public GameObject confirmBtn;

    public static FishTipPanelController Create(int score, int coin, panelType type)
    {
        GameObject gui = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
        if (gui == null)
            return null;
        FishTipPanelController ctrl = gui.GetComponent<FishTipPanelController>();
        ctrl.scoreLab.text = score.ToString();
        ctrl.coinLab.text = coin.ToString();
        UIEventListener.Get(ctrl.confirmBtn).onClick = delegate { FishScene.BackToMainScene(gui); };
        return ctrl;
    }
}
