/*
 * Binds one ranking table row: VIP level, player name and consumption amount, plus a medal icon
 * for ranks 1 to 3 or the rank number otherwise.
 */
using UnityEngine;

public class ConsumptionRankItemCtr : MonoBehaviour
{
    public GameObject firstIcon;
    public GameObject secondIcon;
    public GameObject thirdIcon;
    public UILabel rankLab;
    public UILabel rankLab1;
    public UILabel vipLab;
    public UILabel nameLab;
    public UILabel costLab;

    public void Init(ConsumptionRankInfo info) 
    {
        // A vip of 5, for example, gives "VIP5".
        vipLab.text = "VIP" + info.vip;
        nameLab.text = info.name;
        costLab.text = info.consumptionDiamon.ToString();
        if (info.startRank == 1)
        {
            firstIcon.SetActive(true);
            secondIcon.SetActive(false);
            thirdIcon.SetActive(false);
            rankLab.gameObject.SetActive(false);
        }
        else if (info.startRank == 2)
        {
            firstIcon.SetActive(false);
            secondIcon.SetActive(true);
            thirdIcon.SetActive(false);
            rankLab.gameObject.SetActive(false);
        }
        else if (info.startRank == 3)
        {
            firstIcon.SetActive(false);
            secondIcon.SetActive(false);
            thirdIcon.SetActive(true);
            rankLab.gameObject.SetActive(false);
        }
        else
        {
            firstIcon.SetActive(false);
            secondIcon.SetActive(false);
            thirdIcon.SetActive(false);
            rankLab.gameObject.SetActive(true);
            // Both labels get the number, but only rankLab's visibility is toggled, and rankLab1
            // keeps its previous text when the row shows ranks 1 to 3.
            rankLab.text = info.startRank.ToString();
            rankLab1.text = info.startRank.ToString();
        }
    }
}
