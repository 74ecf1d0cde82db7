/*
 * Plays a wedding effect that shows two names. Create instantiates the prefab under the panel
 * parent, and Init sets the names and scales each label from zero to full over 0.3s. When a
 * label's scale tween ends, TweenA waits 2.5s and fades that label out over 0.3s. The end of each
 * fade starts Destroy on GameManager, which removes the object after a further frame and 2s.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace Base {
    public class MarriedEffectCtr
    {
        private LSharpBehavior mBehavior;
        private UILabel name1_;
        private UILabel name2_;

        public bool autoDestroy = false;

        public MarriedEffectCtr(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            name1_ = mBehavior.GetLabel("name1");
            name2_ = mBehavior.GetLabel("name2");
            name1_.transform.localScale = Vector3.zero;
            name2_.transform.localScale = Vector3.zero;
        }

        public static MarriedEffectCtr Create(string name1, string name2)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject("Marriage_effect");
            NGUIUtility.SetParent(go, FindObjBJUtility.panelParent.gameObject);
            MarriedEffectCtr ctr = go.GetControllerObj<MarriedEffectCtr>();
            ctr.Init(name1, name2);
            return ctr;
        }

        public void Init(string name1, string name2)
        {
            // Switching the object off and on fires its disable and enable callbacks again before
            // the labels are reset.
            mBehavior.gameObject.SetActive(false);
            mBehavior.gameObject.SetActive(true);
            name1_.alpha = 1f;
            name2_.alpha = 2f;
            name1_.transform.localScale = Vector3.zero;
            name2_.transform.localScale = Vector3.zero;
            name1_.text = name1;
            name2_.text = name2;
            TweenParms tp = new TweenParms();
            tp.Prop("localScale", Vector3.one);
            // Each label schedules its own fade, so two fades and two Destroy coroutines run.
            tp.OnComplete(delegate () {
                mBehavior.StartCoroutine(TweenA(name1_));
            });
            HOTween.To(name1_.transform, 0.3f, tp).Play();
            tp = new TweenParms();
            tp.Prop("localScale", Vector3.one);
            tp.OnComplete(delegate () {
                mBehavior.StartCoroutine(TweenA(name2_));
            });
            HOTween.To(name2_.transform, 0.3f, tp).Play();
        }

        /// <summary>
        /// Fades a single label. The check inside guards against the effect object being destroyed
        /// before the fade ends.
        /// </summary>
        IEnumerator TweenA(UILabel la)
        {
            yield return new WaitForSeconds(2.5f);
            TweenParms tp = new TweenParms();
            tp.Prop("alpha", 0);
            tp.OnComplete(delegate () {
                if (mBehavior != null && mBehavior.gameObject != null)
                {
                    GameManager.GetInstance().StartCoroutine(Destroy());
                }
            });
            HOTween.To(la, 0.3f, tp).Play();
        }
        /// <summary>
        /// Checks again before destroying, because both labels schedule this coroutine and the
        /// first one may already have removed the object.
        /// </summary>
        IEnumerator Destroy()
        {
            yield return 0;
            yield return new WaitForSeconds(2f);
            if (mBehavior != null && mBehavior.gameObject != null)
            {
                GameObject.Destroy(mBehavior.gameObject);
            }
        }

        /// <summary>
        /// Returns null once no behaviour is bound.
        /// </summary>
        public GameObject gameObject
        {
            get {
                if (mBehavior != null)
                {
                    return mBehavior.gameObject;
                }
                return null;
            }
        }
    }
}
