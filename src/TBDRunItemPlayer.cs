/*
 * Tweens the caster's moving object toward the skill's target point over a fixed 0.325 seconds,
 * stopping dis1 short of it along the caster's forward direction. GetTargetPoint picks a team
 * anchor or the target's attack point, depending on isAoe, isPosition and the event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using TBBattle.Skill;

public class TBDRunItemPlayer : TBDSkillItemPlayer {
    public float speed = 0.5f;
    public float dis1 = 1.0f;
    public bool isAoe = false;
    public bool isPosition = false;
    public bool isTurn = true;
    public TBBattleAnimTrigger runAnimTrigger;

    public override IEnumerator ExecuteImpl(TBDSkillPlayer skillPlayer) {
        TBDViewAgent cast = skillPlayer.GetCastAgent();
        finishTime = 0.325f;
        if (runAnimTrigger != TBBattleAnimTrigger.none) {
            cast.GetAnimAgent().Triggle(runAnimTrigger.ToString());
        }
        GameObject castObj = cast.moveObj;
        Vector3 targetPoint = skillPlayer.GetTargetPoint(isAoe, isPosition);
        if (isTurn) { 
            Vector3 forward = targetPoint - castObj.transform.position;
            forward.Normalize();
            cast.SetForward(forward);
        }
        // With isTurn set and a target 5 units away, a dis1 of 1 ends the move after 4 units.
        Vector3 targetPos = (targetPoint - (cast.GetForward(true) * dis1));
        float dist = Vector3.Distance(targetPos, castObj.transform.position);
        float time = dist / speed;
        HOTween.To(castObj.transform, finishTime, new TweenParms().Prop("position", targetPos)).Play();
        yield return new WaitForSeconds(finishTime);
    }
}
