/*
 * Shows a read-only lineup screen for a target team described by a JSON reply. Create instantiates
 * the panel, binds this controller to it and passes the JSON to HandlerEmBattleData. That call
 * fills the slot array, the enemy unit list, one equipment block and the team power. The
 * constructor wires the labels and the close button and starts NextFrame, which waits a frame,
 * refreshes the text pairs, waits again and then runs InitEmBattle. InitEmBattle builds one icon
 * per enemy unit, shows the power and then builds the 3D team from the slots with role handling
 * turned off.
 */
using Base;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// 战斗出招界面 阵法
    /// </summary>
    public class FEBUIController : BaseEmbattle
    {
        protected const string GUI_PATH = "FEBattleUIPanel";
        protected const string PRE_EMBATTLE_ICON = "embattle_icon";
        protected const string ICON_CONTAINER = "container";
        protected const string SCROLL_VEIW = "scrollview";
        protected const string NATURE_CONTAINER = "eidolon_nature_grid";
        protected const string NATURE_ITEM = "eidolon_nature_item";
        protected string[] tips = new string[] { "embattle_tip2" };

        protected LSharpBehavior mBehavior;
        protected UIComponent mRoot;
        protected GameObject mPreRoleItem;
        protected GameObject mPre3DTeamItem;
        protected GameObject mNatureRestrainPos;
        protected UILabel battleVal;
        protected BJLanguageTextPair[] embattleLabs;
        protected NatureRestrainController mNatureRestrainController;
        /// <summary>
        /// Power shown on the panel, set from targetInfo.battleCombat; RefreshFihgtCapacityInfo
        /// replaces it with GetSelfTeamPower when that value is zero or less.
        /// </summary>
        protected int teamPower;
        /// <summary>
        /// Equipment of the last enemy entry whose equipmentIds is not null; NextAnim passes it to
        /// the 3D controller.
        /// </summary>
        protected JsonValue equipData;
        protected FEidolonInfo[] allFEidolonInfo;

        public FEBUIController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.gameObject.GetComponent<UIComponent>();

            mPreRoleItem = mBehavior.GetCtrl(PRE_EMBATTLE_ICON);
            embattleLabs = new BJLanguageTextPair[2];
            embattleLabs[0] = mBehavior.GetTextPair("stand_title_label");
            embattleLabs[0].key = EmbattleLanguageString.GetInstance().embattle_title;
            embattleLabs[1] = mBehavior.GetTextPair("embattle_prname_label");
            embattleLabs[1].key = EmbattleLanguageString.GetInstance().fighting_capacity;
            battleVal = mBehavior.GetLabel("embattle_val_label");
            mPre3DTeamItem = mBehavior.GetCtrl("embattle_obj");
            mNatureRestrainPos = mBehavior.GetCtrl("embattle_naturerestainpos_go");
            natureItemParent = mBehavior.GetCtrl(NATURE_CONTAINER);
            natureItem = mBehavior.GetCtrl(NATURE_ITEM);
            iconContainer = mBehavior.GetGrid(ICON_CONTAINER);
            scrollView = mBehavior.GetCtrl(SCROLL_VEIW).GetComponent<UIScrollView>();

            GameObject closeBtn = mBehavior.GetCtrl("stand_close");
            UIEventListener.Get(closeBtn).onClick = OnClose;

            mNatureRestrainController = NatureRestrainController.Create(mNatureRestrainPos);
            // The coroutine's first step yields before doing any work, so HandlerEmBattleData,
            // which Create calls right after construction, has filled the data before InitData and
            // InitEmBattle read it.
            mBehavior.StartCoroutine(NextFrame());
        }

        public static FEBUIController Create(JsonValue targetData)
        {
            GameObject root = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            root.name = GUI_PATH;
            // Attaches the controller by its type name; GetControllerObj then fetches that
            // instance from the same root.
            BaseBehavior.Create(root, "Base.FEBUIController");
            FEBUIController b = BaseBehavior.GetControllerObj<FEBUIController>(root);
            b.HandlerEmBattleData(targetData);
            return b;
        }

        public void HandlerEmBattleData(JsonValue json)
        {
            JsonValue teamJson = json.Get("targetTeam");
            int len = teamJson.GetLength();
            // One slot per targetTeam element, in order; an empty array gives no slots.
            mRetEmbattles = new int[len];
            for (int i = 0; i < len; i++)
            {
                mRetEmbattles[i] = teamJson.Get(i).GetInt();
            }

            JsonValue allEidolon = json.Get("enemyInfo");
            // A missing or empty enemyInfo leaves allFEidolonInfo null, and InitAllEidolonList
            // then builds no icons.
            if (allEidolon != null)
            {
                len = allEidolon.GetLength();
                if (len > 0)
                {
                    allFEidolonInfo = new FEidolonInfo[len];
                    for (int i = 0; i < len; i++)
                    {
                        allFEidolonInfo[i] = new FEidolonInfo(allEidolon.Get(i));
                        // Later entries overwrite earlier ones, so with equipment on entries 0 and
                        // 2 the panel uses entry 2's.
                        if (!allFEidolonInfo[i].equipData.IsNull())
                        {
                            equipData = allFEidolonInfo[i].equipData;
                        }
                    }
                }
            }
            teamPower = json.Get("targetInfo").Get("battleCombat").GetInt();
        }

        protected override void InitData()
        {
            foreach (BJLanguageTextPair pair in embattleLabs)
            {
                pair.Refresh();
            }
        }

        protected override void RefreshIcons()
        {
            iconContainer.Reposition();
            scrollView.ResetPosition();
        }

        #region 界面初始化
        private IEnumerator NextFrame()
        {
            yield return 0;
            InitData();
            yield return 0;
            mBehavior.StartCoroutine(InitEmBattle());
        }

        protected virtual IEnumerator InitEmBattle()
        {
            InitAllEidolonList();
            yield return 0;
            RefreshFihgtCapacityInfo(teamPower);
            yield return mBehavior.StartCoroutine(NextAnim());
        }

        protected void InitAllEidolonList()
        {
            int len = allFEidolonInfo == null ? 0 : allFEidolonInfo.Length;
            mAllIconCtrls = new EmbattleIconCtrl[len];
            for (int i = 0; i < len; i++)
            {
                FEidolonInfo eidolonInfo = allFEidolonInfo[i];
                int CharactorId = eidolonInfo.charactorId;
                mAllIconCtrls[i] = EmbattleIconCtrl.Create(mPreRoleItem, iconContainer.gameObject, CharactorId, eidolonInfo.level, eidolonInfo.star, eidolonInfo.level, i);
                // The name is max level minus level in three digits, max star minus star in two,
                // then nature and id: with max level 100, level 80, max star 5, star 3, nature 1
                // and id 1001 it is 020021001, and SetIconState then rewrites its first character.
                mAllIconCtrls[i].SetName(string.Format("{0:000}{1:00}{2}{3}", GlobalConfig.GetInstance().GetEidolonMaxLevel() - eidolonInfo.level, GlobalConfig.GetInstance().GetEidolonMaxStar() - eidolonInfo.star, eidolonInfo.nature, CharactorId));
                SetIconState(mAllIconCtrls[i], true);
            }

            RefreshIcons();
        }

        public void RefreshFihgtCapacityInfo(int power = -1)
        {
            // Zero or a negative value, including the default -1, falls back to GetSelfTeamPower.
            if (power <= 0)
            {
                power = GetSelfTeamPower();
            }
            teamPower = power;
            battleVal.text = power.ToString();
        }

        protected IEnumerator NextAnim()
        {
            int renderQueue = mRoot.GetPanel().drawCalls[0].renderQueue;
            mHandler3DCtrl = Embattle3DController.Create(mPre3DTeamItem);
            mHandler3DCtrl.InitHeroEquip(equipData);
            // Role handling is off on this 3D team, which is built from the target slots with the
            // stored equipment.
            mHandler3DCtrl.SetCanHandlerRole(false);
            yield return mBehavior.StartCoroutine(mHandler3DCtrl.RefreshTeam(mRetEmbattles));
            // Runs only after RefreshTeam's coroutine has finished.
            mBehavior.RecordUI(mBehavior.transform, true);
        }
        #endregion

        protected void OnClose(GameObject go)
        {
            mRoot.End();
        }

        protected void SetIconState(BaseEmbattleIconCtrl ctrl, bool isUp)
        {
            EmbattleIconCtrl ctr = ctrl as EmbattleIconCtrl;

            char c;
            if (isUp)
            {
                c = '0';
            }
            else
            {
                c = '1';
            }
            string newName = ctrl.GetName();
            // Only the first character changes, to '0' when up and '1' otherwise, so the name must
            // be non-empty and ctrl must be an EmbattleIconCtrl for ctr to be non-null.
            newName = string.Format("{0}{1}", c, newName.Substring(1));
            ctr.SetName(newName);
            ctr.SetIconState(isUp);
        }
    }
}
