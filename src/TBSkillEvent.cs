using System.Collections.Generic;

/// <summary>
/// One skill event of a battle log: its target, the HP change and how the hit landed. An
/// AOE event holds one sub event per target; named extra events (a combo hit "0", "1"..., or
/// "vampire", "attachCure"...) and an attached event follow the same form.
/// </summary>
public class TBSkillEvent
{
    private int target_;
    private int hpOffset_;
    private int comboCount_;
    private bool isAoe_;
    private bool isCrit_;
    private bool isDodge_;
    private bool isBlockHurt_;
    private bool isImmune_;
    private List<TBSkillEvent> targetDatas_ = new List<TBSkillEvent>();
    private Dictionary<string, TBSkillEvent> extras_ = new Dictionary<string, TBSkillEvent>();
    private TBSkillEvent attachEvent_;

    /// <summary>
    /// Null for a null or missing JSON value.
    /// </summary>
    public static TBSkillEvent GetSkillEventByJson(JsonValue json)
    {
        if (json == null || json.IsNull())
            return null;

        TBSkillEvent e = new TBSkillEvent();
        e.target_ = json.Get("target").GetInt();
        e.hpOffset_ = json.Get("hpOffset").GetInt();
        e.comboCount_ = json.HasKey("comboCount") ? json.Get("comboCount").GetInt() : 1;
        e.isAoe_ = json.Get("isAoe").GetBoolean();
        e.isCrit_ = json.Get("isCrit").GetBoolean();
        e.isDodge_ = json.Get("isDodge").GetBoolean();
        e.isBlockHurt_ = json.Get("isBlockHurt").GetBoolean();
        e.isImmune_ = json.Get("isImmune").GetBoolean();

        JsonValue targets = json.Get("targets");
        for (int i = 0; i < targets.GetLength(); i++)
        {
            TBSkillEvent t = GetSkillEventByJson(targets.Get(i));
            if (t != null)
                e.targetDatas_.Add(t);
        }

        JsonValue extra = json.Get("extra");
        foreach (string key in extra.GetKeys())
        {
            TBSkillEvent x = GetSkillEventByJson(extra.Get(key));
            if (x != null)
                e.extras_[key] = x;
        }

        e.attachEvent_ = GetSkillEventByJson(json.Get("attach"));
        return e;
    }

    public int GetTarget()
    {
        return target_;
    }

    public int GetHpOffset()
    {
        return hpOffset_;
    }

    public int GetComboCount()
    {
        return comboCount_;
    }

    public bool IsAoe()
    {
        return isAoe_;
    }

    public bool IsCrit()
    {
        return isCrit_;
    }

    public bool IsDodge()
    {
        return isDodge_;
    }

    public bool IsBlockHurt()
    {
        return isBlockHurt_;
    }

    public bool IsImmune()
    {
        return isImmune_;
    }

    public List<TBSkillEvent> GetTargetDatas()
    {
        return targetDatas_;
    }

    public TBSkillEvent GetExtra(string key)
    {
        TBSkillEvent e;
        return extras_.TryGetValue(key, out e) ? e : null;
    }

    public TBSkillEvent GetAttachEvent()
    {
        return attachEvent_;
    }

    /// <summary>
    /// True when the event is this one, one of its targets' events or one of its extra events.
    /// </summary>
    public bool HasTargetSkillEvent(TBSkillEvent skillEvent)
    {
        if (skillEvent == null)
            return false;
        if (skillEvent == this || targetDatas_.Contains(skillEvent))
            return true;
        foreach (TBSkillEvent e in extras_.Values)
        {
            if (e == skillEvent)
                return true;
        }
        return false;
    }
}
