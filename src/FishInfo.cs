using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The state of one fishing session: its id and scene, score, bullets and time left, the cannon
/// rate and how many of each fish were caught. Save and Load give it the form of the local log.
/// </summary>
public class FishInfo
{
    private string id_ = string.Empty;
    private int sceneId_;
    private int score_;
    private int remainBullet_;
    private float remainTime_;
    private float cannonRate_;
    private SortedDictionary<int, int> fishCounts_ = new SortedDictionary<int, int>();

    public void Init(FishSceneConfig sceneConfig, string id, float cannonRate)
    {
        id_ = id;
        sceneId_ = sceneConfig.sceneId_;
        score_ = 0;
        remainBullet_ = sceneConfig.bulletCount_;
        remainTime_ = sceneConfig.gameTime_;
        cannonRate_ = cannonRate;
        fishCounts_.Clear();
    }

    /// <summary>
    /// Reads a saved log, {"root": what Save gave}.
    /// </summary>
    public void Load(JsonValue json)
    {
        json = json.Get("root");
        id_ = json.Get("id").GetString();
        sceneId_ = json.Get("sceneId").GetInt();
        score_ = json.Get("score").GetInt();
        remainBullet_ = json.Get("remainBullet").GetInt();
        remainTime_ = json.Get("remainTime").GetFloat();
        cannonRate_ = json.Get("cannonRate").GetFloat();
        fishCounts_.Clear();
        JsonValue counts = json.Get("fishCounts");
        foreach (string key in counts.GetKeys())
            fishCounts_[int.Parse(key)] = counts.Get(key).GetInt();
    }

    public JsonValue Save()
    {
        JsonValue json = new JsonValue();
        json.Add("id", id_);
        json.Add("sceneId", sceneId_);
        json.Add("score", score_);
        json.Add("remainBullet", remainBullet_);
        json.Add("remainTime", remainTime_);
        json.Add("cannonRate", cannonRate_);
        JsonValue counts = new JsonValue();
        foreach (KeyValuePair<int, int> pair in fishCounts_)
            counts.Add(pair.Key.ToString(), pair.Value);
        json.Add("fishCounts", counts);
        return json;
    }

    /// <summary>
    /// Everything but the time left, which runs down every frame without a new check value.
    /// </summary>
    public string GetCheckInfo()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(id_).Append('|').Append(sceneId_).Append('|').Append(score_).Append('|').Append(remainBullet_);
        foreach (KeyValuePair<int, int> pair in fishCounts_)
            sb.Append('|').Append(pair.Key).Append(':').Append(pair.Value);
        return sb.ToString();
    }

    /// <summary>
    /// Clears the session's results: no score, no catches, no bullets and no time.
    /// </summary>
    public void SetNull()
    {
        score_ = 0;
        remainBullet_ = 0;
        remainTime_ = 0;
        fishCounts_.Clear();
    }

    public int GetSceneId()
    {
        return sceneId_;
    }

    public int GetScore()
    {
        return score_;
    }

    public void AddScore(int score)
    {
        score_ += score;
    }

    public void IncFishCount(int fishId)
    {
        int count;
        fishCounts_.TryGetValue(fishId, out count);
        fishCounts_[fishId] = count + 1;
    }

    public float GetCannonRate()
    {
        return cannonRate_;
    }

    public int GetRemainBullet()
    {
        return remainBullet_;
    }

    public void DecBullets()
    {
        if (remainBullet_ > 0)
            remainBullet_--;
    }

    public void CutDownTime(float time)
    {
        remainTime_ -= time;
    }

    public int GetRemainTime()
    {
        return Mathf.CeilToInt(Mathf.Max(remainTime_, 0f));
    }

    public bool IsNoTime()
    {
        return remainTime_ <= 0f;
    }

    public void SetNoTime()
    {
        remainTime_ = 0f;
    }

    /// <summary>
    /// Over once the time or the bullets are used up.
    /// </summary>
    public bool IsFinish()
    {
        return IsNoTime() || remainBullet_ == 0;
    }
}
