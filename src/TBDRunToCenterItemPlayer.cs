/*
 * Tweens the caster's moving object to the caster's own team anchor, which GetCastPoint(true)
 * always returns, over finishTime. Unless runAnimTrigger is none, it starts that trigger first,
 * and the step then waits the same finishTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using TBBattle.Skill;

public class TBDRunToCenterItemPlayer : TBDSkillItemPlayer {
	public TBBattleAnimTrigger runAnimTrigger;

	public override IEnumerator ExecuteImpl(TBDSkillPlayer skillPlayer) {
		TBDViewAgent cast = skillPlayer.GetCastAgent();

		if (runAnimTrigger != TBBattleAnimTrigger.none) {
			cast.GetAnimAgent().Triggle(runAnimTrigger.ToString());
		}
        GameObject castObj = cast.moveObj;
        Vector3 targetPoint = skillPlayer.GetCastPoint(true);
		float dist = Vector3.Distance(targetPoint, castObj.transform.position);
		HOTween.To(castObj.transform, finishTime, new TweenParms().Prop("position", (targetPoint))).Play();
		yield return new WaitForSeconds(finishTime);
	}
}
