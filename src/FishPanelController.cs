using UnityEngine;

/// <summary>
/// The fishing screen's panel: the time left and the coins won.
/// </summary>
public class FishPanelController : MonoBehaviour
{
    public UILabel timeLab;
    public UILabel coinLab;

    public void StartGame()
    {
        coinLab.text = FishManager.GetInstance().GetFishInfo().GetScore().ToString();
        AssignTime();
    }

    public void AssignTime()
    {
        timeLab.text = FishManager.GetInstance().GetRemainTime().ToString();
    }

    public void AddCoin(int oldCoin, int addCoin)
    {
        coinLab.text = (oldCoin + addCoin).ToString();
    }
}
