/*
 * Runs its child item players strictly in order, each starting only after the previous one's
 * Execute has ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TBDSkillSequencePlayer : TBDSkillItemPlayer {
	public TBDSkillItemPlayer[] players = new TBDSkillItemPlayer[0];

	public override IEnumerator ExecuteImpl(TBDSkillPlayer skillPlayer) {
		foreach (TBDSkillItemPlayer r in players) {
			yield return StartCoroutine(r.Execute(skillPlayer));
		}
	}
}
