using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the appearing of the main screen's bottom op buttons: hidden first, then shown one after
/// another interval seconds apart, each with its animator playing.
/// </summary>
public class OpAnimation : MonoBehaviour
{
    public float interval = 0.05f;
    private bool mIsFinish = true;
    private Coroutine mPlaying;

    public bool IsFinish()
    {
        return mIsFinish;
    }

    public void PlayerAnim(List<GameObject> opObjs)
    {
        if (mPlaying != null)
        {
            StopCoroutine(mPlaying);
        }
        mIsFinish = false;
        foreach (GameObject op in opObjs)
        {
            op.SetActive(false);
        }
        mPlaying = StartCoroutine(ShowInTurn(new List<GameObject>(opObjs)));
    }

    private IEnumerator ShowInTurn(List<GameObject> opObjs)
    {
        foreach (GameObject op in opObjs)
        {
            if (op == null)
            {
                continue;
            }
            op.SetActive(true);
            Animator anima = op.GetComponentInChildren<Animator>();
            if (anima != null)
            {
                anima.enabled = true;
            }
            yield return new WaitForSeconds(interval);
        }
        mPlaying = null;
        mIsFinish = true;
    }
}
