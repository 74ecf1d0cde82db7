/*
 * Drives one reward box on the guild activity bar: it places the box along the bar, shows its
 * state and claims it from the server. Create clones the box template under a parent and calls
 * Init, which reads the target score from the box config and offsets the box horizontally.
 * RefreshState, called from outside, compares the guild's activity and the set of claimed boxes to
 * pick one of three looks and sets mCanGain. OnShowBox then uses that flag either to open the
 * reward preview or to send the claim.
 */
using UnityEngine;

namespace Base
{
    public class GuildDonateActiveController
    {
        private LSharpBehavior mBehavior;

        private int mBoxId;
        private int mTargetScore;
        /// <summary>
        /// False until RefreshState finds the box reached and unclaimed, so a click before any
        /// refresh only shows the preview.
        /// </summary>
        private bool mCanGain;

        private UISprite mBoxBtn;
        private UISprite mBoxBg;
        private UILabel mScoreLab;

        public GuildDonateActiveController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            InitModol();
        }

        public static GuildDonateActiveController Create(GameObject parent, GameObject item, int boxId, float unitDes)
        {
            GameObject go = NGUITools.AddChild(parent, item);
            GuildDonateActiveController controller = BaseBehavior.GetControllerObj<GuildDonateActiveController>(go);
            controller.Init(boxId, unitDes);
            return controller;
        }

        private void InitModol()
        {
            mBoxBtn = mBehavior.GetSprite("box_btn");
            mBoxBg = mBehavior.GetSprite("box_bg");
            mScoreLab = mBehavior.GetLabel("box_socre");
        }

        private void Init(int boxId, float unitDes)
        {
            mCanGain = false;
            mBoxId = boxId;
            mTargetScore = GuildManager.GetInstance().GetGuildActiveBoxById(boxId).GetScore();
            mScoreLab.text = mTargetScore.ToString();
            // unitDes is pixels per activity point, so the box sits at the x of its score; with
            // unitDes 5 and a target of 40 the box moves to x = 200, cast to int, keeping its y
            // and z.
            float moveDes = unitDes * mTargetScore;
            mBehavior.transform.localPosition = new Vector3((int)moveDes, mBehavior.transform.localPosition.y,
                mBehavior.transform.localPosition.z);
            UIEventListener.Get(mBoxBtn.gameObject).onClick = OnShowBox;
        }

        private void OnShowBox(GameObject go)
        {
            if (!mCanGain)
            {
                // A box that is locked or already claimed only opens the reward preview panel.
                GuildDonateActiveRewardController.Create(mBoxId);
                return;
            }

            SocketNetCommand command = new SocketNetCommand(23348, GainSuccess);
            command.AddField("id", mBoxId);
            SocketManager.GetInstance().Send(command);
        }

        private void GainSuccess(JsonValue json)
        {
            // Recording the claim before RefreshState makes the refresh pick the opened state and
            // turn the collider off, so this box cannot be clicked again.
            GuildManager.GetInstance().AddReciveActiveBoxMap(mBoxId);
            RefreshState();
            RewardManager.GetInstance().ProcessCurrency(json, true, false);
        }

        public void RefreshState()
        {
            int currentActive = GuildManager.GetInstance().GetGuildActive();
            // Below target gives the closed sprite with no animation. Reached and already in the
            // claimed map gives the opened sprite with the collider off. Reached and unclaimed
            // gives the lit background with animation on and allows the claim.
            if (currentActive < mTargetScore)
            {
                mBoxBtn.spriteName = "box_close";
                mBoxBg.spriteName = "hd_jindu_kedu_bg";
                mBoxBtn.gameObject.GetComponent<Animation>().enabled = false;
                mCanGain = false;
            }
            else if (GuildManager.GetInstance().GetReciveActiveBox().ContainsKey(mBoxId))
            {
                mBoxBtn.spriteName = "box_opened";
                mBoxBg.spriteName = "hd_jindu_kedu_bg";
                mBoxBtn.gameObject.GetComponent<Animation>().enabled = false;
                mBoxBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
                mCanGain = false;
            }
            else
            {
                mBoxBtn.spriteName = "box_can_open";
                mBoxBg.spriteName = "hd_jindu_kedu_on_bg";
                mBoxBtn.gameObject.GetComponent<Animation>().enabled = true;
                mCanGain = true;
            }
        }
    }
}
