/*
 * Drives the artifact upgrade screen: a scrolling list of owned artifacts, a header with the
 * selected artifact's name, level, stars and model, and four tabs (level, star, step, assist) that
 * each host a sub-controller. The selection lives in curId and the open tab in currentState.
 * OnClockItem changes the selection, and RefreshState re-opens the current tab so its
 * sub-controller re-inits with the new uid. Sub-controllers are created on the first visit to
 * their tab and get RefreshPanel as a callback, which redraws the header and the list cells. The
 * static isOnCreate flag lets Create supply a starting uid without the constructor or ShowList
 * overwriting it.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

namespace Base
{
    public class ArtifactPromoteCtr
    {
        private LSharpBehavior mBehavior;
        /// <summary>
        /// 1.级别  2.星级  3.阶级
        /// </summary>
        private int currentState;
        private UIComponent mRoot;
        private GameObject levelBtn;
        private GameObject starBtn;
        private GameObject stepBtn;
        private GameObject assistBtn;
        private GameObject levelNotify;
        private GameObject starNotify;
        private GameObject stepNotify;
        private GameObject assistNotify;
        private GameObject levelObj;
        private GameObject starObj;
        private GameObject stepObj;
        private GameObject assistObj;
        private GameObject guideObj;
        private GameObject artifactItem;
        private GameObject modeParent;
        private UILabel levelLab;
        private UILabel starLab;
        private UILabel nameLab;
        private List<ArtifactInfo> allInfos;
        private string curId = string.Empty;
        private ArtifactLevelCtr mLevelCtr;
        private ArtifactStarCtr mStarCtr;
        private ArtifactStepCtr mStepCtr;
        private ArtifactAssistCtr mAssistCtr;
        private UITexture panelBg;
        private UIEndlessList endlessList;
        /// <summary>
        /// Config id of the model currently under modeParent; EidolonModelView compares against it
        /// to skip reloading the same model.
        /// </summary>
        private int modelId;
        /// <summary>
        /// True only while Create runs. While it is set, the constructor skips InitStart and
        /// ShowList keeps curId as given.
        /// </summary>
        public static bool isOnCreate { private set; get; }
        /// <summary>
        /// When the panel is built outside Create, it starts on the level tab and ShowList selects
        /// the first artifact in sorted order.
        /// </summary>
        public ArtifactPromoteCtr(LSharpBehavior mBehavior_)
        {
            mBehavior = mBehavior_;
            if (!isOnCreate)
            {
                currentState = 1;
                InitStart();
            }
        }

        /// <summary>
        /// Sets the flag before instantiating the prefab so that setup is left to this method. It
        /// then sets the level tab and artifactUid, runs InitStart, and clears the flag.
        /// </summary>
        public static ArtifactPromoteCtr Create(string artifactUid)
        {
            isOnCreate = true;
            GameObject panel = AssetBundleLoad.Instance.CreateGameObject("ArtifactPromotePanel");
            ArtifactPromoteCtr ctr = panel.GetControllerObj<ArtifactPromoteCtr>();
            ctr.currentState = 1;
            ctr.curId = artifactUid;
            ctr.InitStart();
            isOnCreate = false;
            return ctr;
        }

        /// <summary>
        /// Binds controls and tab clicks. ShowList must come before EidolonModelView and
        /// RefreshState because both read curId, which ShowList may set.
        /// </summary>
        private void InitStart()
        {
            mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
            levelBtn = mBehavior.GetCtrl("level_up_btn");
            starBtn = mBehavior.GetCtrl("rising_star_btn");
            stepBtn = mBehavior.GetCtrl("upgrade_step_btn");
            assistBtn = mBehavior.GetCtrl("assist_btn");
            levelNotify = mBehavior.GetCtrl("levelNotifySprite");
            starNotify = mBehavior.GetCtrl("starNotifySprite");
            stepNotify = mBehavior.GetCtrl("stepNotifySprite");
            assistNotify = mBehavior.GetCtrl("assistNotifySprite");
            levelObj = mBehavior.GetCtrl("level_obj");
            starObj = mBehavior.GetCtrl("star_obj");
            stepObj = mBehavior.GetCtrl("step_obj");
            assistObj = mBehavior.GetCtrl("assist_obj");
            artifactItem = mBehavior.GetCtrl("BattleWeaponItem");
            levelLab = mBehavior.GetLabel("awake_target_level_label");
            starLab = mBehavior.GetLabel("eidolon_info_star_Label_icon");
            nameLab = mBehavior.GetLabel("awake_eidolon_name_label");
            modeParent = mBehavior.GetCtrl("awake_modle_offest");
            panelBg = mBehavior.GetTexture("lineup_panel_bg1");
            UIEventListener.Get(levelBtn).onClick = OnLevelItem;
            UIEventListener.Get(starBtn).onClick = OnStarItem;
            UIEventListener.Get(stepBtn).onClick = OnStepItem;
            UIEventListener.Get(assistBtn).onClick = OnAssistItem;
            ShowList();
            EidolonModelView();
            RefreshState();
        }

        /// <summary>
        /// Switches the selection to uid, reloads the model only if its config id changed, and
        /// re-runs the open tab so its sub-controller shows the new artifact.
        /// </summary>
        public void OnClockItem(string uid)
        {
            this.curId = uid;
            this.EidolonModelView();
            this.RefreshState();
        }

        /// <summary>
        /// State 4 is the assist tab; any value outside 1 to 4 does nothing.
        /// </summary>
        private void RefreshState()
        {
            switch(currentState)
            {
                case 1: OnLevelItem(null);
                    break;
                case 2: OnStarItem(null);
                    break;
                case 3: OnStepItem(null);
                    break;
                case 4: OnAssistItem(null);
                    break;
            }
        }

        /// <summary>
        /// Each tab handler follows the same steps. It records its state, forces its toggle on and
        /// calls the toggle's Start, shows only its own container, then creates its sub-controller
        /// once or re-inits the existing one with curId. RefreshState calls these handlers with a
        /// null object.
        /// </summary>
        private void OnLevelItem(GameObject gameObject)
        {
            this.currentState = 1;
            var toggle = levelBtn.GetComponent<UIToggle>();
            toggle.value = true;
            toggle.Start();

            this.starObj.SetActive(false);
            this.levelObj.SetActive(true);
            this.stepObj.SetActive(false);
            this.assistObj.SetActive(false);
            if (mLevelCtr == null)
            {
                // RefreshPanel is the callback the sub-controller uses after it changes the
                // artifact.
                this.mLevelCtr = ArtifactLevelCtr.Create(this.curId, levelObj, RefreshPanel);
            }
            else
            {
                mLevelCtr.Init(this.curId);
            }
        }

        /// <summary>
        /// Redraws the header from curId and asks the list to update its visible cells, so changed
        /// level or star values show in both places.
        /// </summary>
        private void RefreshPanel()
        {
            this.ShowInfo();
            this.endlessList.UpdateItem();
        }

        private void OnStarItem(GameObject gameObject)
        {
            this.currentState = 2;
            var toggle = starBtn.GetComponent<UIToggle>();
            toggle.value = true;
            toggle.Start();

            this.starObj.SetActive(true);
            this.levelObj.SetActive(false);
            this.stepObj.SetActive(false);
            this.assistObj.SetActive(false);
            if (this.mStarCtr == null)
            {
                this.mStarCtr = ArtifactStarCtr.Create(this.curId, this.starObj, RefreshPanel);
            }
            else
            {
                this.mStarCtr.Init(this.curId);
            }
        }

        private void OnStepItem(GameObject gameObject)
        {
            this.currentState = 3;
            var toggle = stepBtn.GetComponent<UIToggle>();
            toggle.value = true;
            toggle.Start();

            this.starObj.SetActive(false);
            this.levelObj.SetActive(false);
            this.stepObj.SetActive(true);
            this.assistObj.SetActive(false);
            if (this.mStepCtr == null)
            {
                this.mStepCtr = ArtifactStepCtr.Create(this.curId, this.stepObj, RefreshPanel);
            }
            else
            {
                this.mStepCtr.Init(this.curId);
            }
        }

        private void OnAssistItem(GameObject gameObject)
        {
            this.currentState = 4;
            var toggle = assistBtn.GetComponent<UIToggle>();
            toggle.value = true;
            toggle.Start();

            this.starObj.SetActive(false);
            this.levelObj.SetActive(false);
            this.stepObj.SetActive(false);
            this.assistObj.SetActive(true);

            if (this.mAssistCtr == null)
            {
                this.mAssistCtr = ArtifactAssistCtr.Create(this.curId, this.assistObj,RefreshPanel);
            }
            else
            {
                this.mAssistCtr.Init(this.curId);
            } 
        }

        /// <summary>
        /// Loads and sorts every artifact, picks the first as the selection unless Create supplied
        /// one, and sizes the endless list.
        /// </summary>
        public void ShowList()
        {
            List<ArtifactInfo> eidolons = EidolonManager.GetInstance().GetAllArtifactInfoList();
            this.allInfos = SortArtifactInfo(eidolons);
            if (!isOnCreate)
            {
                // With no artifacts, curId becomes empty.
                this.curId = allInfos.Count > 0 ? allInfos[0].uid : string.Empty;
            }
            endlessList = mBehavior.GetCtrl("eidolon_list_panel_obj").GetComponent<UIEndlessList>();
            int count = allInfos.Count;
            // At least five cells are shown; extra cells render as empty slots in OnInitItem.
            // Example: 2 artifacts give 5 cells, 3 of them empty; 7 artifacts give 7 cells.
            endlessList.Init(OnInitItem, count > 4 ? count : 5, artifactItem);
        }

        /// <summary>
        /// Bubble sort in place on the list passed in, which is also returned. Order: the lineup
        /// artifact first, then artifacts with a nonzero assistId, then higher star, then higher
        /// level, then higher levelUpType from config. Example: with equal assist status and stars,
        /// levels 3 and 5 swap so that 5 leads.
        /// </summary>
        public List<ArtifactInfo> SortArtifactInfo(List<ArtifactInfo> list)
        {
            ArtifactInfo eidolon1 = null;
            for (int j = 0; j < list.Count; j++)
            {
                for (int i = 0; i < list.Count - 1 - j; i++)
                {
                    // A lineup artifact in slot i is never moved back, and one in slot i+1 is
                    // always swapped forward, so it bubbles to index 0.
                    bool heroHasAssist = list[i].uid == EmbattleManager.GetInstance().lineupArtifact;
                    if (heroHasAssist)
                    {
                        continue;
                    }
                    else
                    {
                        bool nextHeroHasAssist = list[i + 1].uid == EmbattleManager.GetInstance().lineupArtifact;
                        if (nextHeroHasAssist)
                        {
                            eidolon1 = list[i];
                            list[i] = list[i + 1];
                            list[i + 1] = eidolon1;
                            eidolon1 = null;
                        }
                        else
                        {
                            bool heroHasUseArtifact = list[i].assistId != 0;
                            bool nextHeroHasUseArtifact = list[i + 1].assistId != 0;
                            if (heroHasUseArtifact && !nextHeroHasUseArtifact)
                            {

                                continue;
                            }
                            else if (!heroHasUseArtifact && nextHeroHasUseArtifact)
                            {
                                eidolon1 = list[i];
                                list[i] = list[i + 1];
                                list[i + 1] = eidolon1;
                                eidolon1 = null;
                            }
                            else
                            {
                                if (list[i].star > list[i + 1].star)
                                {
                                    continue;
                                }
                                else if (list[i].star < list[i + 1].star)
                                {
                                    eidolon1 = list[i];
                                    list[i] = list[i + 1];
                                    list[i + 1] = eidolon1;
                                    eidolon1 = null;
                                }
                                else
                                {
                                    if (list[i].level > list[i + 1].level)
                                    {
                                        continue;
                                    }
                                    else if (list[i].level < list[i + 1].level)
                                    {
                                        eidolon1 = list[i];
                                        list[i] = list[i + 1];
                                        list[i + 1] = eidolon1;
                                        eidolon1 = null;
                                    }
                                    else
                                    {
                                        // Reached only when assist status, star and level all tie,
                                        // so config lookups happen only for such pairs.
                                        ArtifactConfig config1 = EidolonManager.GetInstance().GetArtifactConfigById(list[i].id);
                                        ArtifactConfig config2 = EidolonManager.GetInstance().GetArtifactConfigById(list[i + 1].id);
                                        if (config1.levelUpType < config2.levelUpType)
                                        {
                                            eidolon1 = list[i];
                                            list[i] = list[i + 1];
                                            list[i + 1] = eidolon1;
                                            eidolon1 = null;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// A realIndex past the data means a padding cell, which gets null.
        /// </summary>
        private void OnInitItem(GameObject itemObj, int realIndex)
        {
            ArtifactItem artifactItem = itemObj.GetControllerObj<ArtifactItem>();
            if (realIndex < allInfos.Count)
            {
                ArtifactInfo info = allInfos[realIndex];
                artifactItem.InitE(info, this);
                // The selected artifact's toggle is turned on only if it is not already on; after
                // that, every real cell is told whether it is the selection.
                if (info.uid == curId)
                {
                    UIToggle item = itemObj.GetComponent<UIToggle>();
                    if (!item.value)
                    {
                        item.value = true;
                        item.Start();
                    }
                }
                artifactItem.SetSelected(info.uid == curId);
            }
            else
            {
                artifactItem.InitE(null, this);
            }
        }

        /// <summary>
        /// The header is refreshed on every call, but the model reloads only when the selected
        /// artifact's config id differs from the one shown. Artifacts that share a config id
        /// therefore reuse the model already loaded.
        /// </summary>
        private void EidolonModelView()
        {
            this.ShowInfo();
            if (modelId == EidolonManager.GetInstance().GetArtifactInfo(curId).id)
            {
                return;
            }
            modelId = EidolonManager.GetInstance().GetArtifactInfo(curId).id;
            // Removes the old model before the asynchronous load attaches the new one under
            // modeParent.
            modeParent.PurgeChildren(false);
            // The coroutine runs on GameManager, not on this panel's behaviour. Its callback
            // activates the loaded object, adapts it for UI display and sets its render queue
            // relative to panelBg.
            GameManager.GetInstance().StartCoroutine(CharactorFactory.GetInstance().LoadCharactorAsync(EidolonManager.GetInstance().GetArtifactInfo(curId).id, modeParent, delegate (GameObject chGo)
            {
                chGo.SetActive(true);
                CharactorFactory.GetInstance().AdaptToUIShow(chGo, true);
                WidgetRenderQueueModifierChange.AddIfNull(chGo, this.panelBg, 10, false);
            }));
        }

        private void ShowInfo()
        {
            ArtifactInfo info = EidolonManager.GetInstance().GetArtifactInfo(curId);
            // Example: level 12 is shown as Lv.12.
            levelLab.text = "Lv." + info.level;
            starLab.text = BJUtility.CreateStar(info.star, "bqx|");
            nameLab.text = info.GetName();
        }
    }
}
