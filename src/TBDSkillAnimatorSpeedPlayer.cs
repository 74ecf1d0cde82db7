/*
 * Sets the caster's animator speed from the battle's global speed rate. With IsAniSpeedEnd it
 * restores normal updating at the global rate. Otherwise it switches to unscaled time at
 * AnimatorSpeed times that rate, for example 0.66 × 2 = 1.32.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TBDSkillAnimatorSpeedPlayer : TBDSkillItemPlayer
{
    public float AnimatorSpeed = 0.66f;
    public bool IsAniSpeedEnd = false;
    public override IEnumerator ExecuteImpl(TBDSkillPlayer skillPlayer)
    {
        Animator ani = skillPlayer.GetCastAgent().GetAnimAgent().GetAnimator();
        float allSpeedRate = TBBattleContext.GetInstance().GetSpeedRate();
        if (IsAniSpeedEnd)
        {
            ani.updateMode = AnimatorUpdateMode.Normal;
            ani.speed = allSpeedRate;
        }
        else
        {
            ani.updateMode = AnimatorUpdateMode.UnscaledTime;
            ani.speed = AnimatorSpeed * allSpeedRate;
        }
        yield return 1;
    }
}
