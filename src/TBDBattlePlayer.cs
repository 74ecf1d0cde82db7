using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TBBattle.Skill;

/// <summary>
/// Plays a battle's data on the battle field, round by round. Each of the data's "rounds" brings
/// its fighters ("agents", AgentProxy's form with the "charactorId" of their model) and its skill
/// events ("skillEventInfos", TBSkillEvent's form with the caster's id "cast" and the name of the
/// skill player view "skill"). At the end the battle's scene handler, made for its battle type,
/// takes over through BattleHandleManager.
/// </summary>
public class TBDBattlePlayer : MonoBehaviour
{
    private const string SKILL_FOLDER = "Battle/";

    private JsonValue battleData_;
    private BattleDropManager drops_;
    private TBDPlayerModel model_;
    private int round_;
    private Dictionary<int, int> charactorIds_ = new Dictionary<int, int>();
    private HashSet<int> deads_ = new HashSet<int>();

    /// <summary>
    /// Makes the scene handler of the battle's type, which registers the battle's end.
    /// </summary>
    public void Init(JsonValue battleData)
    {
        battleData_ = battleData;
        drops_ = new BattleDropManager(battleData);
        string handler = BattleSceneFactory.GetSceneHandler(TBBattleContext.GetInstance().GetBattleType());
        if (handler != null)
        {
            LSharpBehavior behavior = gameObject.AddComponent<LSharpBehavior>();
            behavior.className = handler;
            behavior.GetController();
        }
        BattleSceneFactory.CreateSceneUI(TBBattleContext.GetInstance().GetBattleType(), gameObject, battleData);
    }

    void Awake()
    {
        EventNotificationCenter.GetInstance().AddListener<TBSkillEvent, TBEventInfo>("SKILL_CAST_UI_EVENT", OnHit);
    }

    void OnDestroy()
    {
        EventNotificationCenter.GetInstance().RemoveListener<TBSkillEvent, TBEventInfo>("SKILL_CAST_UI_EVENT", OnHit);
    }

    IEnumerator Start()
    {
        model_ = TBViewBattleData.GetInstance().playerModel;
        BattleCameraController camera = CameraManager.GetInstance().camera3D.GetComponent<BattleCameraController>();
        yield return StartCoroutine(camera.DoStartAnim());

        JsonValue rounds = battleData_.Get("rounds");
        for (round_ = 0; round_ < rounds.GetLength(); round_++)
        {
            JsonValue round = rounds.Get(round_);
            drops_.UpdateBattleCount(round_);
            JsonValue agents = round.Get("agents");
            for (int i = 0; i < agents.GetLength(); i++)
            {
                CreateAgent(agents.Get(i));
            }
            yield return StartCoroutine(model_.StartBattle(round_));

            JsonValue events = round.Get("skillEventInfos");
            Debug.Log("Battle round " + (round_ + 1) + ": " + events.GetLength() + " skill events");
            for (int i = 0; i < events.GetLength(); i++)
            {
                yield return StartCoroutine(PlaySkillEvent(events.Get(i)));
            }
        }

        yield return StartCoroutine(model_.FinishGame());
        Debug.Log("Battle end: " + (TBBattleContext.GetInstance().GetLastResult() == 1 ? "won" : "lost"));
        EventNotificationCenter.GetInstance().Broadcast(SceneEvent.BATTLE_FINISH_ENTER);
        BattleHandleManager.GetInstance().OnBattleFinish();
    }

    /// <summary>
    /// A fighter already on the field from an earlier round stays as it is.
    /// </summary>
    private void CreateAgent(JsonValue agentJson)
    {
        AgentProxy agent = new AgentProxy(agentJson);
        if (model_.GetViewAgent(agent.GetId()) != null)
        {
            return;
        }
        int charactorId = agentJson.Get("charactorId").GetInt();
        GameObject obj = CharactorFactory.GetInstance().LoadCharactor(charactorId, gameObject);
        model_.CreateViewAgent(agent, obj.GetComponent<PlayerModel>());
        charactorIds_[agent.GetId()] = charactorId;
    }

    private IEnumerator PlaySkillEvent(JsonValue eventJson)
    {
        TBSkillEvent skillEvent = TBSkillEvent.GetSkillEventByJson(eventJson);
        TBDViewAgent cast = model_.GetViewAgent(eventJson.Get("cast").GetInt());
        GameObject skill = AssetBundleLoad.Instance.LoadObject<GameObject>(SKILL_FOLDER + eventJson.Get("skill").GetString(), ".prefab");
        TBDSkillPlayer player = cast.DoAttack(skillEvent, skill.GetComponent<TBDSkillPlayer>());
        while (player != null && !player.IsFinish())
        {
            yield return null;
        }

        List<TBSkillEvent> targets = skillEvent.IsAoe() ? skillEvent.GetTargetDatas() : new List<TBSkillEvent> { skillEvent };
        foreach (TBSkillEvent target in targets)
        {
            TBDViewAgent agent = model_.GetViewAgent(target.GetTarget());
            string hit = "Battle round " + (round_ + 1) + ": " + cast.GetId() + " hits " + agent.GetId() + " for " + target.GetHpOffset()
                + ", hp " + agent.GetAgentInfo().GetHp();
            if (agent.GetAgentInfo().IsDead() && deads_.Add(agent.GetId()))
            {
                hit += Die(agent);
            }
            Debug.Log(hit);
        }
    }

    /// <summary>
    /// Each hit's HP change reaches its target when the hit lands.
    /// </summary>
    private void OnHit(TBSkillEvent skillEvent, TBEventInfo eventInfo)
    {
        model_.DoReceive(skillEvent);
    }

    /// <summary>
    /// The fallen fighter dies and fades; says whether it dropped loot in this round.
    /// </summary>
    private string Die(TBDViewAgent agent)
    {
        agent.SetBarShow(false);
        agent.GetAnimAgent().Triggle(TBBattleAnimTrigger.die.ToString());
        agent.GetModel().DeadFade();
        return drops_.GetBattleDrop(charactorIds_[agent.GetId()]) != null ? ", falls and drops its loot" : ", falls";
    }
}
