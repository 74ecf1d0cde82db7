/*
 * One battle record row. Init reads a result flag, cell coordinates, a timestamp and an enemy
 * society id from the record. It finds the matching map cell through the panel and fills either
 * the win or the loss layout. Clicking the row sends the map view to that cell via OnGo.
 */
using UnityEngine;
using SimpleJSON;
using System;
using System.Collections.Generic;

public class GuildWarRecordItem : MonoBehaviour
{
    public GameObject Lose;
    public GameObject Win;
    
    public UILabel winTitle;
    public UILabel loseTitle;

    public UILabel winTime;
    public UILabel loseTime;

    public UILabel content;
    public UILabel name;
    public UILabel strongHoldName;

    public UILabel content1;


    GuildWarItem mItem;
    int x;
    int y;
    string sId = string.Empty;
    public void Init(JsonValue recordJson, Dictionary<string, string> names,GuildWarPanelController ctr)
    {
        UIEventListener.Get(gameObject).onClick = OnGo;
        // An o value of 1 is a win; any other value is a loss.
        bool isWin = recordJson.Get("o").GetInt() == 1;
        x = recordJson.Get("x").GetInt();
        y = recordJson.Get("y").GetInt();
        long dataLong = recordJson.Get("c").GetLong();
        // c is seconds since the epoch shifted by the server time zone, shown as HH:mm.
        DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(Base.ActivityDataManager.instance.NetTimeZone).AddSeconds(dataLong);
        sId = recordJson.Get("esid").GetString();


        Lose.SetActive(!isWin);
        Win.SetActive(isWin);

        // x is the column and y the row, so with row 12 a record at x 3, y 2 maps to index 27.
        mItem = ctr.GetGuildWarItemByIndex(y * ctr.row + x);
        if (isWin)
        {
            winTitle.text = LanguageManager.GetInstance().GetText("g_b_o_l");
            winTime.text = time.ToString("HH:mm");
            content.text = LanguageManager.GetInstance().GetText("g_b_o_c");
            name.text = string.Empty;
            strongHoldName.text = LanguageManager.GetInstance().GetText(mItem.mInfo.name_);
            content1.text = string.Empty;
        }
        else
        {
            loseTitle.text = LanguageManager.GetInstance().GetText("g_b_d_l");
            loseTime.text = time.ToString("HH:mm");
            content.text = LanguageManager.GetInstance().GetText("g_b_d_c");
            // The enemy name comes from names keyed by esid; an unknown id leaves the label blank.
            if (names.ContainsKey(sId))
            {
                name.text = names[sId];
            }
            else
            {
                name.text = string.Empty;
            }
            strongHoldName.text = LanguageManager.GetInstance().GetText(mItem.mInfo.name_);
            content1.text = LanguageManager.GetInstance().GetText("g_b_d_t");
        }

    }
    void OnGo(GameObject go)
    {
        // Uses the cell found in Init and hands the move to it.
        mItem.OnlyGo();
    }
}
