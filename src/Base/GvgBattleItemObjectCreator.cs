/*
 * Builds and drives one portrait entry in the guild-versus-guild battle roster. Create clones a
 * template under a parent, the constructor looks up the level, name, head icon and background
 * widgets on the clone, and Init fills them from a team's JSON. Each entry records its side and
 * its position and listens for the "battle_gvg_ui_is_die_show" event, so one broadcast updates
 * every entry at once. The entry just before the announced position shows its defeat state, and
 * only the entry at that position shows its name background.
 */
using UnityEngine;

namespace Base
{
    public class GvgBattleItemObjectCreator
    {
        private LSharpBehavior mBehaviour;

        private UILabel mLevelLabel;

        private UISprite mHeadIcon;

        private GameObject mHeadBg;

        private UILabel mNameLabel;

        private GameObject mIsDieBg;

        private GameObject mNameBg;

        private UISprite mHeadIconDie;

        /// <summary>
        /// Side of this entry as passed to Init: 1 for attackers and 0 for defenders. It is
        /// compared with the event's first argument.
        /// </summary>
        private int mIsAttack_;

        /// <summary>
        /// Zero-based position of this entry within its side's list.
        /// </summary>
        private int mIndex_;

        public GvgBattleItemObjectCreator(LSharpBehavior behaviour)
        {
            mBehaviour = behaviour;

            mLevelLabel = mBehaviour.GetLabel("level_label");
            mHeadIcon = mBehaviour.GetSprite("head_icon");
            mHeadIconDie = mBehaviour.GetSprite("head_icon_die");
            mNameLabel = mBehaviour.GetLabel("name_label");
            mIsDieBg = mBehaviour.GetCtrl("is_die_bg");
            mNameBg = mBehaviour.GetCtrl("name_bg");
            mHeadBg = mBehaviour.GetCtrl("head_bg");

            // Registered on construction; IsShowDieSprite returns early if the behaviour is gone.
            EventNotificationCenter.GetInstance().AddListener<int, int, bool>("battle_gvg_ui_is_die_show", IsShowDieSprite);
        }

        public static GvgBattleItemObjectCreator Create(GameObject parent, GameObject preItem, JsonValue json, int _isAttack, int _index)
        {
            GameObject item = NGUITools.AddChild(parent, preItem);
            item.SetActive(true);

            // The controller comes from the clone's behaviour, so its widget lookups are done
            // before Init writes into them.
            GvgBattleItemObjectCreator ctrl = BaseBehavior.GetControllerObj<GvgBattleItemObjectCreator>(item);
            ctrl.Init(json,_isAttack, _index);

            return ctrl;
        }

        public void SetName(string name)
        {
            mBehaviour.name = name;
        }

        /// <summary>
        /// Example: event (1, 2, false) with three attackers. The attacker at index 1 swaps to its
        /// die icon and shows the die label, the attacker at index 2 shows its name background, and
        /// attackers 0 and 1 hide theirs. Entries of the other side ignore the event.
        /// </summary>
        private void IsShowDieSprite(int isAttack, int index,bool IsDoubleKill)
        {
            if(mBehaviour == null)
            {
                return;
            }

            if (isAttack == mIsAttack_){
                if (mIndex_ == (index-1))
                {

                    // When the flag is set, the live icon stays, the label gets the
                    // "is_triple_kill" text and a weak tip is raised. Otherwise the die icon
                    // replaces the live one.
                    if (IsDoubleKill)
                    {
                        mHeadIcon.gameObject.SetActive(true);
                        mHeadIconDie.gameObject.SetActive(false);
                        mIsDieBg.GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText("is_triple_kill");

                        WeakTipController.Create(LanguageManager.GetInstance().GetText("is_triple_kill_out_battle"), true);
                    }
                    else
                    {
                        mHeadIcon.gameObject.SetActive(false);
                        mHeadIconDie.gameObject.SetActive(true);
                        mIsDieBg.GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText("occupy_ui_die"); ;
                    }


                    mIsDieBg.SetActive(true); 
                }

                if(mIndex_== index)
                {
                    mNameBg.SetActive(true);
                }
                else
                {
                    mNameBg.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Scans "members" for the first one whose "isHero" is 1. If none matches, the last member
        /// is returned, and an empty list gives null.
        /// </summary>
        public JsonValue GetPlayerData(JsonValue json)
        {
            JsonValue retValue = null;
            for (int i = 0; i < json.Get("members").GetLength(); i++)
            {
                retValue = json.Get("members").Get(i);
                if (retValue.Get("isHero").GetInt() == 1)
                {
                    return retValue;
                }
            }
            return retValue;
        }

        public void Init(JsonValue json, int _isAttack ,int _index)
        {
            JsonValue hero = GetPlayerData(json);
            mIsAttack_ = _isAttack;
            mIndex_ = _index;
            mLevelLabel.text = hero.Get("level").GetString();
            mHeadIcon.spriteName = hero.Get("connectId").GetString();
            mHeadIconDie.spriteName = hero.Get("connectId").GetString();
            mNameLabel.text = hero.Get("name").GetString();

            // Only the first entry (index 0) starts with its name background shown.
            if (_index > 0)
            {
                mNameBg.SetActive(false);
            }
            else
            {
                mNameBg.SetActive(true);
            }

            mHeadBg.SetActive(true);
            // Every entry starts alive: death label hidden, live icon shown and die icon hidden.
            mIsDieBg.SetActive(false);

            mHeadIcon.gameObject.SetActive(true);
            mHeadIconDie.gameObject.SetActive(false);
        }

        private void Destroy()
        {

            EventNotificationCenter.GetInstance().RemoveListener<int, int, bool>("battle_gvg_ui_is_die_show", IsShowDieSprite);
        }
    }
}
