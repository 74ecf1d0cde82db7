/*
 * Runs a group of item players side by side as a single skill step. Each non-null child is
 * activated and started as its own coroutine. The step then ends after its own finishTime, or,
 * when isUseTimeToFinish is false, once every non-null child reports IsFinish.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using TBBattle.Skill;

public class TBDCombineItemPlayer : TBDSkillItemPlayer {
	public TBDSkillItemPlayer[] players = new TBDSkillItemPlayer[0];

    public bool isUseTimeToFinish = true;

	public override IEnumerator ExecuteImpl(TBDSkillPlayer skillPlayer) {
		foreach (TBDSkillItemPlayer r in players) {
            // Null entries are logged and skipped here and in the wait loop below, so they never
            // hold up completion.
            if (r == null) {
                BJDebug.Log("has an null item player. plaease remove");
                continue;
            }
            r.gameObject.SetActive(true);
			StartCoroutine(r.Execute(skillPlayer));
		}

        if (isUseTimeToFinish)
        {
            yield return new WaitForSeconds(finishTime);
        }
        else { 
            // Checks once per frame; a child whose cast condition skipped it already reports
            // finished.
            for (;;) {
                yield return 1;
                bool isFinish = true;
                foreach (TBDSkillItemPlayer r in players) {
                    if (r == null)
                        continue;
                    if (!r.IsFinish()) { 
                        isFinish = false;
                        break;
                    }
                }

                if (isFinish) {
                    BJDebug.Log("the time is finish for combine " + Time.time);
                    yield break;
                }
            }
        }
        BJDebug.Log("the time is finish for combine " + Time.time);
    }
}
