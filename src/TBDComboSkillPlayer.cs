/*
 * Plays a combo skill driven by callbacks from the caster's model. Play registers OnComboAttack,
 * takes the combo count and passes it to the animator, then runs the base step sequence, which
 * ends in this class's PostPlay. Each callback starts the matching comboAttacks entry. PostPlay
 * waits until the final hit has arrived and its item has finished, plays finishPlayer, then
 * unregisters the callback and destroys the object.
 */
using UnityEngine;
using System.Collections;
using TBBattle.Skill;

public class TBDComboSkillPlayer : TBDSkillPlayer {
    public TBDSkillItemPlayer finishPlayer;
    private TBSkillEvent[] curComboEvents;
    public const string COMBO_CONDITION = "combo";
    private bool isCompleteCombo = false;

    public bool isTest = false;
    public int testCount = 4;

    public TBDSkillItemPlayer[] comboAttacks = new TBDSkillItemPlayer[4];

    private int comboCount = 4;
    private int curIndex = 1;

    protected TBDSkillItemPlayer curComboItem;

    protected override IEnumerator PostPlay()
    {
        for (;;)
        {
            if (isCompleteCombo && (curComboItem == null || (curComboItem != null && curComboItem.IsFinish())))
                break;
            yield return 0;
        }
        yield return StartCoroutine(finishPlayer.Execute(this));

        isFinish_ = true;
        cast_.GetModel().RemoveComboDelegate(OnComboAttack);
        Destroy(gameObject);
    }

    public void OnComboAttack(int index) {
        curIndex = index;
        // Calls that come after completion, or with an index above comboCount, are ignored;
        // reaching index comboCount marks the combo complete.
        if (isCompleteCombo || comboCount < index) {
            return;
        }

        isCompleteCombo = comboCount <= index;
        if (comboAttacks != null)
        {
            int length = comboAttacks.Length;
            if (length > 0)
            {
                // The index is 1-based: with four entries, index 2 plays comboAttacks[1], and an
                // index past the array length falls back to the first entry.
                curComboItem = index <= length ? comboAttacks[index - 1]: comboAttacks[0];
                if (curComboItem != null)
                    StartCoroutine(curComboItem.Execute(this));
            }
        }
    }

    public override IEnumerator Play()
    {
        cast_.GetModel().AddComboDelegate(OnComboAttack);
        // When isTest is set, testCount replaces the count carried by the skill event.
        comboCount = isTest ? testCount : skillEvent_.GetComboCount();
        curComboEvents = new TBSkillEvent[comboCount];
        cast_.GetAnimAgent().GetAnimator().SetInteger(COMBO_CONDITION, comboCount);
        if (comboCount == 1)
        {
            // A one-hit combo uses the skill event itself when it has no extra keyed "0".
            curComboEvents[0] = skillEvent_.GetExtra("0");
            curComboEvents[0] = curComboEvents[0] == null ? skillEvent_ : curComboEvents[0];
        }
        else
        {
            for (int i = 0; i < comboCount; i++)
            {
                curComboEvents[i] = skillEvent_.GetExtra(i.ToString());
            }
        }
        yield return StartCoroutine(base.Play());
    }
}
