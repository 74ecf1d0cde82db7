/*
 * Shows a guild battle panel loaded from an asset bundle, with one item per buff and one reward
 * box per score threshold, plus labels and a progress slider for activity score. Create
 * instantiates the prefab and hands it the main panel, and InitPanel then fills everything in a
 * fixed order. RefreshBuffs reads mainCtr.buffLevel, so mainCtr must be set first. CreateBox must
 * run before RefreshBox because it fills mBoxController. RefreshValue also calls back into the
 * main panel so its buff icons stay in step with this panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildBattleBuffPanelCtr : MonoBehaviour
{
    private const string GUI_PATH = "GuildBattleBuffPanel";
    public GameObject boxItem;
    public UISlider slider;
    public GameObject boxParent;
    public GameObject buffItem;
    public UIGrid buffParent;

    public UILabel totalActLab;
    public UILabel totalActVal;
    public UILabel remainActLab;
    public UILabel remianActVal;
    public UILabel tipLab;

    public GameObject closeBtn;
    public GameObject closeZone;

    /// <summary>
    /// Filled by CreateBox, one entry per box reward, in the order the reward dictionary
    /// enumerates.
    /// </summary>
    private GuildBattleActBoxCtr[] mBoxController;
    /// <summary>
    /// Filled on the first RefreshBuffs call and reused after that, one entry per guild battle
    /// buff.
    /// </summary>
    private GuildBattleBuffItemCtr[] mItemCtrs;

    public GuildBattleMainPanelCtr mainCtr;

    public static void Create(GuildBattleMainPanelCtr ctr)
    {
        GameObject gameUi = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
        GuildBattleBuffPanelCtr mBuffPanel = gameUi.GetComponent<GuildBattleBuffPanelCtr>();
        mBuffPanel.InitPanel(ctr);
    }


    private void InitPanel(GuildBattleMainPanelCtr ctr)
    {
        mainCtr = ctr;
        RefreshBuffs();
        CreateBox();
        RefreshValue();
        RefreshBox();
    }

    public void RefreshValue()
    {
        // The cast to float comes before the division, so the fill is fractional and not truncated
        // to 0 or 1; for example, a score of 300 against a maximum of 1000 gives 0.3.
        float value = (float)Base.GuildManager.GetInstance().GetGuildBattleBoxScore() / Base.GuildManager.GetInstance().GetActMaxInt();
        slider.value = value;
        totalActVal.text = Base.GuildManager.GetInstance().GetGuildBattleBoxScore().ToString();
        remianActVal.text = Base.GuildManager.GetInstance().GetGuildBattleActMaterial().ToString();

        // Uses mainCtr, so this must not run before InitPanel has set it.
        mainCtr.RefreshBuffIcons();
    }

    public void Awake()
    {
        tipLab.text = LanguageManager.GetInstance().GetText("g_b_buff_tip");
        totalActLab.text = LanguageManager.GetInstance().GetText("g_b_total_act_lab");
        remainActLab.text = LanguageManager.GetInstance().GetText("g_b_remain_lab");

        // Both the close zone and the close button end the panel through the same handler.
        UIEventListener.Get(closeZone).onClick = OnClose;
        UIEventListener.Get(closeBtn).onClick = OnClose;
    }

    private void OnClose(GameObject go)
    {
        this.gameObject.GetComponent<UIComponent>().End();
    }

    private void CreateBox()
    {
        int boxCount = Base.GuildManager.GetInstance().GetGuildBattleBoxReward().Count;
        // Five boxes fit the slider's base width, and each extra box adds 230 pixels; 7 boxes adds
        // 460.
        if (boxCount > 5)
        {
            slider.GetComponent<UISprite>().width += (boxCount - 5) * 230;
        }
        float maxScore = Base.GuildManager.GetInstance().GetActMaxInt() * 1f;
        // Gives pixels per score point across the slider's width less 4; with a width of 1004 and
        // a maximum of 1000, that is 1 pixel per point, which each box uses to place itself.
        float perPoint = (slider.GetComponent<UISprite>().width - 4) / maxScore;
        mBoxController = new GuildBattleActBoxCtr[Base.GuildManager.GetInstance().GetGuildBattleBoxReward().Count];
        int i = 0;
        foreach (KeyValuePair<int, GuildBattleRewardConfig> v in Base.GuildManager.GetInstance().GetGuildBattleBoxReward())
        {
            this.mBoxController[i] = GuildBattleActBoxCtr.Create(boxParent, boxItem, v.Key, perPoint);
            ++i;
        }
        // The template is hidden only after every clone is made, so the clones are not hidden
        // along with it.
        boxItem.SetActive(false);
    }

    public void RefreshBox()
    {
        // Needs CreateBox to have run first; before that mBoxController is null.
        for (int i = 0; i < mBoxController.Length; i++)
        {
            mBoxController[i].RefreshState();
        }
    }

    private void RefreshBuffs() {
        // The first call builds the items, and later calls only update them.
        if (mItemCtrs == null)
        {
            mItemCtrs = new GuildBattleBuffItemCtr[Base.GuildManager.GetInstance().GetGuildBattleBuffs().Count];
            int i = 0;
            foreach (int key in Base.GuildManager.GetInstance().GetGuildBattleBuffs().Keys)
            {
                // A buff with no level in mainCtr.buffLevel is shown at level 0.
                if (mainCtr.buffLevel.ContainsKey(key))
                {
                    mItemCtrs[i] = GuildBattleBuffItemCtr.Create(this, Base.GuildManager.GetInstance().GetGuildBuff(key, mainCtr.buffLevel[key]), buffParent.gameObject, buffItem);
                }
                else
                {
                    mItemCtrs[i] = GuildBattleBuffItemCtr.Create(this, Base.GuildManager.GetInstance().GetGuildBuff(key, 0), buffParent.gameObject, buffItem);
                }
                ++i;
            }
            buffItem.SetActive(false);
        }
        else
        {
            // Items are matched to keys by position in the enumeration, so this depends on the
            // buff dictionary keeping the same keys in the same order as when the items were
            // built.
            int i = 0;
            foreach (int key in Base.GuildManager.GetInstance().GetGuildBattleBuffs().Keys)
            {
                if (mainCtr.buffLevel.ContainsKey(key))
                {
                    mItemCtrs[i].RefreshConfig(Base.GuildManager.GetInstance().GetGuildBuff(key, mainCtr.buffLevel[key]));
                }
                else
                {
                    mItemCtrs[i].RefreshConfig(Base.GuildManager.GetInstance().GetGuildBuff(key, 0));
                }
                ++i;
            }
        }
    }
}
