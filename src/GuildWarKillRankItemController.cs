/*
 * Fills one row of the guild war kill ranking from a JSON entry: rank, player name, guild name,
 * level and kill count. Create clones the prefab, activates it and runs Init.
 */
using UnityEngine;

public class GuildWarKillRankItemController : MonoBehaviour
{
    public UILabel   rankNum1;

    public UILabel RankNum;
    public UISprite rankSprite;//1,2,3 排名图标

    public UILabel PlayerName;
    public UILabel PlayerGuildName;
    public UILabel PlayerLevel;


    public UILabel KillCountLab;
    public UILabel KillCountValue;

    public KnapsackIconView iconView;



    public static GuildWarKillRankItemController Create(GameObject parent, GameObject Prefab, JsonValue json)
    {
        GameObject go = NGUITools.AddChild(parent, Prefab);
        go.SetActive(true);
        GuildWarKillRankItemController g = go.GetComponent<GuildWarKillRankItemController>();
        g.Init(json);
        return g;
    }

    public void Init(JsonValue json)
    {
        int rank = json.Get("rank").GetInt();

        // Ranks 1 to 3 show a medal sprite and hide both number labels, so rank 2 shows
        // "j_jiangli_top02".
        if (rank == 1)
        {
            rankSprite.gameObject.SetActive(true);
            rankSprite.spriteName = "j_jiangli_top01";
            RankNum.gameObject.SetActive(false);
            rankNum1.gameObject.SetActive(false);
        }
        else if (rank == 2)
        {
            rankSprite.gameObject.SetActive(true);
            rankSprite.spriteName = "j_jiangli_top02";
            RankNum.gameObject.SetActive(false);
            rankNum1.gameObject.SetActive(false);
        }
        else if (rank == 3)
        {
            rankSprite.gameObject.SetActive(true);
            rankSprite.spriteName = "j_jiangli_top03";
            RankNum.gameObject.SetActive(false);
            rankNum1.gameObject.SetActive(false);
        }
        else
        {
            // From rank 4 on the medal is hidden and the number labels are shown with the rank.
            rankSprite.gameObject.SetActive(false);
            rankSprite.spriteName = "j_jaingli_top01";
         
            RankNum.gameObject.SetActive(true);
            rankNum1.gameObject.SetActive(true);
            RankNum.text = rank.ToString();
            rankNum1.text = rank.ToString();
            
        }

        // Level 30 shows as "LV.30".
        PlayerLevel.text = "LV." + json.Get("level").GetInt();
        PlayerName.text = json.Get("name").GetString();
        // The guild name is read from the "socityName" key as it is spelled in the data.
        PlayerGuildName.text = json.Get("socityName").GetString();

        KillCountLab.text = LanguageManager.GetInstance().GetText("g_b_kill_lab");
        // The kill count is read with GetString and shown as-is, unlike the level, which is read
        // as an int.
        KillCountValue.text = json.Get("num").GetString();

    }
}
