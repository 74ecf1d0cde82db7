/*
 * Shows a scrolling picker panel that lets the player choose either an eidolon (or the hero) as an
 * assist target or an artifact. Create fills the panel with sorted eidolons, adds a hero slot
 * where needed, and reports the picked id through the int callback. The two CreateArtifact
 * overloads fill it with ArtifactInfo entries and report the picked uid through the string
 * callback. panelState records which factory built the panel, and only state 1 refuses the lineup
 * artifact. A pick or a backdrop click starts the collapse tween; the panel opens with a vertical
 * grow tween.
 */
using MathUtility;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

namespace Base
{
    public class ArtifactListPanelController
    {
        LSharpBehavior mBehavior;

        /// <summary>
        /// Asset name that every factory passes to AssetBundleLoad to instantiate the panel prefab.
        /// </summary>
        const string PANEL_NAME = "ArtifactListPanel";
        //退出背景
        GameObject mExitBg;
        //标题
        UILabel mTitle;
        UILabel mTipLab;
        private GameObject mArtifactItem;
        /// <summary>
        /// Guards EnterPanel(false) so the closing tween, and the UIComponent.End it triggers,
        /// start only once even when exit is clicked repeatedly or a pick follows a click.
        /// </summary>
        bool isFirstEnd = true;
        //界面默认值
        int mAssistId;
        /// <summary>
        /// Receives the picked eidolon id from ChangeId; while it is null, a pick only closes the
        /// panel.
        /// </summary>
        SystemDelegate.IntDelegate mCallBack;
        /// <summary>
        /// Receives the picked artifact uid from ChangeArtifact; while it is null, a pick only
        /// closes the panel.
        /// </summary>
        SystemDelegate.StringDelegate mStringCallBack;

        /// <summary>
        /// Set only by the list overload of CreateArtifact and copied into each item as isLineup.
        /// </summary>
        bool isChangeLineup;

