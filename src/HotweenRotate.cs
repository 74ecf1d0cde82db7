/*
 * Spins the object endlessly about local z while it is enabled, building a fresh HOTween tween on
 * each enable and killing it on disable.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;
using UnityEngine;
 
public class HotweenRotate : MonoBehaviour
{
	public float roatateTime = 3.0f;
    public bool timeScaleIgnore = false;
	
	private Tweener mTweener;
    
	void OnEnable()
    {        
		transform.localEulerAngles = new Vector3(0,0,0);
		TweenParms tweenParms	=	new TweenParms().Prop("localRotation",new Vector3(0,0,720)).Ease(EaseType.Linear).Loops(-1, LoopType.Restart);

        if (timeScaleIgnore)
            tweenParms.UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate);

        // From makes the given 720 degrees the start and the zero rotation set above the end, so
        // each loop of roatateTime seconds is two full turns.
        mTweener = HOTween.From(transform, roatateTime, tweenParms);

        mTweener.Play();
    }
	
    void OnDisable()
    {
        if(mTweener != null)
        {
            mTweener.Kill();
        }       
    }
}
