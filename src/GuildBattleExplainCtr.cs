/*
 * Fills a static guild battle explanation panel in Awake with localized step texts, five point
 * entries and three buff entries. Create only instantiates the prefab, so all text is set when
 * Unity wakes the component. Point and buff entries come from the guild war fort info list. Fort
 * type 1 entries are matched by level, and type 2 entries by buff type. Any slot with no matching
 * fort has its labels cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildBattleExplainCtr : MonoBehaviour
{
    private const string GUI_PATH = "GuildBattleExplainPanel";
    public UILabel title;
    public UILabel step1; public UILabel step1Lab;
    public UILabel step2; public UILabel step2Lab; public UILabel step2Lab1; public UILabel step2Lab2;
    public UILabel step3; public UILabel step3Lab;

    /// <summary>
    /// The loops in Awake index 5 names and points and 3 buffs, so each slot must be assigned a
    /// label in the inspector.
    /// </summary>
    public UILabel[] names = new UILabel[5];

    public UILabel[] pointNames = new UILabel[5];
    public UILabel[] pointDes = new UILabel[5];

    public UILabel[] buffNames = new UILabel[3];
    public UILabel[] buffDes = new UILabel[3];
    public UILabel[] buffDes1 = new UILabel[3];

    public static void Create()
    {
        GameObject gameUi = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
    }   

    public void Awake()
    {
        List<GuildWarFortInfo> fortInfos = Base.GuildManager.GetInstance().GetGuildWarFortInfos();

        title.text = LanguageManager.GetInstance().GetText("g_b_e_title");
        step1.text = LanguageManager.GetInstance().GetText("g_b_e_s_1"); step1Lab.text = LanguageManager.GetInstance().GetText("g_b_e_s_2");
        step2.text = LanguageManager.GetInstance().GetText("g_b_e_s_3"); step2Lab.text = LanguageManager.GetInstance().GetText("g_b_e_s_4");
        step2Lab1.text = LanguageManager.GetInstance().GetText("g_b_e_s_5"); step2Lab2.text = LanguageManager.GetInstance().GetText("g_b_e_s_6");
        step3.text = LanguageManager.GetInstance().GetText("g_b_e_s_7"); step3Lab.text = LanguageManager.GetInstance().GetText("g_b_e_s_8");

        for (int i = 0; i < 5; i++)
        {
            // Uses the keys g_b_buff_1 through g_b_buff_5.
            names[i].text = LanguageManager.GetInstance().GetText("g_b_buff_" + (i + 1));
        }

        for (int i = 0; i < 5; i++)
        {
            // Point slot i shows the type 1 fort whose level is i + 1, so levels 1 to 5 fill slots
            // 0 to 4.
            GuildWarFortInfo config = fortInfos.Find(c => c.type_ == 1 && c.level_ == i + 1);
            if (config != null)
            {
                pointNames[i].text = LanguageManager.GetInstance().GetText(config.name_);
                // The localized g_b_r_s pattern is filled with produceNum_ as argument 0 and
                // produceRate_ as argument 1.
                pointDes[i].text = string.Format(LanguageManager.GetInstance().GetText("g_b_r_s"), config.produceNum_, config.produceRate_);
            }
            else
            {
                pointNames[i].text = string.Empty;
                pointDes[i].text = string.Empty;
            }
        }

        for (int i = 0; i < 3; i++)
        {
            // Buff slot i shows the type 2 fort whose buffType_ is i + 1.
            GuildWarFortInfo config = fortInfos.Find(c => c.type_ == 2 && c.buffType_ == i + 1);
            if (config != null)
            {
                buffNames[i].text = LanguageManager.GetInstance().GetText(config.name_);
                buffDes[i].text = string.Format(LanguageManager.GetInstance().GetText("g_b_r_s"), config.produceNum_, config.produceRate_);
                if (!config.strengthenInfo_.IsNull())
                {
                    foreach (string key in config.strengthenInfo_.GetKeys())
                    {
                        // Each key replaces the whole label text, wrapped in NGUI color tags, so
                        // the label keeps the line for the last key enumerated.
                        buffDes1[i].text = "[D2C1A6FF]" + LanguageManager.GetInstance().GetText("battle_prop_" + key) + ": [7FE223FF] +" + BattleExtraProp.JudgeRate(config.strengthenInfo_.Get(key).GetString(), key) + "[-][-]";
                    }
                }
                else
                {
                    buffDes1[i].text = string.Empty;
                }
            }
            else
            {
                buffNames[i].text = string.Empty;
                buffDes[i].text = string.Empty;
                buffDes1[i].text = string.Empty;
            }
        }
    }
}
