/*
 * Holds one treasure tier read from JSON: its id, the score it needs and a RewardInfo built from
 * the same JSON object.
 */
using UnityEngine;

public class GuildDonateTreasure{
    private int mActiveId;
    private int mActiveScore;
    private RewardInfo mRewardInfo;
    
    public GuildDonateTreasure(JsonValue json){
        mActiveId = json.Get("id").GetInt();
        mActiveScore = json.Get("score").GetInt();
        mRewardInfo = new RewardInfo(json);
    }

    public int GetId(){
        return mActiveId;
    }

    public int GetScore(){
        return mActiveScore;
    }

    public RewardInfo GetReward(){
        return mRewardInfo;
    }
}
