using UnityEngine;

namespace Base
{
    /// <summary>
    /// The dispatch panel of the gold mines: the eidolons dispatched to the mine, the coins it
    /// makes an hour and holds, and the collect button; the arrows page through the player's mines.
    /// It opens on the player's first mine.
    /// </summary>
    public class GoldMinePanelController : DispatchBasePanelController
    {
        private const string BUILD_TYPE = "building_goldmine";
        private const string VIP_OPEN_KEY = "dispatchVipOpen";
        // The commands that load a mine's dispatch and collect its coins.
        private const short CMD_LOAD_GOLD_MINE = 29301;
        private const short CMD_GET_GOLD = 29302;

        public GoldMinePanelController(LSharpBehavior behavior) : base(behavior)
        {
            buildType_ = BUILD_TYPE;
            titleStr_ = "gold_mine_title";
            SetCommandNum(CMD_GET_GOLD);
            foreach (UnitInfo unit in UnitManager.GetInstance().GetUnitInfos().Values)
            {
                if (unit.GetUnitType().Equals(buildType_))
                {
                    buildId_ = unit.GetId();
                    titleLab_.text = LanguageManager.GetInstance().GetText(titleStr_) + unit.GetExtraName();
                    break;
                }
            }
            DispatchEidolonManager.GetInstance().SetCurUnitId(buildId_);
            SetPreNextActive();
            getCoinBtnLabel_.Refresh();
            curVateLabel_.Refresh();
            curNumLabel_.Refresh();
            LoadGoodsMineInfo(CMD_LOAD_GOLD_MINE);
        }

        public override void LoadDisInfoSuccess(JsonValue jsonData)
        {
            vateNum_ = jsonData.Get("vate").GetInt();
            curNumValue_ = jsonData.Get("curNum").GetInt();
            maxNumValue_ = jsonData.Get("maxNum").GetInt();
            CreateEidolonList(jsonData.Get("eidolons"), VIP_OPEN_KEY, string.Empty);
            RefreshNum();
        }

        public override void GetGoodsSuccess(JsonValue jsonData)
        {
            base.GetGoodsSuccess(jsonData);
            curNumValue_ = 0;
            RefreshNum();
        }

        private void RefreshNum()
        {
            curVateValueLabel_.Refresh(vateNum_);
            curNumValueLabel_.text = curNumValue_.ToString();
            maxNumLabel_.Refresh(maxNumValue_);
        }
    }
}
