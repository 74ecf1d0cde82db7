/*
 * One reward marker on the full-attendance progress bar. It shows its target as a percentage of
 * the final target, is coloured by id, is placed along the bar by target and shows its reward
 * icon. SetStatusAndIsCanReceive restyles it from activity data and reports whether it can be
 * claimed.
 */
using UnityEngine;
using enums;

namespace Base
{
    public class SevenDayAllRewardItemController
    {
            private LSharpBehavior mBehavior;
            private UILabel mScoreLab;
            private GameObject mKnapsackObj;
            private GameObject mEffectObj;
            private UISprite mSignUpSpr;
            private UISprite mSignDownSpr;

            private int mId;
            private int mTargetCount;
            private KnapsackItem mRewardKnapsack;

        public SevenDayAllRewardItemController( LSharpBehavior behavior)
            {
                mBehavior = behavior;
            InitModel();
            }

            /// <summary>
            /// Clones the item template under parent, gets the controller bound to the clone and
            /// fills it from the config.
            /// </summary>
            public static SevenDayAllRewardItemController Create(GameObject parent, GameObject item, ActivityNPRewardConfig itemConfig, float unitDis,int limitInt)
            {
            var view = NGUITools.AddChild(parent, item);
            var ctrl = BaseBehavior.GetControllerObj<SevenDayAllRewardItemController>(view);
            ctrl.Init(itemConfig, unitDis,limitInt);
            return ctrl;
            }

            void InitModel()
            {
            mScoreLab = mBehavior.GetLabel("box_socre");
            mKnapsackObj = mBehavior.GetCtrl("active_knapsack_item");
            mEffectObj = mBehavior.GetCtrl("eidolon_expert_effect");
            mSignUpSpr = mBehavior.GetSprite("sign_up");
            mSignDownSpr = mBehavior.GetSprite("sign_down");
            }

            void Init(ActivityNPRewardConfig itemConfig,float unitDis,int limitInt)
            {
                mId = itemConfig.GetId();
                mTargetCount = itemConfig.GetTargetValue();
                // Only the first reward item in the config is shown.
                mRewardKnapsack = itemConfig.GetRewardInfo().GetItems()[0];
            //Create mScore
            int finalTargetCount = (mTargetCount * 100) / limitInt;
                mScoreLab.text = finalTargetCount.ToString() + "%";
                // Ids 1 to 4 get fixed colours. Any other id is white with a larger font and a
                // gradient.
                if (mId == 1)
                {
                    mScoreLab.color = new Color(0.8117647f, 0.8156863f, 0.7137255f, 1f);
                }
                else if (mId == 2)
                {
                    mScoreLab.color = new Color(0.8784314f, 0.827451f, 0.6039216f, 1f);
                }
                else if (mId == 3)
                {
                    mScoreLab.color = new Color(0.9372549f, 0.81960785f, 0.44313726f, 1f);
                }
                else if (mId == 4)
                {
                    mScoreLab.color = new Color(0.99215686f, 0.7921569f, 0.20392157f, 1f);
                }
                else
                {
                    mScoreLab.color = Color.white;
                    mScoreLab.fontSize = 35;
                    mScoreLab.applyGradient = true;
                }
                //Create mReward
                float leftRightDis = mTargetCount * unitDis;
                // X is target times unitDis, truncated, plus 1; e.g. target 3 and unitDis 155.7
                // gives 467 + 1 = 468.
                mBehavior.gameObject.transform.localPosition = new Vector3((int)leftRightDis + 1, mBehavior.transform.localPosition.y, mBehavior.transform.localPosition.z);
                var mCtrl = BaseBehavior.GetControllerObj<KnapsackItemController>(mKnapsackObj);
                // The icon is refreshed only when the config has a reward item.
                if (mRewardKnapsack != null)
                {
                    mCtrl.Refresh(mRewardKnapsack, false, false);
                }  
            }

            /// <summary>
            /// The claimable check comes first. Claimable means full alpha, effect on and true.
            /// Already claimed means the marker and icon are dimmed to 0.68 and the icon view is
            /// refreshed. Otherwise the marker is shown at full alpha without the effect.
            /// </summary>
            public bool SetStatusAndIsCanReceive()
            {
                bool tBool = false;
                if (ActivityDataManager.instance.GetActNPData().IsAllRewardTaskCanRec(mId))
                {
                    mKnapsackObj.GetComponent<UIWidget>().alpha = 1.0f;
                    mEffectObj.SetActive(true);
                    tBool = true;
                }
                else if (ActivityDataManager.instance.GetActNPData().IsAllRewardTaskHasRec(mId))
                {
                    mSignUpSpr.alpha = 0.68f;
                    mKnapsackObj.GetComponent<UIWidget>().alpha = 0.68f;
                    mKnapsackObj.GetComponent<LSharpBehavior>().CallMethod("RefreshIconView", true);
                    mEffectObj.SetActive(false);
                    tBool = false;
                }
                else
                {
                    mKnapsackObj.GetComponent<UIWidget>().alpha = 1.0f;
                    mEffectObj.SetActive(false);
                    tBool = false;
                }

                return tBool;

            }

            public int GetId()
            {
                return mId;
            }
        }
}
