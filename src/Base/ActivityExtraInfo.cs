/*
 * Holds extra activity state: the total login count, the end time of the new-player login reward,
 * and the claim lists for the level, login and growth-fund rewards, all read from the json.
 * Building the object also sends socket command 21816. Its callback, Success, later fills the
 * everybody-buy count and claim list, so those stay 0 and empty until the reply is handled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// 活动额外配置数据
    /// </summary>
    public class ActivityExtraInfo
    {
        //登录总次数
        public int TotalLoginCount;
        //截止领取时间
        public long LoginRewardActEndTime;
        //所有人购买次数
        public int EveryBodyBuyCount;
        //登录 领取配置
        public List<int> LoginRewaradRecState = new List<int>();
        //成长基金 领取配置
        public List<int> GrowthFundRewaradRecState = new List<int>();
        //下载礼包 领取配置
        public List<int> LevelRewaradRecState = new List<int>();

        /// <summary>
        /// Filled by Success from the receJa array of the 21816 reply.
        /// </summary>
        public List<int> EveryBodyBuyRecState = new List<int>();

        public ActivityExtraInfo(JsonValue json)
        {
            // The request goes out before the json is parsed, and Success is registered as its
            // reply handler.
            SocketNetCommand netCommand = new Base.SocketNetCommand(21816, Success);
            netCommand.SetIsBlock(false);
            SocketManager.GetInstance().Send(netCommand);

            JsonValue downLst = json.Get("levelRewardRecvStat");
            // A missing array is skipped, which leaves its list empty. The same check guards the
            // login and growth-fund arrays.
            if (!downLst.IsNull())
            {
                for (int i = 0; i < downLst.GetLength(); i++)
                {
                    LevelRewaradRecState.Add(downLst.Get(i).GetInt());
                }
            }
            TotalLoginCount = json.Get("totalLoginCount").GetInt();
            LoginRewardActEndTime = json.Get("newPlayerRewardEndTime").GetLong();
            JsonValue logLst = json.Get("newPlayerRewardRecvStat");
            if (!logLst.IsNull())
            {
                for (int i = 0; i < logLst.GetLength(); i++)
                {
                    LoginRewaradRecState.Add(logLst.Get(i).GetInt());
                }
            }

            JsonValue growLst = json.Get("payBackRewardRecvStat");
            if (!growLst.IsNull())
            {
                for (int i = 0; i < growLst.GetLength(); i++)
                {
                    GrowthFundRewaradRecState.Add(growLst.Get(i).GetInt());
                }
            }
        }


        /// <summary>
        /// This appends to EveryBodyBuyRecState without clearing it first.
        /// </summary>
        private void Success(JsonValue json)
        {
            EveryBodyBuyCount = json.Get("buyCount").GetInt();
            JsonValue buyLst = json.Get("receJa");
            if (!buyLst.IsNull())
            {
                for (int i = 0; i < buyLst.GetLength(); i++)
                {
                    EveryBodyBuyRecState.Add(buyLst.Get(i).GetInt());
                }
            }
        }
    }
}
