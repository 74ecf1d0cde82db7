/*
 * Drives one skill's presentation for a caster. Init stores the caster, the event and its attach
 * event. Play copies the event's HP offsets into remaining counters and runs the skillPlayers
 * steps one after another; PostPlay then fires the completion callbacks and destroys the object.
 * Steps reduce the counters through CutDownHp and get targets and positions through the query
 * methods. Each instance counts itself in the player model and listens for UI hit broadcasts to
 * forward extra events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TBBattle.Skill;
using System.Linq;
using SystemDelegate;
using TBBattle;

public class TBDSkillPlayer : MonoBehaviour, ISkillPlayer {
    protected int effectLayer_ = 0;
    public TBDSkillPlayer attachSkillPlayer;
    public TBDSkillItemPlayer[] skillPlayers = new TBDSkillItemPlayer[0];
    protected TBDViewAgent cast_;
    protected TBSkillEvent skillEvent_;
    protected TBSkillEvent attachEvent_;
    protected bool isFinish_ = false;
    protected bool isRunBackFinish_ = false;
    protected int remainHpOffset_ = 0;
    /// <summary>
    /// Remaining HP offset per target id, filled from the event's target data when play starts and
    /// reduced by CutDownHp(agentId, cutdown).
    /// </summary>
    protected Dictionary<int, int> remainHpMap_ = new Dictionary<int, int>();
    protected TBDDelegate.OnSkillEventDel skillPlayerCompleteFunc;
    protected float skillSpeedRate_ = 1.0f;
    /// <summary>
    /// Extra event keys that OnUnderattack forwards to the player model on a final hit.
    /// </summary>
    protected string[] extraKeys_ = new string[] { "hurtConvertCure", "reboundhurt", "vampire", "attachCure" };

	/// <summary>
	/// Must run before Play, which reads cast_ and skillEvent_; this object's layer becomes the
	/// default effect layer.
	/// </summary>
	public virtual void Init(TBDViewAgent cast, TBSkillEvent skillEvent) {
		cast_ = cast;
		skillEvent_ = skillEvent;
        effectLayer_ = this.gameObject.layer;
        attachEvent_ = skillEvent_.GetAttachEvent();
	}

	/// <summary>
	/// Awake and OnDestroy keep the model's live skill player count balanced and add and remove the
	/// UI listener as a pair.
	/// </summary>
	void Awake() {
        TBDPlayerModel model = TBDPlayerModel.GetInstance();
        if (model != null)
        {
            model.AddSkillPlayerCount();
        }
        EventNotificationCenter.GetInstance().AddListener<TBSkillEvent, TBEventInfo>("SKILL_CAST_UI_EVENT", OnUnderattack);
	}

	void OnDestroy() {
        TBDPlayerModel model = TBDPlayerModel.GetInstance();
        if (model != null)
        {
            model.SubSkillPlayerCount();
        }
        EventNotificationCenter.GetInstance().RemoveListener<TBSkillEvent, TBEventInfo>("SKILL_CAST_UI_EVENT", OnUnderattack);
	}

    private void OnUnderattack(TBSkillEvent skillEvent, TBEventInfo eventInfo)
    {
        // Only broadcasts for events that belong to this skill are handled; for those, each extra
        // named in extraKeys_ goes to the model when the event info is final.
        if (skillEvent_ == null || !skillEvent_.HasTargetSkillEvent(skillEvent))
            return;

        foreach (string key in extraKeys_)
        {
            if (skillEvent.GetExtra(key) != null)
            {
                TBSkillEvent curExtra = skillEvent.GetExtra(key);
                TBDPlayerModel model1 = TBDPlayerModel.GetInstance();

                if (eventInfo.isFinal && model1 != null)
                {
                    model1.DoReceive(curExtra);
                }
            }
        }
    }

	public virtual IEnumerator Play() {
        // Artifact casters first activate their model and wait 1 second, or 0 when this object's
        // name contains TBDSkillArtifactStart; other casters start right away.
        if (cast_.IsArtifact())
        {
            float waitTime = 1f;
            if (gameObject.name.Contains("TBDSkillArtifactStart"))
            {
                waitTime = 0f;
            }
            cast_.GetModel().gameObject.SetActive(true);
            yield return new WaitForSeconds(waitTime);
            isFinish_ = false;
            isRunBackFinish_ = false;
            // Counters are reset before the steps start, so IsFirstChangeHp and GetRemainHpOffset
            // see the full offsets.
            remainHpOffset_ = skillEvent_.GetHpOffset();
            foreach (TBSkillEvent r in skillEvent_.GetTargetDatas())
            {
                remainHpMap_[r.GetTarget()] = r.GetHpOffset();
            }
           
            // The step sequence runs as its own coroutine, so Play does not wait for it to finish.
            StartCoroutine(PlaySkillItemPlayers());
            DoAttachSkillPlayer();
        }
        else
        {
            isFinish_ = false;
            isRunBackFinish_ = false;
            remainHpOffset_ = skillEvent_.GetHpOffset();
            foreach (TBSkillEvent r in skillEvent_.GetTargetDatas())
            {
                remainHpMap_[r.GetTarget()] = r.GetHpOffset();
            }

            StartCoroutine(PlaySkillItemPlayers());
            DoAttachSkillPlayer();
            yield return 0;
        }
    }

    /// <summary>
    /// Same start-up as Play, without the artifact wait.
    /// </summary>
    private void DelayPlay()
    {
        isFinish_ = false;
        isRunBackFinish_ = false;
        remainHpOffset_ = skillEvent_.GetHpOffset();
        foreach (TBSkillEvent r in skillEvent_.GetTargetDatas())
        {
            remainHpMap_[r.GetTarget()] = r.GetHpOffset();
        }
        StartCoroutine(PlaySkillItemPlayers());
        DoAttachSkillPlayer();
    }

    /// <summary>
    /// Ids missing from the map are ignored rather than added.
    /// </summary>
    public void CutDownHp(int agentId, int cutdown) {
        if (remainHpMap_.ContainsKey(agentId)) { 
            remainHpMap_[agentId] -= cutdown;
        }
    }

    public void CutDownHp(int cutdown)
    {
        remainHpOffset_ -= cutdown;
    }

    /// <summary>
    /// Returns 0 for ids that are not targets of this event.
    /// </summary>
    public int GetRemainHpOffset(int agentId) {
        if (remainHpMap_.ContainsKey(agentId)) { 
            return remainHpMap_[agentId];
        }

        return 0;
    }

    public virtual int GetRemainHpOffset()
    {
        return remainHpOffset_;
    }

    /// <summary>
    /// True while the total still equals the event's offset, or when no event is set; with an
    /// offset of 100, a cut of 30 leaves 70 and this turns false.
    /// </summary>
    public bool IsFirstChangeHp() {
        if (skillEvent_ != null) {
            return remainHpOffset_ == skillEvent_.GetHpOffset();
        }

        return true;
    }

    /// <summary>
    /// When this player is done and has an attached player, the result follows the attached one;
    /// while not done, a finished run-back also counts.
    /// </summary>
    public bool IsFinish() {
        if (isFinish_ && attachSkillPlayer != null) { 
            return attachSkillPlayer.IsFinish();
        }

        return isFinish_ || isRunBackFinish_;
    }

    /// <summary>
    /// Ignores both the attached player and the run-back flag.
    /// </summary>
    public bool IsAllFinish()
    {
        return isFinish_;
    }

    public TBDViewAgent GetCastAgent() {
        return cast_;
    }

    public int GetCastId() { 
        if (cast_ != null) { 
            return cast_.GetId();
        }
        return -9;
    }

    /// <summary>
    /// Uses the first target, so at least one target must resolve to a view agent. For area events,
    /// or when isAoe is set, the result is the target side's team anchor; with isPosition it is the
    /// anchor position that also depends on the target's GetIsFront. Otherwise it is the target's
    /// attack point.
    /// </summary>
    public Vector3 GetTargetPoint(bool isAoe = false, bool isPosition = false) {
        List<TBDViewAgent> targetAgents = GetTargetAgents();
        TBDViewAgent targetAgent = targetAgents[0];

        if (skillEvent_.IsAoe() || isAoe) {
            GameObject targetPoint;
            if (isPosition)
            {
                targetPoint = TBViewBattleData.GetInstance().GetTeamAnchorPosition(targetAgent.IsAttack(), targetAgent.GetIsFront());
            }
            else
            {
                targetPoint = TBViewBattleData.GetInstance().GetTeamAnchor(targetAgent.IsAttack());
            }
            bool isFront = false;
            return targetPoint.transform.position;
        }

        return targetAgent.GetAttackPoint();
    }

    public Vector3 GetCastPoint(bool isAoe = false) { 
        TBDViewAgent castAgent = GetCastAgent();

        if (skillEvent_.IsAoe() || isAoe) {
            GameObject targetPoint = TBViewBattleData.GetInstance().GetTeamAnchor(castAgent.IsAttack());
            return targetPoint.transform.position;
        }

        return castAgent.GetAttackPoint();
    }

    public TBDViewAgent GetTargetAgent() {
        return GetViewAgent(skillEvent_.GetTarget());
    }

    public TBDViewAgent GetViewAgent(int id) {
        return TBViewBattleData.GetInstance().playerModel.GetViewAgent(id);
    }

    /// <summary>
    /// Area events resolve every id in the target data, and other events resolve only the single
    /// target id. Ids with no view agent are dropped, so the list can be empty.
    /// </summary>
    public List<TBDViewAgent> GetTargetAgents() {
        List<TBDViewAgent> returnList = new List<TBDViewAgent>();

        if (skillEvent_.IsAoe()) {
            foreach (TBSkillEvent r in skillEvent_.GetTargetDatas()) {
                TBDViewAgent tbda = GetViewAgent(r.GetTarget());
                if (tbda != null) { 
                    returnList.Add(tbda);
                }
            }
        }
        else { 
            TBDViewAgent tbda = GetViewAgent(skillEvent_.GetTarget());
            if(tbda != null)
                returnList.Add(tbda);
		}

        return returnList;
	}

    public bool IsMainSkillByName() {
        var name = this.gameObject.name;
        return name.EndsWith("9(Clone)"); 
    }

    public virtual TBSkillEvent GetSkillEvent() {
        return skillEvent_;
    }

    public void SetSkillSpeedRate(float skillSpeedRate) {
        skillSpeedRate_ = skillSpeedRate;
    }

    public float GetSkillSpeedRate() {
        return skillSpeedRate_;
    }


    public void SetLayer(string layerName)
    {
        // The new layer is also broadcast as battle_change_layer, and effects spawned after this
        // read it through GetLayer.
        int layer = LayerMask.NameToLayer(layerName);
        effectLayer_ = layer;
        EventNotificationCenter.GetInstance().Broadcast("battle_change_layer", effectLayer_);
    }

    public int GetLayer()
    {
        return effectLayer_;
    }

    public void AddCompleteCallBack(TBDDelegate.OnSkillEventDel complete)
    {
        // Callbacks accumulate, and PostPlay invokes all of them with the skill event.
        skillPlayerCompleteFunc += complete;
    }

    protected void BattleRunBack(float time)
    {
        // Marks the run-back as done, so IsFinish can report true before the steps end.
        isRunBackFinish_ = true;
    }

    protected virtual IEnumerator PostPlay()
    {
        isFinish_ = true;
        if(skillPlayerCompleteFunc != null)
            skillPlayerCompleteFunc(skillEvent_);
        Destroy(gameObject);
        yield return 0;
    }

    /**
     * 表现播放开始
     */
    private IEnumerator PlaySkillItemPlayers() {
        foreach (TBDSkillItemPlayer player in skillPlayers)
        {
            // Each step runs to completion, delay included, before the next starts, and PostPlay
            // runs only after the last one.
            yield return StartCoroutine(player.Execute(this));
        }
        yield return StartCoroutine(PostPlay());
    }

    protected void DoAttachSkillPlayer()
    {
        if (attachEvent_ != null)
        {
            // The player that DoAttack returns replaces attachSkillPlayer, and IsFinish then
            // follows it.
            attachSkillPlayer = cast_.DoAttack(attachEvent_, attachSkillPlayer);
        }
    }
}
