/*
 * Builds the guild-versus-guild roster bar. Create clones the bar template, places it near the top
 * of its parent and calls Init. Init clears both grids and adds one GvgBattleItemObjectCreator for
 * each entry of the JSON "attacks" and "defends" arrays. The battle context's revert flag decides
 * which grid holds the attackers, swaps the side captions and sets the direction in which entry
 * names are numbered. Both grids are laid out again at the end.
 */
using UnityEngine;

namespace Base
{
    public class GvgBattleUIObjectCreator
    {
        private LSharpBehavior mBehaviour;

        private GameObject mLeftGrid_;

        private GameObject mLeftItem_;

        private GameObject mRightGrid_;

        private GameObject mRightItem_;

        private UILabel mVsLeft_;

        private UILabel mVsRight_;

        public GvgBattleUIObjectCreator(LSharpBehavior behaviour)
        {
            mBehaviour = behaviour;

            mLeftGrid_ = mBehaviour.GetCtrl("gvg_battle_left_item_list_tabel");
            mLeftItem_ = mBehaviour.GetCtrl("gvg_battle_left_item_object");
            mRightGrid_ = mBehaviour.GetCtrl("gvg_battle_right_item_list_tabel");
            mRightItem_ = mBehaviour.GetCtrl("gvg_battle_right_item_object");
            mVsLeft_ = mBehaviour.GetLabel("vs_left");
            mVsRight_ = mBehaviour.GetLabel("vs_right");
        }

        public static GvgBattleUIObjectCreator Create(GameObject parent, GameObject preItem, JsonValue json)
        {
            GameObject item = NGUITools.AddChild(parent, preItem);
            item.SetActive(true);

            // 把地图的UI框提到很高
            item.transform.localPosition = new Vector3(0, 475, 0f);

            GvgBattleUIObjectCreator ctrl = BaseBehavior.GetControllerObj<GvgBattleUIObjectCreator>(item);
            ctrl.Init(json);

          

            return ctrl;
        }

        public void Init(JsonValue json)
        {
            // Clearing first keeps repeated Init calls from stacking entries.
            BJUtility.PurgeChildren(mLeftGrid_, false, false);
            BJUtility.PurgeChildren(mRightGrid_, false, false);

            GameObject tGrid1 = mLeftGrid_;
            GameObject tItem1 = mLeftItem_;
            GameObject tGrid2 = mRightGrid_;
            GameObject tItem2 = mRightItem_;
            // Reverted: attackers go into the right grid and defenders into the left, and the
            // captions read defence then attack.
            if (TBBattleContext.GetInstance().IsRevert())
            {
                tGrid1 = mRightGrid_;
                tItem1 = mRightItem_;
                tGrid2 = mLeftGrid_;
                tItem2 = mLeftItem_;

                mVsLeft_.text = LanguageManager.GetInstance().GetText("occupy_def");
                mVsRight_.text = LanguageManager.GetInstance().GetText("occupy_atk");
            }
            else
            {
                mVsLeft_.text = LanguageManager.GetInstance().GetText("occupy_atk");
                mVsRight_.text = LanguageManager.GetInstance().GetText("occupy_def");
            }

            for(int i=0;i<json.Get("attacks").GetLength();i++)
            {
                JsonValue attacker = json.Get("attacks").Get(i);

                // Attackers are tagged side 1 with their array index, matching the first two
                // arguments of the die-show event.
                GvgBattleItemObjectCreator ctrl = GvgBattleItemObjectCreator.Create(tGrid1, tItem1, attacker,1,i);
                if (TBBattleContext.GetInstance().IsRevert())
                {
                    ctrl.SetName("gvg_battle_left_item_object_" + (i +1 ));
                }
                else
                {
                    // Without revert, attacker names count down: with 3 attackers, index 0 becomes
                    // _3 and index 2 becomes _1. Reverted, they count up from _1. Both sides use
                    // the same name prefix.
                    ctrl.SetName("gvg_battle_left_item_object_" + (json.Get("attacks").GetLength() - i));
                }
             }

            for (int i = 0; i <json.Get("defends").GetLength(); i++)
            {
                JsonValue defender = json.Get("defends").Get(i);
                GvgBattleItemObjectCreator ctrl = GvgBattleItemObjectCreator.Create(tGrid2, tItem2, defender,0,i);
                if (TBBattleContext.GetInstance().IsRevert())
                {
                    // Defenders are numbered the opposite way to attackers: counting down from the
                    // array length when reverted, and up from 1 otherwise.
                    ctrl.SetName("gvg_battle_left_item_object_" + (json.Get("defends").GetLength() - i));
                }
                else
                {
                    ctrl.SetName("gvg_battle_left_item_object_" + (i + 1));
                }
            }

            // Flagging both grids makes UIGrid reposition the newly added children.
            mLeftGrid_.GetComponent<UIGrid>().repositionNow = true;
            mRightGrid_.GetComponent<UIGrid>().repositionNow = true;
        }
    }
}
