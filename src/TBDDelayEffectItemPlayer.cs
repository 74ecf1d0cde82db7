/*
 * Holds an effect until the caster's model reports a revive trigger, then plays it through the
 * base effect player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TBDDelayEffectItemPlayer : TBDEffectItemPlayer {
    protected float maxDelayTime = 5;

    public override IEnumerator ExecuteImpl(TBDSkillPlayer skillPlayer) {
        float curDelayTime = 0;
        float tmp = 0;
        bool setPrevent = true;
        bool flag;

        while (true)
        {
            flag = skillPlayer.GetCastAgent().GetModel().IsTriggerRevive(true);
            if(flag)
                break;

            // Real time is summed across fixed-update waits, so time scale does not change it;
            // after more than 3 seconds, ReviveShow runs a single time.
            if(curDelayTime > 3 && setPrevent)
            {
                setPrevent = false;
                skillPlayer.GetCastAgent().GetModel().ReviveShow();
            }
            tmp = Time.realtimeSinceStartup;
            yield return new WaitForFixedUpdate();
            curDelayTime += (Time.realtimeSinceStartup - tmp);
        }
        Debug.Log(" curDelayTime " + curDelayTime + "is flag " + flag);
        yield return base.ExecuteImpl(skillPlayer);
    }
}
