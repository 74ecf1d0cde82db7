/*
 * Builds the bottom button bar for a selected unit, or for the build panel when the model has no
 * unit id. The constructor reads the model and its existing buttons and turns function ids into
 * navigation entries. It then calls the virtual Init, which creates one button per entry, wires
 * its click handler by id and plays the bar's entry animation. The info, dismantle and upgrade
 * actions load the unit config into mConfig, which the removal cost check later reads. A removal
 * request's reply updates currency, eidolons and the unit view.
 */
namespace Base {
	using GCData;
	using System.Collections.Generic;
	using UnityEngine;

	//单位的UI，传入一个Behavior，连接Ui框架和逻辑
	public class UnitUiController {
		protected List<GameObject> mOpObjs = new List<GameObject>();
		protected List<NavigationStepData> mNavList = new List<NavigationStepData>();
		protected LSharpBehavior mBehavior;
		protected UnitUIModel mModel;
		private UnitConfig mConfig;
		private BuildShopDetailController mDetailController;
		private BuildRemoveController mRemoveController;
		private bool mIsNeedNotify;		//是否需要通知主城更新建筑提示（移动，升级。。。）

		public UnitUiController(LSharpBehavior beh) {
			this.mBehavior = beh;
            mModel = mBehavior.gameObject.GetComponent<UnitUIModel>();
			mOpObjs = mModel.GetOpButtons();
			InitNavList();
			// Init is virtual and runs from this constructor, so an override runs before a
			// subclass's own constructor body has set its fields.
			Init();
		}
		//创建单位Button
		public virtual void Init() {
            
			// The flag is reset before the buttons are made, so only this build decides whether
			// the notify event is broadcast.
			mIsNeedNotify = false;
			CreateNavButton();
            //播放底部动画
			PlayBottomAnimation();
		}

		/// <summary>
		/// 初始化底部导航列表
		/// </summary>
		private void InitNavList() {
			if (mModel.GetUnitId() == string.Empty) {
                //建造面板底部导航数据
				JsonValue btnsList = GlobalConfig.GetInstance().GetBaseFunctionBtns();
                for (int i = 0; i < btnsList.GetLength(); ++i) {
                    int id = btnsList.Get(i).GetInt();
                    mNavList.Add(NavigationDataManager.instance.GetNavPathConfig(id));
                }
            } else {
				//单位底部导航数据
                UnitConfig config = UnitManager.GetInstance().GetUnitConfig(mModel.GetUnitType());
                foreach (int id in config.GetFunctionInfo()) {
                    mNavList.Add(NavigationDataManager.instance.GetNavPathConfig(id));
                }
            }
        }

		#region 底部Button
        //创建底部button 
		protected void CreateNavButton() {
            // Buttons are created from the last entry to the first. Any entry with btnType 2 sets
            // the flag, and the event is broadcast once after the loop rather than per button.
            for (int i = mNavList.Count - 1; i >= 0; --i) {
                OpButton btn = OpButton.Create(mNavList[i], mModel.container);
                mOpObjs.Add(btn.GetObj());
                SetOpDelegate(mNavList[i], btn);
				//通知建筑升级提示
				if (mNavList[i].btnType == 2) {
					mIsNeedNotify = true;
				}
            }
			BroadcastNotify();
        }

		private void BroadcastNotify() {
			if (mIsNeedNotify) {
				EventNotificationCenter.GetInstance().Broadcast("sync_build_notify_event");
			}
		}

		protected void SetOpDelegate(NavigationStepData nav, OpButton opBtn) {      
            // Ids 1 to 4 map to move, info, dismantle and upgrade; any other id leaves the button
            // with no click handler.
            switch (nav.id) {
                case 1:
                    opBtn.SetClickDelegate(Move);
                    break;
                case 2:
                    opBtn.SetClickDelegate(ShowInfo);
                    break;
                case 3:
                    opBtn.SetClickDelegate(ShowDismantle);
                    break;
				case 4:
                    opBtn.SetClickDelegate(ShowUpgrade);
                    break;
            }
        }
        #endregion

		public void PlayBottomAnimation() {
			UIGrid grid_ = mModel.container.GetComponent<UIGrid>();
            grid_.Reposition();
            OpAnimation opAnimation = BasePanelController.GetInstance().GetOpAnimation();
			// Animates every op button, both those the model already had and the ones just
			// created.
			opAnimation.PlayerAnim(mOpObjs);
			mBehavior.StartCoroutine(DelaySendFinishInit());
        }

        private System.Collections.IEnumerator DelaySendFinishInit() {
			OpAnimation opAnim = BasePanelController.GetInstance().GetOpAnimation();
			// Polls once per frame until the shared op animation finishes, then marks the
			// GuidePause component done.
			while (!opAnim.IsFinish()) {
				yield return 1;
			}
			GuidePause readyMono = mBehavior.gameObject.GetComponent<GuidePause>();
			readyMono.IsDone = true;
		}

