/*
 * Applies one combo hit to the UI. It uses the extra event named by eventName, or the skill event
 * itself when no such extra exists. It subtracts that event's HP offset from the skill player's
 * remaining total and broadcasts the event with its info on SKILL_CAST_UI_EVENT.
 */
using System.Collections;
using System.Collections.Generic;
using TBBattle.Skill;

public class TBDComboUnderattackItemPlayer : TBDSkillItemPlayer {
    public string eventName;
    public bool isDelay = true;

    public override IEnumerator ExecuteImpl(TBDSkillPlayer skillPlayer) {
        TBSkillEvent skillEvent = skillPlayer.GetSkillEvent();
        TBSkillEvent extraEvent = skillEvent.GetExtra(eventName);
        skillEvent = extraEvent == null ? skillEvent : extraEvent;

        int remainHpOffset = skillEvent.GetHpOffset();
        skillPlayer.CutDownHp(remainHpOffset);
        // The event info carries the same offset that was just subtracted, and isDelay is passed
        // as the last argument.
        TBEventInfo eventInfo = new TBEventInfo(remainHpOffset, skillEvent.GetTarget(), 1.0f, true, true, isDelay);
        EventNotificationCenter.GetInstance().Broadcast<TBSkillEvent, TBEventInfo>("SKILL_CAST_UI_EVENT", skillEvent, eventInfo);

        //如果是闪避或暴击，抛出HURT_SKILL_EVENT消息，为了副将触发被动技能
        SendHurtEvent(skillEvent);

        yield return 0;
    }

    protected void SendHurtEvent(TBSkillEvent skillEvent)  {
        if (skillEvent != null) {
            if (skillEvent.IsDodge() || skillEvent.IsCrit() || skillEvent.IsBlockHurt() || skillEvent.IsImmune()) {
                EventNotificationCenter.GetInstance().Broadcast<TBSkillEvent>("HURT_SKILL_EVENT", skillEvent);
            }
        }
    }
}
