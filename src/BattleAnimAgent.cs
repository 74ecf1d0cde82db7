/*
 * Wraps an Animator so battle code can fire named triggers and set parameters on an agent's model.
 * CreateAnimAgent adds the component to a mount object and binds it to the Animator on the player
 * model's animAgentObj, or on the mount itself when that is null. Triggle adds per-model extras
 * before firing the trigger: a die trigger first copies the dead-skill flag into the deadSkill
 * bool, and certain model names spawn temporary copies or make the object hide itself later.
 * Coroutines carry out these delayed cleanups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleAnimAgent : MonoBehaviour
{
    /// <summary>
    /// Animator bool parameter that receives hasDeadSkill just before a die trigger fires.
    /// </summary>
    public const string ENABLE_DEAD_SKILL = "deadSkill";

    public const string SPECIAL_END = "special_end";
    public GameObject bullet;

    private Animator mAnimator;

    private PlayerModel mPlayerModel;

    protected bool hasDeadSkill;

    /// <summary>
    /// 创建动画代理
    /// </summary>
    /// <param name="playerModel"></param>
    /// <param name="mountObj">挂节点</param>
    /// <returns></returns>
    public static BattleAnimAgent CreateAnimAgent(PlayerModel playerModel, GameObject mountObj)
    {
        GameObject animatorObj = playerModel.animAgentObj;
        BattleAnimAgent instance = mountObj.AddComponent<BattleAnimAgent>();
        instance.Init(playerModel, animatorObj);
        return instance;
    }

    /// <summary>
    /// Every other method uses mAnimator, so Init has to run before any of them.
    /// </summary>
    private void Init(PlayerModel playerModel, GameObject animatorObj)
    {
        mPlayerModel = playerModel;
        if (animatorObj == null)
        {
            animatorObj = gameObject;
        }
        mAnimator = animatorObj.GetComponent<Animator>();
    }

    void Start()
    {
        
    }

    public void EnableDeadSkill(bool flag)
    {
        BJDebug.Log("enable dead skill " + flag);
        hasDeadSkill = flag;
    }

    public void Triggle(string triggleName)
    {
        if (triggleName == TBBattleAnimTrigger.die.ToString())
        {
            mAnimator.SetBool(ENABLE_DEAD_SKILL, hasDeadSkill);
            BJDebug.Log(mAnimator.name + "**********************trigger now die**********************" +
                        mAnimator.GetBool(ENABLE_DEAD_SKILL) + "---" + hasDeadSkill);
        }
        BJDebug.Log(mAnimator.name + "---" + triggleName);
        if (mAnimator.name.Equals("player880005") && triggleName.Equals("skill1"))
        {
            // Two copies are parented to this object's parent, 2.5 units left and right in local x
            // and turned 180 degrees about y, and both are destroyed together after 1.5 seconds.
            GameObject model = gameObject.transform.parent.gameObject;
            GameObject obj = AssetBundleLoad.Instance.CreateGameObject("player880005_copy");
            NGUIUtility.SetParent(obj, model);
            obj.transform.localPosition = new Vector3(-2.5f, 0, 0);
            obj.transform.localEulerAngles = new Vector3(0, 180, 0);

            GameObject obj1 = AssetBundleLoad.Instance.CreateGameObject("player880005_copy");
            NGUIUtility.SetParent(obj1, model);
            obj1.transform.localPosition = new Vector3(2.5f, 0, 0);
            obj1.transform.localEulerAngles = new Vector3(0, 180, 0);

            StartCoroutine(DestroyCopy(obj, obj1));
            
        }
        if (mAnimator.name.Contains("player88000"))
        {
            // Unity cannot start a coroutine on an inactive object, so the object is activated
            // first; it hides itself 3.5 seconds later.
            if (gameObject.activeInHierarchy)
                StartCoroutine(DelayHideArtifact());
            else
            {
                gameObject.SetActive(true);
                StartCoroutine(DelayHideArtifact());
            }
        }
        

        // The requested trigger always fires last, after any of the extras above.
        mAnimator.SetTrigger(triggleName);
    }

    private IEnumerator DestroyCopy(GameObject copy,GameObject copy1)
    {
        yield return new WaitForSeconds(1.5f);
        GameObject.DestroyImmediate(copy);
        GameObject.DestroyImmediate(copy1);
        
    }

    private IEnumerator DelayHideArtifact()
    {
        yield return new WaitForSeconds(3.5f);

        this.gameObject.SetActive(false);
    }

    public void SetBool(string name, bool flag)
    {
        mAnimator.SetBool(name, flag);
    }

    public void ResetTriggle(string triggleName)
    {
        mAnimator.ResetTrigger(triggleName);
    }

    /// <summary>
    /// Clears eight pending triggers. Die and victory are not among them, so a pending die trigger
    /// survives this call.
    /// </summary>
    public void ResetAllTrigger()
    {
        mAnimator.ResetTrigger(TBBattleAnimTrigger.attack.ToString());
        mAnimator.ResetTrigger(TBBattleAnimTrigger.skill1.ToString());
        mAnimator.ResetTrigger(TBBattleAnimTrigger.skill2.ToString());
        mAnimator.ResetTrigger(TBBattleAnimTrigger.skill3.ToString());
        mAnimator.ResetTrigger(TBBattleAnimTrigger.run.ToString());
        mAnimator.ResetTrigger(TBBattleAnimTrigger.stand.ToString());
        mAnimator.ResetTrigger(TBBattleAnimTrigger.attacked.ToString());
        mAnimator.ResetTrigger(TBBattleAnimTrigger.revive.ToString());
    }

    public void SetDieState()
    {
        // Jumps straight to the end of the die state on layer 0 (normalized time 1) without
        // playing through it.
        mAnimator.Play(TBBattleAnimTrigger.die.ToString(), 0, 1f);
    }

    public void Resume()
    {
        mAnimator.speed = 1;
    }

    public Animator GetAnimator()
    {
        return mAnimator;
    }

    /// <summary>
    /// Only the first clip whose name contains die receives the event.
    /// </summary>
    protected void SetAnimationEvent()
    {
        AnimationClip[] clips = mAnimator.runtimeAnimatorController.animationClips;
        foreach (AnimationClip clip in clips)
        {
            if (clip.name.Contains("die"))
            {
                AddAnimationEvent(clip);
                break;
            }
        }
    }

    protected void AddAnimationEvent(AnimationClip clip)
    {
        AnimationEvent evt = new AnimationEvent();
        // The event fires at the clip's last moment and calls a method named DeadFade on the
        // components of the object playing the clip.
        evt.functionName = "DeadFade";
        //time是动画长度和延迟时间
        evt.time = clip.length;
        clip.AddEvent(evt);
    }
}
