/*
 * Plays the scene's entrance animation at the start of each battle and the victory animation at
 * the end, and drives the run, stand and boss-opening triggers of the agents. Start registers
 * StartBattleAnimationImpl and OnAllBattleEnd with the battle's player model as its start-battle
 * and finish-game handlers. InitAnimation caches the scene clips, and a clip is picked by battle
 * index plus startAnimationIndex. Any sender can also play a scene clip by name through the
 * ENTRANCE_ANI_EVENT broadcast, and the GVG branch uses that broadcast itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class TBNormalSceneAnimationCtrl : MonoBehaviour
{

    public bool isOpenAnimation = true;
    public Animation sceneAnimation;
    public float victoryTime;
    public float delayFrame;


    protected TBDPlayerModel mModelCtrl;
    protected AnimationState[] sceneAnimationStates;
    /// <summary>
    /// Gate for the GVG branch of StartBattleAnimationImpl, which waits while this is false;
    /// OnClickContinue sets it to true.
    /// </summary>
    private bool IsGVGContinue;
    protected const string SHOW_METHOD_NAME = "Show_method_name";
    protected const string HIDE_METHOD_NAME = "Hide_method_name";

    /// <summary>
    /// Offset added to the battle index when picking a scene clip; the first battle overwrites it
    /// from the battle's animIndex extend data, defaulting to 0.
    /// </summary>
    public int startAnimationIndex = 1;

    public void PlaySceneAni( string ani )
    {
        // The component is enabled first because OnClickContinue disables it.
        sceneAnimation.enabled = true;
        sceneAnimation.Play(ani);
    }

    void Awake()
    {
        EventNotificationCenter.GetInstance().AddListener<string>("ENTRANCE_ANI_EVENT", PlaySceneAni);

        if (sceneAnimation == null)
        {
            sceneAnimation = gameObject.GetComponent<Animation>();
        }

        InitAnimation();
    }

    void OnDestroy()
    {
        EventNotificationCenter.GetInstance().RemoveListener<string>("ENTRANCE_ANI_EVENT", PlaySceneAni);
    }

    void Start()
    {
        CameraManager.GetInstance().camera3D.enabled = true;
        mModelCtrl = TBViewBattleData.GetInstance().playerModel;
        mModelCtrl = TBViewBattleData.GetInstance().playerModel;
        mModelCtrl.AddStartBattleDel(StartBattleAnimationImpl);
        mModelCtrl.AddFinishGameDel(OnAllBattleEnd, true);
    }

    protected IEnumerator StartBattleAnimationImpl(int i)
    {
        // Later GVG rounds play no indexed clip. A last result of 1 or 2 plays the attack or
        // defend clip, swapped when the sides are reverted, and then waits for OnClickContinue;
        // any other result leaves IsGVGContinue true, so nothing waits.
        if (TBBattleContext.GetInstance().GetBattleType() == TBBattleType.gvgBattle &&  i != 0)
        {
            IsGVGContinue = true;
            if (TBBattleContext.GetInstance().GetBattleType() == TBBattleType.gvgBattle)
            {
                if (TBBattleContext.GetInstance().GetLastResult() == 1)//服务器胜利
                {
                    IsGVGContinue = false;
                    if (TBBattleContext.GetInstance().IsRevert())
                    {
                        EventNotificationCenter.GetInstance().Broadcast<string>("ENTRANCE_ANI_EVENT", "gvg_scene_defend");
                    }
                    else
                    {
                        EventNotificationCenter.GetInstance().Broadcast<string>("ENTRANCE_ANI_EVENT", "gvg_scene_attack");
                    }
                }
                else if (TBBattleContext.GetInstance().GetLastResult() == 2)
                {
                    IsGVGContinue = false;
                    if (TBBattleContext.GetInstance().IsRevert())
                    {
                        EventNotificationCenter.GetInstance().Broadcast<string>("ENTRANCE_ANI_EVENT", "gvg_scene_attack");
                    }
                    else
                    {
                        EventNotificationCenter.GetInstance().Broadcast<string>("ENTRANCE_ANI_EVENT", "gvg_scene_defend");
                    }
                }


                while (!IsGVGContinue)
                    yield return 0;

            }           
            yield break;
        }
        if (i == 0)
        {
            CameraManager.GetInstance().camera3D.enabled = true;
            startAnimationIndex = JsonUtility.GetInt(TBBattleContext.GetInstance().GetBattleExtendData(), "animIndex",0);
        }


        // delayFrame is a float, so 2.5 waits three frames and 0 waits none.
        for (int j = 0; j < delayFrame; j++)
        {
            yield return 1;
        }

        if (i == 0)
        {
            CameraManager.GetInstance().camera3D.enabled = true;
        }

        // Guide battles are shifted by one clip: battle 0 with startAnimationIndex 1 plays clip 2
        // instead of clip 1.
        if (TBBattleContext.GetInstance().GetBattleType() == TBBattleType.guideBattle)
            i++;

        float finishTime = 0;
        if (isOpenAnimation && sceneAnimation != null)
        {
            // play challenge animation by index
            AnimationState animationState = GetSafeAnimationState(i + startAnimationIndex);

            if (animationState != null)
            {
                sceneAnimation.Play(animationState.name);
                finishTime = animationState.length;
            }
        }
        // When animation is off or no clip exists at the index, finishTime stays 0 and the
        // coroutine ends after a zero-length wait.
        yield return new WaitForSeconds(finishTime);
    }


    protected IEnumerator OnAllBattleEnd()
    {
        //triggle victory animation
        if (TriggleVictory())
        {
            // Reached only when at least one living agent played victory; otherwise only the
            // single yield below runs.
            yield return new WaitForSeconds(victoryTime);
        }


        yield return 0;
    }


    protected bool TriggleVictory()
    {
        bool flag = false;
        List<TBDViewAgent> victoryAgnets = mModelCtrl.GetVictoryAgents();
        foreach (TBDViewAgent tban in victoryAgnets)
        {
            // Null agents and agents without info are skipped, and dead agents are left as they
            // are.
            if (tban == null || tban.GetAgentInfo() == null)
            {
                continue;
            }
            if (!tban.GetAgentInfo().IsDead())
            {
                // The health bar is hidden before the victory trigger fires.
                tban.SetBarShow(false);
                tban.GetAnimAgent().Triggle(TBBattleAnimTrigger.victory.ToString());
                flag = true;
            }
        }
        return flag;
    }


    protected void InitAnimation()
    {
        if (sceneAnimation == null)
            return;
        int i = 0;
        // Enumerating the Animation component yields one state per clip, stored in enumeration
        // order so that indexes line up with GetClipCount.
        sceneAnimationStates = new AnimationState[sceneAnimation.GetClipCount()];
        foreach (AnimationState state in sceneAnimation)
        {
            sceneAnimationStates[i] = state;
            i++;
        }
    }


    /// <summary>
    /// An argument of 1 selects the attacking side, and any other value the defending side.
    /// </summary>
    protected void SetViewAgentRunState(int i)
    {
        SetViewAgentAnimationState(i == 1, TBBattleAnimTrigger.run.ToString());
    }

    protected void OnClickContinue()
    {
        // Disabling the Animation stops the GVG clip, and setting the flag releases the wait in
        // StartBattleAnimationImpl.
        sceneAnimation.enabled = false;
        IsGVGContinue = true;
    }

    protected void SetViewAgentStandState(int i)
    {
        SetViewAgentAnimationState(i == 1, TBBattleAnimTrigger.stand.ToString());
    }

    protected void SetAllViewAgentRunState()
    {
        SetViewAgentAnimationState(true, TBBattleAnimTrigger.run.ToString());
        SetViewAgentAnimationState(false, TBBattleAnimTrigger.run.ToString());
    }

    protected void SetAllViewAgentStandState()
    {
        SetViewAgentAnimationState(true, TBBattleAnimTrigger.stand.ToString());
        SetViewAgentAnimationState(false, TBBattleAnimTrigger.stand.ToString());
    }

    protected void SetViewAgentAnimationState(bool isAttack, string animationName)
    {
        //防守方修正
        isAttack = TBBattleContext.GetInstance().IsAttackRevert(isAttack); 
        // isAttack has already passed through IsAttackRevert, so the list belongs to the corrected
        // side.
        List<TBDViewAgent> agentList = mModelCtrl.GetAllViewAgent(isAttack);//取得所有的view
        // Only a stand on the attacking side calls ResetAnimation after the trigger.
        bool isAttackStand = isAttack && animationName.Equals(TBBattleAnimTrigger.stand.ToString());
        foreach (TBDViewAgent d in agentList)
        {           
            // Artifacts are skipped, and dead agents are hidden instead of animated.
            if (!d.IsArtifact())
            {
                if (d.GetAgentInfo().IsDead())
                {
                    d.gameObject.SetActive(false);
                }
                else
                {
                    // This model gets normalRun in place of run and skips the rest of the loop,
                    // including the reset.
                    if (d.GetModel().name.Equals("player70057"))
                    {
                        if (animationName.Equals(TBBattleAnimTrigger.run.ToString()))
                        {
                            d.GetAnimAgent().Triggle("normalRun");
                            continue;                           
                        }
                    }                
                    d.GetAnimAgent().Triggle(animationName);

                    if (isAttackStand)
                    {
                        d.ResetAnimation();
                    }
                }
            }                  

        }
    }

    protected void ShowObj()
    {
        // DontRequireReceiver lets the broadcast reach this object and its children without an
        // error when none of them has the method.
        gameObject.BroadcastMessage(SHOW_METHOD_NAME, SendMessageOptions.DontRequireReceiver);
    }

    protected void HideObj()
    {
        gameObject.BroadcastMessage(HIDE_METHOD_NAME, SendMessageOptions.DontRequireReceiver);
    }

    protected AnimationState GetSafeAnimationState(int index)
    {
        // Returns null when no states were cached or index is not below the clip count; with three
        // clips, index 3 gives null.
        if (sceneAnimationStates != null && sceneAnimation.GetClipCount() > index)
            return sceneAnimationStates[index];
        return null;
    }

    protected void SetBossOpenAni()
    {
        // false goes straight to GetAllViewAgent without the IsAttackRevert step. Dead agents are
        // hidden, and living bosses get the openani trigger.
        List<TBDViewAgent> agentList = mModelCtrl.GetAllViewAgent(false);

        foreach (TBDViewAgent d in agentList)
        {
            if (d.GetAgentInfo().IsDead())
            {
                d.gameObject.SetActive(false);
            }
            else if (d.GetAgentInfo().IsBoss())
            {
                d.GetAnimAgent().Triggle("openani");
            }
        }
    }

    protected void SetAttackPos()
    {
        // Uses the TBDPlayerModel singleton rather than mModelCtrl.
        TBDPlayerModel.GetInstance().SetPosition();
    }
}
