using UnityEngine;

namespace Base
{
    /// <summary>
    /// An entry of the artifact list popup: either a hero or eidolon (Init, with the artifact that
    /// assists it) or an artifact (InitArtifact, with its target or lineup mark). A click reports
    /// the eidolon id to the int callback, or the artifact uid to the string callback.
    /// </summary>
    public class ArtifactListItemController
    {
        /// <summary>
        /// The list picks the lineup artifact: the mark shows the lineup artifact, not assist targets.
        /// </summary>
        public bool isLineup;

        private LSharpBehavior mBehavior;
        private UILabel mNameLab;
        private UILabel mCombatLab;
        private UILabel mStateLab;
        private ArtifactItem mIcon;
        private int mEidolonId;
        private ArtifactInfo mInfo;
        private SystemDelegate.IntDelegate mCallBack;
        private SystemDelegate.StringDelegate mStringCallBack;

        public ArtifactListItemController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mNameLab = mBehavior.GetLabel("name_lab");
            mCombatLab = mBehavior.GetLabel("combat_lab");
            mStateLab = mBehavior.GetLabel("state_lab");
            mIcon = BaseBehavior.GetControllerObj<ArtifactItem>(mBehavior.GetCtrl("BattleWeaponItem"));
            mIcon.SetCallBacck(OnClick);
            UIEventListener.Get(mBehavior.gameObject).onClick = OnClick;
        }

        /// <summary>
        /// A hero entry: the player's own character id or an eidolon id.
        /// </summary>
        public void Init(int eidolonId)
        {
            mEidolonId = eidolonId;
            mInfo = null;
            if (eidolonId == HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
            {
                mNameLab.text = PlayerInfo.GetInstance().GetName();
                mCombatLab.text = HeroManager.GetInstance().GetHeroInfo().GetBattleCombat().ToString();
            }
            else
            {
                EidolonConfig config = EidolonManager.GetInstance().GetEidolonConfig(eidolonId);
                EidolonInfo eidolon = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(eidolonId);
                mNameLab.text = config == null ? string.Empty : config.GetName();
                mCombatLab.text = eidolon == null ? string.Empty : eidolon.GetBattleCombat().ToString();
            }
            string assistUid = EidolonManager.GetInstance().GetAssistArtifactUid(eidolonId);
            ArtifactInfo assist = EidolonManager.GetInstance().GetArtifactInfo(assistUid);
            mIcon.InitArtifact(assist);
            mStateLab.text = assist == null ? string.Empty : assist.GetName();
        }

        public void InitArtifact(ArtifactInfo info)
        {
            mInfo = info;
            mIcon.InitArtifact(info);
            mNameLab.text = info.GetName();
            mCombatLab.text = info.GetBattleCombate().ToString();
            if (isLineup)
            {
                bool inLineup = info.uid == EmbattleManager.GetInstance().lineupArtifact;
                mStateLab.text = inLineup ? LanguageManager.GetInstance().GetText("artifact_in_lineup") : string.Empty;
            }
            else if (info.assistId == 0)
            {
                mStateLab.text = string.Empty;
            }
            else if (info.assistId == HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
            {
                mStateLab.text = PlayerInfo.GetInstance().GetName();
            }
            else
            {
                EidolonConfig config = EidolonManager.GetInstance().GetEidolonConfig(info.assistId);
                mStateLab.text = config == null ? string.Empty : config.GetName();
            }
        }

        public void SetCallBack(SystemDelegate.IntDelegate callBack)
        {
            mCallBack = callBack;
        }

        public void SetStringCallBack(SystemDelegate.StringDelegate callBack)
        {
            mStringCallBack = callBack;
        }

        private void OnClick(GameObject go)
        {
            if (mInfo != null)
            {
                if (mStringCallBack != null)
                {
                    mStringCallBack(mInfo.uid);
                }
            }
            else if (mCallBack != null)
            {
                mCallBack(mEidolonId);
            }
        }
    }
}
