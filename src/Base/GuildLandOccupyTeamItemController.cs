/*
 * Drives one slot in a draggable team list. The constructor looks up the child widgets, refreshes
 * two localized text pairs and hooks drag start and end callbacks on the DragTeamController of the
 * same object. SetInfo switches the slot between a filled view built from member JSON and an empty
 * waiting view that cannot be dragged. The slot's index is stored as its GameObject name. The drag
 * start handler parses that name and ResetItemIndex rewrites it, so the name and the drag id must
 * stay in step.
 */
using UnityEngine;
using ProtoBuf;
using enums;
using SystemDelegate;
using skill;
using configs.translate;
namespace Base
{
    public class GuildLandOccupyTeamItemController
    {
        LSharpBehavior mBehavior;
        GameObject mNormalState;
        GameObject mWaitState;
        protected GameObject iconReplace;
        protected UILabel lvLabel;
        protected UILabel nameLabel;
        protected UILabel powerNumLabel;
        protected BJLanguageTextPair[] mGuildLandOccupyLabs;
        /// <summary>
        /// Replaced by whatever SetInfo receives, including null for an empty slot.
        /// </summary>
        JsonValue mJson = new JsonValue();
        DragTeamController dragTeam;
        public bool IsCanDrag;
        public GuildLandOccupyTeamItemController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mNormalState = mBehavior.GetCtrl("normal_state");
            mWaitState = mBehavior.GetCtrl("wait_state");
            iconReplace = mBehavior.GetCtrl("list_icon_repalce");
            lvLabel = mBehavior.GetLabel("friend_player_level_label");
            nameLabel = mBehavior.GetLabel("player_list_name_label");
            powerNumLabel = mBehavior.GetLabel("friend_fighting_num_label");
            mGuildLandOccupyLabs = new BJLanguageTextPair[2];
            mGuildLandOccupyLabs[0] = mBehavior.GetTextPair("friend_fighting_capacity");
            mGuildLandOccupyLabs[1] = mBehavior.GetTextPair("wait_state_label");
           
            dragTeam = mBehavior.GetComponent<DragTeamController>();
            dragTeam.SetStartCallBack(SetDragItemId);
            dragTeam.SetEndCallBack(DragEndFun);

            foreach(BJLanguageTextPair pair in mGuildLandOccupyLabs)
            {
                pair.Refresh();
            }
        }
        /// <summary>
        /// Reads the index back from the GameObject name, so the name must be a plain integer such
        /// as "3"; ResetItemIndex keeps it in that form.
        /// </summary>
        void SetDragItemId()
        {
            dragTeam.SetDragItemId(int.Parse(mBehavior.gameObject.name));
        }
        void DragEndFun()
        {
        
        }
        /// <summary>
        /// Null (the default) shows the waiting state and turns dragging off. Any other value shows
        /// icon, level, name and battleCombat from the JSON and turns dragging on; for example,
        /// level 30 and battleCombat 52000 show "30" and "52000".
        /// </summary>
        public void SetInfo(JsonValue json = null)
        {
            mJson = json;
            if (mJson == null)
            {
                mWaitState.SetActive(true);
                mNormalState.SetActive(false);
                dragTeam.enabled = false;
                IsCanDrag = false;
            }
            else
            {
                dragTeam.enabled = true;
                IsCanDrag = true;
                mWaitState.SetActive(false);
                mNormalState.SetActive(true);               
                KnapsackIconView iconView = iconReplace.GetComponent<KnapsackIconView>();
                iconView.Refresh(mJson.Get("icon").GetInt(), 0, true);
                lvLabel.text = mJson.Get("level").GetInt().ToString();
                nameLabel.text = mJson.Get("name").GetString();
                powerNumLabel.text = mJson.Get("battleCombat").GetInt().ToString();
            }
        }
        /// <summary>
        /// Renames the object and updates the drag id together, so a later drag start parses the
        /// same number set here. Does nothing once the behaviour is gone.
        /// </summary>
        public void ResetItemIndex(int newIndex)
        {
            if (mBehavior == null)
            {
                return;
            }
            mBehavior.gameObject.name = newIndex.ToString();            
            dragTeam.SetDragItemId(newIndex);
        }
        public GameObject GetGameObject()
        {
            if (mBehavior != null)
            {
                return mBehavior.gameObject;
            }
            return null;
        }
        public void DisableDrag()
        {
            dragTeam.enabled = false;
            IsCanDrag = false;
        }
        /// <summary>
        /// Returns null for a slot that was put into the waiting state.
        /// </summary>
        public JsonValue GetJson()
        {
            return mJson;
        }
    }
}
