/*
 * Create loads the tab prefab under the parent, keeps the owner's callback and calls Init with the
 * artifact's uid. Init rebuilds the tab from EidolonManager: the target name, the take-off button,
 * and one stat row per battle stat scaled by the star's assist rate. The change button opens the
 * artifact list panel on the current target, and both it and the take-off button end in
 * SendAssist. The server reply is written into the managers, then Init runs again on the same uid,
 * and only then does the owner's callback run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The assist tab of the artifact upgrade screen: whom the artifact assists and the share of its
    /// stats the target gets (assistRate of its star). The player can pick another target from the
    /// hero list or take the artifact off.
    /// </summary>
    public class ArtifactAssistCtr
    {
        private const string TAB_PREFAB_NAME = "artifact_assist_tab_obj";
        /// <summary>
        /// The command sent by SendAssist, whose reply OnAssistSuccess handles.
        /// </summary>
        private const short ASSIST_CMD = 30104;

        private LSharpBehavior mBehavior;
        private UILabel mTargetLab;
        private GameObject mPropGrid;
        private GameObject mPropItem;
        private GameObject mChangeBtn;
        private GameObject mDownBtn;
        private string mUid = string.Empty;
        private SystemDelegate.VoidDelegate mCallBack;

        public ArtifactAssistCtr(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mTargetLab = mBehavior.GetLabel("assist_target_lab");
            mPropGrid = mBehavior.GetCtrl("assist_prop_grid");
            mPropItem = mBehavior.GetCtrl("assist_prop_item");
            mChangeBtn = mBehavior.GetCtrl("assist_change_btn");
            mDownBtn = mBehavior.GetCtrl("assist_down_btn");
            mPropItem.SetActive(false);
            UIEventListener.Get(mChangeBtn).onClick = OnChange;
            UIEventListener.Get(mDownBtn).onClick = OnDown;
        }

        public static ArtifactAssistCtr Create(string uid, GameObject parent, SystemDelegate.VoidDelegate callBack)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(TAB_PREFAB_NAME);
            NGUIUtility.SetParent(go, parent);
            ArtifactAssistCtr ctr = BaseBehavior.GetControllerObj<ArtifactAssistCtr>(go);
            ctr.mCallBack = callBack;
            ctr.Init(uid);
            return ctr;
        }

        public void Init(string uid)
        {
            mUid = uid;
            // Old stat rows are removed first, so a rebuild after a reply does not stack rows.
            BJUtility.PurgeChildren(mPropGrid, false, false);
            ArtifactInfo info = EidolonManager.GetInstance().GetArtifactInfo(uid);
            // An unknown uid leaves an empty label, no take-off button and no stat rows. The
            // change button stays shown but returns at once.
            if (info == null)
            {
                mTargetLab.text = string.Empty;
                mDownBtn.SetActive(false);
                return;
            }
            mTargetLab.text = GetTargetName(info.assistId);
            // Take-off is offered only while the artifact assists someone.
            mDownBtn.SetActive(info.assistId != 0);
            ArtifactStarConfig starConfig = EidolonManager.GetInstance().GetArtifactStarConfig(info.id, info.star);
            // Without a star config the rate is 0, so every row shows 0.
            int rate = starConfig == null ? 0 : starConfig.assistRate;
            foreach (KeyValuePair<string, int> kv in info.GetBattlePropIntMap())
            {
                // For example, a stat of 1234 at rate 250 gives 1234 * 250 / 1000 = 308.
                GameObject go = NGUITools.AddChild(mPropGrid, mPropItem);
                go.SetActive(true);
                // assistRate is in thousandths, truncated as in the artifact detail panel.
                BaseBehavior.GetControllerObj<BattlePropItem>(go).Refresh(kv.Key, (kv.Value * rate / 1000).ToString());
            }
            mPropGrid.GetComponent<UIGrid>().repositionNow = true;
        }

        // assistId 0 is nobody; the player's own character id is the hero, any other an eidolon.
        private static string GetTargetName(int assistId)
        {
            if (assistId == 0)
            {
                return LanguageManager.GetInstance().GetText("artifact_no_assist");
            }
            if (assistId == HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
            {
                return PlayerInfo.GetInstance().GetName();
            }
            // An unknown eidolon id shows no name.
            EidolonConfig config = EidolonManager.GetInstance().GetEidolonConfig(assistId);
            return config == null ? string.Empty : config.GetName();
        }

        private void OnChange(GameObject go)
        {
            ArtifactInfo info = EidolonManager.GetInstance().GetArtifactInfo(mUid);
            if (info == null)
            {
                return;
            }
            // The lineup artifact cannot assist, so a tip is shown and no list opens.
            if (mUid == EmbattleManager.GetInstance().lineupArtifact)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("artifact_lineup_no_assist_tip"), true);
                return;
            }
            // The list opens on the current target, and the chosen id comes back through
            // SendAssist.
            ArtifactListPanelController.Create(info.assistId).SetCallBack(SendAssist);
        }

        private void OnDown(GameObject go)
        {
            // Id 0 means no target, so this takes the artifact off.
            SendAssist(0);
        }

        private void SendAssist(int eidolonId)
        {
            SocketNetCommand cmd = new SocketNetCommand(ASSIST_CMD, OnAssistSuccess);
            cmd.AddField("id", mUid);
            cmd.AddField("assistId", eidolonId);
            SocketManager.GetInstance().Send(cmd);
        }

        private void OnAssistSuccess(JsonValue json)
        {
            // A swap touches both sides: the old and new artifact and eidolon each come back when
            // changed.
            if (json.HasKey("oldArtifact"))
            {
                EidolonManager.GetInstance().AddOrUpdataArtifactInfo(json.Get("oldArtifact"));
            }
            if (json.HasKey("artifact"))
            {
                EidolonManager.GetInstance().AddOrUpdataArtifactInfo(json.Get("artifact"));
            }
            if (json.HasKey("eidolon"))
            {
                EidolonInfo info = new EidolonInfo();
                info.Init(json.Get("eidolon"));
                EidolonManager.GetInstance().AddEidolonInfo(info);
            }
            if (json.HasKey("oldEidolon"))
            {
                EidolonInfo info = new EidolonInfo();
                info.Init(json.Get("oldEidolon"));
                EidolonManager.GetInstance().AddEidolonInfo(info);
            }
            // The hero key only triggers the update, and HeroInfo is built from the whole reply.
            if (json.HasKey("hero"))
            {
                HeroManager.GetInstance().HeroInfoPropChange(new HeroInfo(json));
            }
            // The managers are updated before Init so the rebuild reads the new state, and the
            // owner hears of it last.
            Init(mUid);
            if (mCallBack != null)
            {
                mCallBack();
            }
        }
    }
}
