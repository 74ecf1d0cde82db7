/*
 * Base for one step of a skill presentation. Execute records the skill player and checks the cast
 * condition against the event's dodge and crit results. If the step applies, it starts its sounds
 * on the caster, waits delayTime, and runs the subclass's ExecuteImpl; isFinish_ is false only
 * while this is in progress. ExecuteWhenEnable arms the step so it runs each time its object is
 * enabled.
 */
using UnityEngine;
using System.Collections;
using TBBattle.Skill;
using System.Collections.Generic;

public class TBDSkillItemPlayer : MonoBehaviour {
    protected bool isFinish_ = true;
	public float delayTime = 0f;
	public float finishTime = 0f;
    public TBSkillItemCastCondition condition = TBSkillItemCastCondition.none;
	public AudioClip[] audioClips = new AudioClip[0];
	public float soundVolumn = 1f;
    public float delayPlayAudio = 0f;
    public bool executeWhenEnable_ = false;

    public TBDSkillPlayer skillPlayer_;

    protected TBDViewAgent GetTarget(TBSkillEvent skillEvent) {
		return TBViewBattleData.GetInstance().playerModel.GetViewAgent(skillEvent.GetTarget());
	}

    void OnEnable() {
        if (skillPlayer_ != null && executeWhenEnable_)
            StartCoroutine(Execute(skillPlayer_));
    }

    public virtual void ExecuteWhenEnable(TBDSkillPlayer skillPlayer)
    {
        skillPlayer_ = skillPlayer;
        executeWhenEnable_ = true;
    }

    public IEnumerator Execute(TBDSkillPlayer skillPlayer) {
        isFinish_ = false;

        skillPlayer_ = skillPlayer;
        TBSkillEvent skillEvent = skillPlayer.GetSkillEvent();

        // castWhenHit skips the step on a dodge, and castWhenCrit skips it unless the hit is a
        // crit that was not dodged; a skipped step ends at once with isFinish_ true.
        if(condition == TBSkillItemCastCondition.castWhenHit){
            if (skillEvent.IsDodge()) { 
                isFinish_ = true;
            }
        }
        else if(condition == TBSkillItemCastCondition.castWhenCrit){
            if (skillEvent.IsDodge() || !skillEvent.IsCrit()) { 
                isFinish_ = true;
            }
        }

        if (!isFinish_)
        {
            // The sound coroutine is hosted on the caster, so disabling this object does not stop
            // it.
            skillPlayer_.GetCastAgent().StartCoroutine(PlaySound(audioClips));

            if (delayTime >= 0)
            {
                yield return new WaitForSeconds(delayTime);
            }
            yield return StartCoroutine(ExecuteImpl(skillPlayer));
            isFinish_ = true;
            yield return 0;
        }
	}

	public virtual IEnumerator ExecuteImpl(TBDSkillPlayer skillPlayer) {
		yield return 0;
	}

    public virtual bool IsFinish()
    {
        return isFinish_;
    }

	protected IEnumerator PlaySound(AudioClip[] acs) {

        yield return new WaitForSeconds(delayPlayAudio);
        // Every clip starts together once delayPlayAudio has passed.
        for (int i = 0; i < acs.Length; i++)
        {
            AudioSource audio = AudioManager.GetInstance().PlaySound(acs[i]);
        }
	}
}
