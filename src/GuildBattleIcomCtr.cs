/*
 * Shows a unit icon with level, stars, health bar and a dead marker. Create clones a template
 * under a parent and refreshes it in one step. Every optional widget is skipped when it is
 * unassigned, but deadObj must be set.
 */
using UnityEngine;

public class GuildBattleIcomCtr : MonoBehaviour {

    public UILabel _lvLabel;
    public UILabel _starLabel;
    public KnapsackIconView _iconVeiw;
    public UISlider _hpSlider;
    public GameObject deadObj;
    public static GuildBattleIcomCtr Create(GameObject preItem, GameObject parent, int unitId, int level, int runesLevel, int star, float percent)
    {
        GameObject obj = NGUITools.AddChild(parent, preItem);
        // Activated so the clone shows even when the template object is inactive.
        obj.SetActive(true);

        GuildBattleIcomCtr ctr = obj.GetComponent<GuildBattleIcomCtr>();
        ctr.Refresh(unitId, level, runesLevel, star, percent);

        return ctr;
    }

    private void Refresh(int unitId, int level, int runesLevel, int star, float percent)
    {
        if (_lvLabel != null)
        {
            _lvLabel.text = level.ToString();
        }

        if (_starLabel != null)
        {
            _starLabel.text = BJUtility.CreateQualityStarMini(star);
        }

        if (_iconVeiw != null)
        {
            _iconVeiw.Refresh(unitId, runesLevel, false);
        }

        if(_hpSlider != null)
        {
            _hpSlider.value = percent;
        }

        // A percent of zero or below counts as dead, so a unit at 0 health shows the dead marker.
        SetDied(percent <= 0);
    }

    public void SetDied(bool isDied)
    {
        deadObj.SetActive(isDied);
    }
}
