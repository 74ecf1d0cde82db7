/*
 * Runs several UIAniAction players in parallel as one step, finishing after finishTime seconds or,
 * with isUseTimeToFinish off, once every player reports IsFinish.
 */
using System.Collections;
using UnityEngine;

public class UICombineAniAction : UIAniAction
{
    public bool isUseTimeToFinish = true;
    public UIAniAction[] players = new UIAniAction[0];

    public override void OnPanelStart()
    {
        foreach (var player in players)
        {
            player.OnPanelStart();
        }
    }

    public override IEnumerator ExecuteImpl()
    {
        foreach (var player in players)
        {
            // These coroutines run on this component, and each Execute clears its finished flag
            // before its first yield, so the polling below never sees a stale finished state.
            StartCoroutine(player.Execute());
        }

        if (isUseTimeToFinish)
        {
            yield return new WaitForSeconds(finishTime);
        }
        else
        {
            while (true)
            {
                // Checked every 0.1 seconds; with no players the step ends after the first check.
                yield return new WaitForSeconds(0.1f);

                bool isFinish = true;
                foreach (var player in players)
                {
                    if (!player.IsFinish())
                    {
                        isFinish = false;
                        break;
                    }
                }

                if (isFinish)
                {
                    yield break;
                }
            }
        }
    }
}
