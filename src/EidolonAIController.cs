/*
 * Drives idle behaviour for a creature on a land tile. Every few seconds it picks a weighted
 * random action and runs it as a coroutine that either moves on the NavMesh or plays an animator
 * trigger. Init must supply the position and land before any move; the agent, animator and weight
 * table are set up lazily on the first tick. The refreshState flag is shared by all actions:
 * RandomAction clears it when it starts one, and each action coroutine sets it back when done, so
 * only one action runs at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class EidolonAIController : MonoBehaviour
{
    public long bugRefreshTime = 20;
    private EidolonPos mPos;
    private LandController mLand;
    private GameObject mNodeObj;
    private NavMeshAgent mAgent;
    private Animator mAnimator;
    //开发人员指定
    public float mAgentSpeed = 1.5f;
    /// <summary>
    /// Holds the name of an IEnumerator method on this class, which RandomAction starts by name.
    /// Config "action" values must therefore match StandAction, MoveAction, AttackAction or
    /// SkillAction.
    /// </summary>
    private string mState = "StandAction";
    private bool refreshState = true;
    private float mAnimatorLength = 2f;
    //随机模块
    private JsonValue mRateJson;
    /// <summary>
    /// Exclusive upper bound for the random roll. InitModel replaces it with the value from
    /// GlobalConfig.
    /// </summary>
    private int mRateCount = 100;
    private bool mIsInit;

    const int MAX_FRAME = 50;

    public void Init(EidolonPos pos, LandController land)
    {
        this.mPos = pos;
        this.mLand = land;
    }

    void OnEnable()
    {
        // The first tick comes after 2 seconds, then one every 3 seconds while enabled. Ticks that
        // arrive during a running action return early.
        InvokeRepeating("RandomAction", 2f, 3f);
    }

    void OnDisable()
    {
        CancelInvoke();
        // Deactivation stops any running action coroutine, so allow a new action on re-enable.
        refreshState = true;
    }

    private void InitModel()
    {
        mAgent = BJUtility.AddComponentIfNull<NavMeshAgent>(this.gameObject);
        mAgent.autoTraverseOffMeshLink = false;
        mAgent.radius = 0;
        mAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        mAnimator = this.GetComponent<Animator>();
        if (null == mAnimator)
        {
            mAnimator = this.GetComponentInChildren<Animator>();
        }
        if (null != GetComponent<BoxCollider>())
        {
            // Removes any BoxCollider on the creature.
            Destroy(GetComponent<BoxCollider>());
        }
        mRateJson = GlobalConfig.GetInstance().GetEidolonAIRate();
        mRateCount = GlobalConfig.GetInstance().GetEidolonAIRateCount();
    }
    /// <summary>
    /// AI Logic
    /// </summary>
    void RandomAction()
    {
        if (!mIsInit)
        {
            InitModel();
            mIsInit = true;
        }

        if (!refreshState)
        {
            return;
        }
        // Picks by cumulative weight. With rates 50, 30, 20 and a roll of 60, the first entry
        // fails because 50 + 0 < 60 and the running total becomes 50; the second passes because 30
        // + 50 >= 60. If no entry passes, mState keeps its previous action.
        int rate = Random.Range(0, mRateCount);
        int item = 0;
        for (int i = 0; i < mRateJson.GetLength(); i++)
        {
            if (mRateJson.Get(i).Get("rate").GetInt() + item >= rate)
            {
                mState = mRateJson.Get(i).Get("action").GetString();
                break;
            }
            item += mRateJson.Get(i).Get("rate").GetInt();
        }
        refreshState = false;
        StartCoroutine(mState);
    }

    private IEnumerator StandAction()
    {
        yield return new WaitForSeconds(mAnimatorLength);
        refreshState = true;
    }

    private void RefreshAgentTarget()
    {
        // Relies on Init having set mPos and mLand.
        int point = UnitViewManager.GetInstance().RandomCreateNode(this.mPos.GetLandId());
        mAgent.destination = mLand.GetNode(point).transform.position;
    }

    private IEnumerator MoveAction()
    {
        RefreshAgentTarget();
        Trigger(TBBattleAnimTrigger.run.ToString());
        mAgent.speed = mAgentSpeed;
        // Waits a second before polling remainingDistance so the agent has taken up the new
        // destination.
        yield return new WaitForSeconds(1.0f);
        // Yields one frame per check until the agent is within 0.3 units of the destination.
        while (mAgent.remainingDistance > 0.3f)
        {
            yield return 0;
        }
        Trigger(TBBattleAnimTrigger.stand.ToString());
        refreshState = true;
    }

    private IEnumerator AttackAction()
    {
        string tirggerBeforeName = mAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        Trigger(TBBattleAnimTrigger.attack.ToString());
        yield return new WaitForSeconds(1.0f);
        // Waits for the length of whichever state layer 0 is in once the first second has passed.
        yield return new WaitForSeconds(mAnimator.GetCurrentAnimatorStateInfo(0).length);
        refreshState = true;
    }

    private IEnumerator SkillAction()
    {
        string tirggerBeforeName = mAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        string animName;
        // Uses a "skills" parameter if the animator has one, otherwise the skill1 trigger name.
        if (HasAnimatorState("skills", mAnimator))
        {
            Trigger("skills");
            animName = "skills";
        }
        else
        {
            Trigger(TBBattleAnimTrigger.skill1.ToString());
            animName = TBBattleAnimTrigger.skill1.ToString();
        }
        yield return new WaitForSeconds(1.0f);
        yield return new WaitForSeconds(mAnimator.GetCurrentAnimatorStateInfo(0).length);
        refreshState = true;
    }

    void Trigger(string TriggerName)
    {
        if (mAnimator != null)
        {
            // Clearing every trigger first stops a trigger queued by an earlier action from firing
            // later.
            this.ResetAllTrigger();
            if (HasAnimatorState(TriggerName, mAnimator))
            {
                mAnimator.SetTrigger(TriggerName);
            }
        }            
    }

    void ResetAllTrigger()
    {
        if (null == mAnimator)
        {
            return;
        }
        mAnimator.ResetTrigger(TBBattleAnimTrigger.attack.ToString());
        if (HasAnimatorState("skills", mAnimator))  mAnimator.ResetTrigger("skills");
        else mAnimator.ResetTrigger(TBBattleAnimTrigger.skill1.ToString());
        mAnimator.ResetTrigger(TBBattleAnimTrigger.run.ToString());
        mAnimator.ResetTrigger(TBBattleAnimTrigger.stand.ToString());
    }

    /// <summary>
    /// Compares against the animator's parameter names, not its states, so a trigger counts as
    /// present only if it is declared as a parameter.
    /// </summary>
    public static bool HasAnimatorState(string animatorName, Animator mAnimator)
    {
        foreach (var item in mAnimator.parameters)
        {
            if (item.name == animatorName)
            {
                return true;
            }
        }
        return false;
    }
}
