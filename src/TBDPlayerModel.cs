using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SystemDelegate;

/// <summary>
/// The battle view's model: the fighters' view agents by id, the live skill player count, and the
/// handlers run when a round starts and when the whole battle ends.
/// </summary>
public class TBDPlayerModel : MonoBehaviour
{
    public delegate IEnumerator StartBattleDel(int index);

    private class Handler<T>
    {
        public T func;
        public bool isWait;
        public int order;
    }

    private static TBDPlayerModel instance_;

    private Dictionary<int, TBDViewAgent> viewAgents_ = new Dictionary<int, TBDViewAgent>();
    private List<Handler<StartBattleDel>> startBattleDels_ = new List<Handler<StartBattleDel>>();
    private List<Handler<CoDelegate>> finishGameDels_ = new List<Handler<CoDelegate>>();
    private int skillPlayerCount_;

    public static TBDPlayerModel GetInstance()
    {
        return instance_;
    }

    void Awake()
    {
        instance_ = this;
    }

    void OnDestroy()
    {
        if (instance_ == this)
            instance_ = null;
    }

    /// <summary>
    /// Places a fighter's view for the agent on the battle field and keeps it by the agent's id.
    /// </summary>
    public TBDViewAgent CreateViewAgent(AgentProxy agentInfo, PlayerModel model)
    {
        GameObject obj = TBViewBattleData.GetInstance().CreateAgent(agentInfo);
        TBDViewAgent agent = obj.GetComponent<TBDViewAgent>();
        if (agent == null)
            agent = obj.AddComponent<TBDViewAgent>();
        agent.Init(agentInfo, model);
        viewAgents_[agentInfo.GetId()] = agent;
        return agent;
    }

    public TBDViewAgent GetViewAgent(int id)
    {
        TBDViewAgent agent;
        return viewAgents_.TryGetValue(id, out agent) ? agent : null;
    }

    public List<TBDViewAgent> GetAllViewAgent(bool isAttack)
    {
        List<TBDViewAgent> list = new List<TBDViewAgent>();
        foreach (TBDViewAgent agent in viewAgents_.Values)
        {
            if (agent.IsAttack() == isAttack)
                list.Add(agent);
        }
        return list;
    }

    /// <summary>
    /// The side with a fighter still alive; the attackers when both have one.
    /// </summary>
    public List<TBDViewAgent> GetVictoryAgents()
    {
        List<TBDViewAgent> attackers = GetAllViewAgent(true);
        foreach (TBDViewAgent agent in attackers)
        {
            if (!agent.IsArtifact() && !agent.GetAgentInfo().IsDead())
                return attackers;
        }
        return GetAllViewAgent(false);
    }

    /// <summary>
    /// Applies an event's HP change to its target, or to each target of an AOE event.
    /// </summary>
    public void DoReceive(TBSkillEvent skillEvent)
    {
        if (skillEvent.IsAoe())
        {
            foreach (TBSkillEvent e in skillEvent.GetTargetDatas())
                DoReceive(e);
            return;
        }
        TBDViewAgent agent = GetViewAgent(skillEvent.GetTarget());
        if (agent != null)
            agent.GetAgentInfo().AddHp(skillEvent.GetHpOffset());
    }

    /// <summary>
    /// Puts every fighter back at its own grid position.
    /// </summary>
    public void SetPosition()
    {
        TBViewBattleData data = TBViewBattleData.GetInstance();
        foreach (TBDViewAgent agent in viewAgents_.Values)
        {
            if (agent.moveObj != null && agent.moveObj != agent.gameObject)
                agent.moveObj.transform.localPosition = Vector3.zero;
            if (!agent.IsArtifact())
                agent.transform.localPosition = data.GetViewAgentPos(agent.GetAgentInfo());
        }
    }

    public void AddSkillPlayerCount()
    {
        skillPlayerCount_++;
    }

    public void SubSkillPlayerCount()
    {
        skillPlayerCount_--;
    }

    /// <summary>
    /// With isWait the round start waits for the handler; handlers run in ascending order.
    /// </summary>
    public void AddStartBattleDel(StartBattleDel del, bool isWait = true, int order = 0)
    {
        AddHandler(startBattleDels_, del, isWait, order);
    }

    public void AddFinishGameDel(CoDelegate del, bool isWait = true, int order = 0)
    {
        AddHandler(finishGameDels_, del, isWait, order);
    }

    /// <summary>
    /// Runs the round start handlers; index 0 is the first round.
    /// </summary>
    public IEnumerator StartBattle(int index)
    {
        foreach (Handler<StartBattleDel> h in startBattleDels_.ToArray())
        {
            if (h.isWait)
                yield return StartCoroutine(h.func(index));
            else
                StartCoroutine(h.func(index));
        }
    }

    /// <summary>
    /// Waits until no skill player is left, then runs the battle end handlers.
    /// </summary>
    public IEnumerator FinishGame()
    {
        while (skillPlayerCount_ > 0)
            yield return null;

        foreach (Handler<CoDelegate> h in finishGameDels_.ToArray())
        {
            if (h.isWait)
                yield return StartCoroutine(h.func());
            else
                StartCoroutine(h.func());
        }
    }

    private static void AddHandler<T>(List<Handler<T>> list, T func, bool isWait, int order)
    {
        Handler<T> h = new Handler<T>();
        h.func = func;
        h.isWait = isWait;
        h.order = order;
        int i = list.Count;
        while (i > 0 && list[i - 1].order > order)
            i--;
        list.Insert(i, h);
    }
}