        /// <summary>
        /// Marks the panel as not ready for the guide before looking up its controls and starting
        /// the open tween; InitModel marks it ready again.
        /// </summary>
        public ArtifactListPanelController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            GuidePause.SetReady(mBehavior.gameObject, false);
            this.InitModel();
        }
        /// <summary>
        /// 0 means built by Create, 1 by CreateArtifact(uid), 2 by CreateArtifact(list);
        /// ChangeArtifact checks for 1.
        /// </summary>
        private int panelState;
        public static ArtifactListPanelController Create(int roldId)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            ArtifactListPanelController ctr = go.GetControllerObj<ArtifactListPanelController>();
            ctr.panelState = 0;
            ctr.Init(roldId);
            return ctr;
        }

        /// <summary>
        /// Lists every artifact except artifactUid and moves the lineup artifact to the end. When
        /// nothing is left it shows a weak tip and returns null without creating a panel. Example:
        /// artifacts A, B, C with uid B and lineup A give [C, A].
        /// </summary>
        public static ArtifactListPanelController CreateArtifact(string artifactUid)
        {
            List<ArtifactInfo> list = EidolonManager.GetInstance().GetAllArtifactInfoList();
            ArtifactInfo delInfo = EidolonManager.GetInstance().GetArtifactInfo(artifactUid);
            if (delInfo != null)
            {
                list.Remove(delInfo);
            }
            ArtifactInfo lineInfo = EidolonManager.GetInstance().GetArtifactInfo(EmbattleManager.GetInstance().lineupArtifact);
            if (lineInfo != null)
            {
                list.Remove(lineInfo);
                list.Add(lineInfo);
            }
            if (list.Count <= 0)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("none_artifact_can_assist"),true);
                return null;
            }
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            ArtifactListPanelController ctr = go.GetControllerObj<ArtifactListPanelController>();

            ctr.artifactInfos = list;
            ctr.panelState = 1;
            ctr.InitArtifact();
            return ctr;
        }

        /// <summary>
        /// Shows exactly the caller's list, unfiltered, with every item flagged as a lineup choice.
        /// </summary>
        public static ArtifactListPanelController CreateArtifact(List<ArtifactInfo> artifactInfos)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            ArtifactListPanelController ctr = go.GetControllerObj<ArtifactListPanelController>();

            ctr.isChangeLineup = true;
            ctr.artifactInfos = artifactInfos;
            ctr.panelState = 2;
            ctr.InitArtifact();
            return ctr;
        }

        /// <summary>
        /// Data for the artifact modes; InitArtifact sizes the list from its count, so it must be
        /// assigned before InitArtifact runs.
        /// </summary>
        List<ArtifactInfo> artifactInfos = new List<ArtifactInfo>();
        void InitArtifact()
        {
            uIMultiEndlessList = new UIMultiEndlessList(mBehavior,2, "artifact");
            // Each visible cell is filled through OnInitArtifactItem by its realIndex into
            // artifactInfos; mArtifactItem is the cell template found in InitModel.
            uIMultiEndlessList.Init(OnInitArtifactItem, artifactInfos.Count, mArtifactItem);
        }

        void OnInitArtifactItem(GameObject itemObj, int realIndex)
        {
            ArtifactListItemController controllerObj = itemObj.GetControllerObj<ArtifactListItemController>();
            controllerObj.isLineup = isChangeLineup;
            controllerObj.InitArtifact(artifactInfos[realIndex]);
            // Picks made on an item come back as uids through ChangeArtifact.
            controllerObj.SetStringCallBack(ChangeArtifact);
        }

        void InitModel()
        {
            this.mExitBg = this.mBehavior.GetCtrl("exit_bg");
            UIEventListener.Get(mExitBg).onClick = OnExit;
            this.mTitle = this.mBehavior.GetLabel("title_lab");
            this.mTipLab = this.mBehavior.GetLabel("tip_lab");
            this.mArtifactItem = this.mBehavior.GetCtrl("Artifact_item_go");
            this.mTipLab.text = LanguageManager.GetInstance().GetText(string.Empty);
            this.EnterPanel(true);

            GuidePause.SetReady(mBehavior.gameObject, true);
        }
        void SetGuildPause()
        {
            GuidePause.SetReady(mBehavior.gameObject, true);
        }
        /// <summary>
        /// With true, scale y grows from 0 to 1 in 0.1 s and the guide is marked ready at the end.
        /// With false, scale y shrinks from 1 to 0 in 0.15 s and then the UIComponent ends, only on
        /// the first call.
        /// </summary>
        void EnterPanel(bool isEnter)
        {
            GameObject obj = mBehavior.gameObject;
            if (isEnter)
            {
                obj.transform.localScale = new UnityEngine.Vector3(1f, 0f, 1f);
                TweenParms tweenParms = new TweenParms().Prop("localScale", new UnityEngine.Vector3(1f, 1f, 1f));
                tweenParms.OnComplete(SetGuildPause);
                HOTween.To(obj.transform, 0.1f, tweenParms);
            }         
            else if (isFirstEnd)
            {
                isFirstEnd = false;
                obj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                TweenParms tweenParms = new TweenParms().Prop("localScale", new UnityEngine.Vector3(1f, 0f, 1f));
                tweenParms.OnComplete(mBehavior.GetComponent<UIComponent>().End);
                HOTween.To(obj.transform, 0.15f, tweenParms);
            }
            
        }

        #region

        void Init(int roldId)
        {
            GridItem(roldId);
        }

        UIMultiEndlessList uIMultiEndlessList;
        /// <summary>
        /// Eidolons shown by Create; OnInitItem indexes into this list, offset by one when cell 0
        /// holds the hero.
        /// </summary>
        List<EidolonInfo> list;

        void GridItem(int roldId)
        {
            this.mAssistId = roldId;
            uIMultiEndlessList = new UIMultiEndlessList(mBehavior,2, "artifact");

            list = new List<EidolonInfo>(EidolonManager.GetInstance().GetEidolonInfoMap().Values);

            // The eidolon being assisted is left out of its own list; nothing is removed when the
            // id is 0 or equals the hero's own id.
            if (mAssistId != 0 && mAssistId != HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
            {
                list.Remove(EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(mAssistId)); 
            }
            EidolonInfo eidolon1 = null;   
            // Bubble sort: eidolons with no assist artifact (empty uid) move ahead of those that
            // have one, and within each group higher battle combat comes first. Example: X(has,
            // 500), Y(none, 300), Z(none, 800) ends as Z, Y, X.
            for (int j = 0; j < list.Count; j++)
            {
                for (int i = 0; i < list.Count - 1 - j; i++)
                {
                    bool heroHasUseArtifact = EidolonManager.GetInstance().GetAssistArtifactUid(list[i].GetEidolonID()) != string.Empty;
                    bool nextHeroHasUseArtifact = EidolonManager.GetInstance().GetAssistArtifactUid(list[i + 1].GetEidolonID()) != string.Empty;
                    if (heroHasUseArtifact && !nextHeroHasUseArtifact)
                    {
                        eidolon1 = list[i];
                        list[i] = list[i + 1];
                        list[i + 1] = eidolon1;
                        eidolon1 = null;
                    }
                    else if (!heroHasUseArtifact && nextHeroHasUseArtifact)
                    {
                        continue;
                    }
                    else if (heroHasUseArtifact == nextHeroHasUseArtifact && list[i].GetBattleCombat() < list[i + 1].GetBattleCombat())
                    {
                        eidolon1 = list[i];
                        list[i] = list[i + 1];
                        list[i + 1] = eidolon1;
                        eidolon1 = null;
                    }
                }
            }
            // The cell count adds one for the hero slot whenever the id is not the hero's own, 0
            // included. Example: 3 eidolons, assisting one of them, leaves 2 in the list and makes
            // 3 cells.
            if (mAssistId != 0)
            {
                if (mAssistId != HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
                {
                    uIMultiEndlessList.Init(OnInitItem, list.Count + 1, mArtifactItem);
                }
                else 
                {
                    uIMultiEndlessList.Init(OnInitItem, list.Count, mArtifactItem); 
                }
            }
            else
            {
                uIMultiEndlessList.Init(OnInitItem, list.Count + 1, mArtifactItem); 
            }
        }

        /// <summary>
        /// Mirrors GridItem's count: unless mAssistId is the hero's id, cell 0 shows the hero and
        /// cell n shows list[n-1].
        /// </summary>
        public void OnInitItem(GameObject itemObj, int realIndex)
        {
            ArtifactListItemController controllerObj = itemObj.GetControllerObj<ArtifactListItemController>();
            if (mAssistId != HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
            {
                if (realIndex == 0)
                {
                    controllerObj.Init(HeroManager.GetInstance().GetHeroInfo().GetCharactorId());
                }
                else
                {
                    controllerObj.Init(list[realIndex - 1].GetEidolonID());
                }
            }
            else
            {
                controllerObj.Init(list[realIndex].GetEidolonID());
            }
            controllerObj.SetCallBack(ChangeId);
        }

        /// <summary>
        /// A backdrop click closes the panel without invoking either callback.
        /// </summary>
        private void OnExit(GameObject go)
        {
            this.EnterPanel(false);
            BJDebug.Log("xxxxxx");
        }

        public void ChangeId(int id)
        {
            // Starts the close tween before reporting the id.
            this.OnExit(null);
            if (mCallBack != null)
                mCallBack(id);
        }

        public void ChangeArtifact(string id)
        {
            // In the exclude-one-artifact mode the lineup artifact is listed but cannot be chosen;
            // the panel stays open and shows a tip instead.
            if (panelState == 1 && id == EmbattleManager.GetInstance().lineupArtifact)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("artifact_lineup_no_assist_tip"), true);
                return;
            }
            this.OnExit(null);
            if (mStringCallBack != null)
                mStringCallBack(id);
        }

        public void SetCallBack(SystemDelegate.IntDelegate callBack)
        {
            this.mCallBack = callBack;
        }

        public void SetStringCallBack(SystemDelegate.StringDelegate callBack)
        {
            this.mStringCallBack = callBack;
        }
        #endregion
    }
}