		protected void Move() {
			UnitViewManager.GetInstance().ChangeToMoveAction();
			UnitUIMoveController ctrl = UnitUIMoveController.Create(mModel.GetUnitId());
            BasePanelController.GetInstance().ChangeBottomPanel(ctrl.gameObject);
			OpAnimation opAnimation = BasePanelController.GetInstance().GetOpAnimation();
			opAnimation.PlayerAnim(ctrl.GetUIListGameObject());
        }

        protected void ShowInfo() {
            BaseBuildShopDetail buildDetails = new InfoBuildDetail();
            // mConfig is replaced on each info, dismantle or upgrade action, and the removal path
            // reads it for the cost check.
            mConfig = UnitManager.GetInstance().GetUnitInfo(mModel.GetUnitId()).GetUnitConfig();
            buildDetails.SetUnitConfig(mConfig);
            mDetailController = BuildShopDetailController.Create();
            mDetailController.Init(buildDetails);
		}

		protected void ShowDismantle() {
			BaseBuildShopDetail buildDetails = new RemoveBuildDetail();
			mConfig = UnitManager.GetInstance().GetUnitInfo(mModel.GetUnitId()).GetUnitConfig();
			buildDetails.SetUnitConfig(mConfig);
			buildDetails.SetBtnDel(OnNetRemoveBuild);
			mRemoveController = BuildRemoveController.Create(buildDetails);
        }

        protected void ShowUpgrade() {
			BaseBuildShopDetail buildDetails = new BaseBuildShopDetail();
            mConfig = UnitManager.GetInstance().GetUnitInfo(mModel.GetUnitId()).GetUnitConfig();
            buildDetails.SetUnitConfig(mConfig);
            buildDetails.SetBtnDel(OnUpgradeBuild);
			mDetailController = BuildShopDetailController.Create();
			mDetailController.Init(buildDetails);
		}

        private void OnUpgradeBuild() {
            // Upgrade only shows the no_function tip.
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("no_function"));
        }
        private void OnRemoveBuild() {
			string desc = LanguageManager.GetInstance().GetText("dismantle_build_desc");
			// Fills the confirm text with the offset of the first removal cost item; confirming
			// runs the removal request.
			ConfirmDlg.CreateConfirm(OnNetRemoveBuild, null, string.Format(desc, mConfig.GetRemoveCostInfo().GetCostItems()[0].GetOffset()));
        }

        private void OnNetRemoveBuild(GameObject go) {
            // The request is sent only when the player holds enough of the first removal cost
            // item. Otherwise the check shows a tip and nothing is sent.
            if (IsNotEnoughMoney()) return;
            {
                SocketNetCommand command = new SocketNetCommand(21005, RemoveUnitSuccess);
                command.AddField("id", mModel.GetUnitId());
                SocketManager.GetInstance().Send(command);
            }
        }
		private void OnNetRemoveBuild() {
			if (IsNotEnoughMoney()) return;
			{
				SocketNetCommand command = new SocketNetCommand(21005, RemoveUnitSuccess);
				command.AddField("id", mModel.GetUnitId());
				SocketManager.GetInstance().Send(command);
			}
		}
        private void RemoveUnitSuccess(JsonValue json) {
            RewardManager.GetInstance().ProcessCurrency(json, true, false);
            // Each eidolon listed under changeEidolonInfo is added to EidolonManager; the key may
            // be absent.
            if (!json.Get("changeEidolonInfo").IsNull()) {
                JsonValue mJsonData = json.Get("changeEidolonInfo");
                for (int i = 0; i < mJsonData.GetLength(); ++i) {
                    EidolonInfo eidolon = new EidolonInfo();
                    eidolon.Init(mJsonData.Get(i));
                    EidolonManager.GetInstance().AddEidolonInfo(eidolon);
                }
            }
            // mRemoveController is set by ShowDismantle, so this reply expects the dialog opened
            // there. The dialog is closed before the unit is removed from the view and the bottom
            // panel is reset.
            mRemoveController.OnClose();
            UnitViewManager.GetInstance().DeleteUnit(mModel.GetUnitId());
            BasePanelController.GetInstance().ResetBottomPanel();
        }
        
        private bool IsNotEnoughMoney() {
            // Only the first cost item is checked, and mConfig must already have been set by a
            // dismantle, info or upgrade action.
            KnapsackItem needItem = mConfig.GetRemoveCostInfo().GetCostItems()[0];
            if (!KnapsackManager.GetInstance().IsItemEnough(needItem)) {
                BasicWidgetFactory.GetInstance().CreateWeakTip(GlobalConfig.GetKnapsackNotEnoughTip(needItem.GetItemType(), true));
                return true;
            }
            return false;
        }
    }
}
