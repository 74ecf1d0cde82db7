/*
 * Tweens the caster's moving object back to the caster's own position with HOTween over a fixed
 * 0.225 seconds. It plays runAnimTrigger on the way and switches to stand at the end. Unless
 * isNoTurnTo is set, the caster first faces from the moving object toward that position, and
 * afterwards turns back to its team.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using TBBattle.Skill;

public class TBDRunBackItemPlayer : TBDSkillItemPlayer {
    public float speed = 0.5f;
    public bool isNoTurnTo = false;
    public TBBattleAnimTrigger runAnimTrigger;

    public override IEnumerator ExecuteImpl(TBDSkillPlayer skillPlayer) {
        TBDViewAgent cast = skillPlayer.GetCastAgent();
        // Any finishTime set on the component is replaced by this fixed length.
        finishTime = 0.225f;
        Vector3 curPoint = cast.transform.position;
        GameObject castObj = cast.moveObj;
        if (!isNoTurnTo) { 
            Vector3 offsetPos = curPoint - castObj.transform.position;
            cast.SetForward(offsetPos);
        }
        cast.GetAnimAgent().Triggle(runAnimTrigger.ToString());
        float dist = Vector3.Distance(curPoint, castObj.transform.position);
        float time = dist / speed;
        HOTween.To(castObj.transform, finishTime, new TweenParms().Prop("position", curPoint)).Play();
        yield return new WaitForSeconds(finishTime);
        cast.GetAnimAgent().Triggle(TBBattleAnimTrigger.stand.ToString());
        if (!isNoTurnTo) { 
            cast.TurnToTeam();
        }
    }
}
