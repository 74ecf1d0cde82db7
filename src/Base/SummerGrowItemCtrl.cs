/*
 * Drives one reward item of the growth pack. Create clones a template under a parent, and Init
 * reads targetIndex, receiveState and the reward list from one targets entry. Refresh sets the
 * visuals for a receive state and is also called by the owning panel when that state changes.
 * Clicks act on the stored state, passing the index to the callback only when the item is
 * claimable.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Base
{
    public class SummerGrowItemCtrl
    {
        private LSharpBehavior mBehavior;

        private UILabel mAbelLabel;
        private UILabel mUnAbelLabel;
        private GameObject mAbleObj;
        private GameObject mUnAbleObj;

        private GameObject mCanBuyEffectObj;
        private GameObject mCanBuyLineEffectObj;

        /// <summary>
        /// Last state given to Refresh; OnClickBtn and GetReceiveState read it.
        /// </summary>
        private ActRecStateType mState;

        private int mId;
        private SystemDelegate.IntDelegate mCallBack;
        private List<KnapsackItem> mRewardInfos;

        private Animator mAnimator;

        public SummerGrowItemCtrl(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mAbleObj = mBehavior.GetCtrl("itemAbleSprite");
            mUnAbleObj = mBehavior.GetCtrl("itemUnAbleSprite");
            mAbelLabel = mBehavior.GetLabel("itemAbleLabel");
            mUnAbelLabel = mBehavior.GetLabel("itemUnAbleLabel");
            UIEventListener.Get(mBehavior.gameObject).onClick = OnClickBtn;

            mCanBuyEffectObj = mBehavior.GetCtrl("sqllibao_effect_01");
            mCanBuyLineEffectObj = mBehavior.GetCtrl("Line001");
            mAnimator = mBehavior.GetComponent<Animator>();
            // The animation stays off until Refresh gets canReceive.
            mAnimator.enabled = false;
        }

        public static SummerGrowItemCtrl Create(GameObject preGo, GameObject parent, JsonValue data, SystemDelegate.IntDelegate clickCallBack)
        {
            GameObject tmpGo = NGUITools.AddChild(parent, preGo);
            SummerGrowItemCtrl ctrl = BaseBehavior.GetControllerObj<SummerGrowItemCtrl>(tmpGo);
            ctrl.Init(data, clickCallBack);

            return ctrl;
        }

        private void Init(JsonValue data, SystemDelegate.IntDelegate clickCallBack)
        {
            mCallBack = clickCallBack;
            // Reward items for the preview window, built from the same targets entry.
            mRewardInfos = new RewardInfo(data).GetItems();
            mId = data.Get("targetIndex").GetInt();
            mState = (ActRecStateType)data.Get("receiveState").GetInt();
            Refresh(mState);

            // Both labels show the same text, formatted with the target index; e.g. index 3 fills
            // {0} with 3.
            mAbelLabel.text = string.Format(LanguageManager.GetInstance().GetText("grow_bg_reward_item_name"), mId);
            mUnAbelLabel.text = mAbelLabel.text;
            mBehavior.gameObject.SetActive(true);
        }

        public void Refresh(ActRecStateType state)
        {
            // Everything is switched off first so that only the parts of the new state show; a
            // value outside the three cases leaves the item blank.
            mState = state;
            mAbleObj.SetActive(false);
            mAbelLabel.gameObject.SetActive(false);

            mCanBuyEffectObj.SetActive(false);
            mCanBuyLineEffectObj.SetActive(false);

            mUnAbleObj.SetActive(false);
            mAnimator.enabled = false;
            switch (state)
            {
                case ActRecStateType.canReceive:
                    mAbleObj.SetActive(true);
                    mAbelLabel.gameObject.SetActive(true);

                    // 播放特效
                    mCanBuyEffectObj.SetActive(true);
                    mCanBuyLineEffectObj.SetActive(true);
                    mAnimator.enabled = true;
                    break;
                // Not reached yet: same sprite and label as claimable, but without effects or
                // animation.
                case ActRecStateType.cantReceive_noReach:
                    mAbleObj.SetActive(true);
                    mAbelLabel.gameObject.SetActive(true);
                    break;
                case ActRecStateType.cantReceive_received:
                    mUnAbleObj.SetActive(true);
                    break;
                default:
                    break;
            }
        }

        public ActRecStateType GetReceiveState()
        {
            return mState;
        }


        private void OnClickBtn(GameObject go)
        {
            // Only a claimable item calls back; otherwise a reward preview or an already-claimed
            // tip is shown.
            switch (mState)
            {
                case ActRecStateType.canReceive:
                    if (mCallBack != null)
                    {
                        mCallBack(mId);
                    }
                    break;
                case ActRecStateType.cantReceive_noReach:
                    ShowItemsController.Create(null, mRewardInfos, string.Format(LanguageManager.GetInstance().GetText("grow_bg_reward_item_detail_name"), mId));
                    break;
                case ActRecStateType.cantReceive_received:
                    WeakTipController.Create(LanguageManager.GetInstance().GetText("grow_bg_reward_has_recrived"));
                    break;
                default:
                    break;
            }
        }
    }
}
