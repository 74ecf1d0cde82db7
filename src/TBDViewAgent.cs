using UnityEngine;

/// <summary>
/// The view of one fighter: its model under moveObj (the part that runs to targets and back), its
/// animator agent and bar, and the skill players it starts.
/// </summary>
public class TBDViewAgent : MonoBehaviour
{
    public GameObject moveObj;

    protected AgentProxy agentInfo_;
    protected PlayerModel model_;
    protected BattleAnimAgent animAgent_;
    protected BattleUIObject uiObject_;
    // The facing toward the enemy, taken when the agent is set up.
    protected Quaternion teamRotation_;

    public void Init(AgentProxy agentInfo, PlayerModel model)
    {
        agentInfo_ = agentInfo;
        model_ = model;
        if (moveObj == null)
            moveObj = gameObject;
        if (model_ != null)
        {
            NGUIUtility.SetParentToIdentity(model_.gameObject, moveObj);
            animAgent_ = BattleAnimAgent.CreateAnimAgent(model_, model_.gameObject);
        }
        teamRotation_ = moveObj.transform.rotation;
        uiObject_ = TBViewBattleData.GetInstance().CreateMountObj(this);
    }

    public int GetId()
    {
        return agentInfo_.GetId();
    }

    public AgentProxy GetAgentInfo()
    {
        return agentInfo_;
    }

    public bool IsAttack()
    {
        return agentInfo_.IsAttack();
    }

    public bool IsArtifact()
    {
        return agentInfo_.IsArtifact;
    }

    /// <summary>
    /// Slots 0-2 are the front row.
    /// </summary>
    public bool GetIsFront()
    {
        return agentInfo_.GetAgentPosIndex() < 3;
    }

    public PlayerModel GetModel()
    {
        return model_;
    }

    public GameObject GetPlayerObj()
    {
        return model_.gameObject;
    }

    public BattleAnimAgent GetAnimAgent()
    {
        return animAgent_;
    }

    public Vector3 GetAttackPoint()
    {
        return model_.GetAttackPoint();
    }

    public GameObject GetMountEffectObj(string mountKey)
    {
        return model_.GetMountObj(mountKey);
    }

    /// <summary>
    /// The direction moveObj faces; with isFlat, on the ground plane and of length 1.
    /// </summary>
    public Vector3 GetForward(bool isFlat)
    {
        Vector3 forward = moveObj.transform.forward;
        if (isFlat)
        {
            forward.y = 0;
            forward.Normalize();
        }
        return forward;
    }

    public void SetForward(Vector3 forward)
    {
        forward.y = 0;
        if (forward.sqrMagnitude > 0f)
            moveObj.transform.rotation = Quaternion.LookRotation(forward);
    }

    public void TurnToTeam()
    {
        moveObj.transform.rotation = teamRotation_;
    }

    public void ResetAnimation()
    {
        animAgent_.ResetAllTrigger();
    }

    public void SetBarShow(bool isShow)
    {
        if (uiObject_ != null)
            uiObject_.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Copies the skill player prefab under this agent and plays the event with it; null without
    /// a prefab.
    /// </summary>
    public TBDSkillPlayer DoAttack(TBSkillEvent skillEvent, TBDSkillPlayer prePlayer)
    {
        if (prePlayer == null || skillEvent == null)
            return null;

        GameObject obj = NGUITools.AddChild(gameObject, prePlayer.gameObject);
        TBDSkillPlayer player = obj.GetComponent<TBDSkillPlayer>();
        player.Init(this, skillEvent);
        player.SetSkillSpeedRate(TBBattleContext.GetInstance().GetSpeedRate());
        StartCoroutine(player.Play());
        return player;
    }
}
