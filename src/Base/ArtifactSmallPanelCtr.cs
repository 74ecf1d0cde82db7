/*
 * Shows a small popup for one artifact: its icon, its battle properties and a promote button. In
 * assist mode it also offers buttons to swap or remove the artifact helping an eidolon. Create and
 * CreateAssistPanel build the panel and set isAssist, the artifact uid and the eidolon id before
 * calling Init, which reads them. Swaps and removals both send command 30104. Its success handler
 * stores the returned artifact, eidolon and hero data, then redraws the panel unless it is
 * closing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    public class ArtifactSmallPanelCtr 
    {
        public UIComponent mRoot;
        public UILabel mTitle;
        public GameObject mPropParent;
        public GameObject mPropItem;
        public ArtifactItem mIcon;
        public GameObject mChangeBtn;
        public GameObject mDownBtn;
        public GameObject mPromoteBtn;
        
        public GameObject mCloseBtn;
        public GameObject mCloseBg;
        public LSharpBehavior mBehavior;
        
        public bool isAssist;
        public string mArtifactUid;
        public int mEidolonId;
        
        /// <summary>
        /// Set only by a successful removal, so SuccessAssist skips redrawing a panel that is about
        /// to close.
        /// </summary>
        private bool isDown;
        public ArtifactSmallPanelCtr(LSharpBehavior behavior)
        {
            mBehavior = behavior;    
            mRoot = mBehavior.GetComponent<UIComponent>();
            
            mCloseBg = mBehavior.GetCtrl("closeBg");
            mCloseBtn = mBehavior.GetCtrl("closeBtn");
            mTitle = mBehavior.GetLabel("ArtifactTitle");
            mPropItem = mBehavior.GetCtrl("detail_prop_item_obj");
            mPropParent = mBehavior.GetCtrl("detail_prop_table");
            mIcon = BaseBehavior.GetControllerObj<ArtifactItem>(mBehavior.GetCtrl("BattleWeaponItem"));
            mChangeBtn = mBehavior.GetCtrl("changeBtn");
            mDownBtn = mBehavior.GetCtrl("downBtn");
            mPromoteBtn = mBehavior.GetCtrl("promoteBtn");
            
            UIEventListener.Get(mCloseBtn).onClick = OnClose;
            UIEventListener.Get(mCloseBg).onClick = OnClose;
        }
        /// <summary>
        /// Holds the uid chosen in the list panel until the 30104 reply arrives; SuccessAssist then
        /// adopts and clears it.
        /// </summary>
        public string mChangeId = string.Empty;
        
        
        public static ArtifactSmallPanelCtr CreateAssistPanel(int eidolonId,string artifactUid)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject("ArtifactSmallPanel");
            
            ArtifactSmallPanelCtr ctrl = BaseBehavior.GetControllerObj<ArtifactSmallPanelCtr>(go);
            
            ctrl.isAssist = true;
            ctrl.mEidolonId = eidolonId;
            ctrl.mArtifactUid = artifactUid;
            ctrl.Init();
            
            return ctrl;
        }
        
        public static ArtifactSmallPanelCtr Create(string artifactUid)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject("ArtifactSmallPanel");
            
            ArtifactSmallPanelCtr ctrl = BaseBehavior.GetControllerObj<ArtifactSmallPanelCtr>(go);
            
            ctrl.isAssist = false;
            ctrl.mArtifactUid = artifactUid;
            ctrl.Init();
            
            return ctrl;
        }
        
        /// <summary>
        /// Safe to call again after a swap: property rows are purged and rebuilt, and handlers are
        /// reassigned rather than added.
        /// </summary>
        public void Init()
        {
            ArtifactInfo info = EidolonManager.GetInstance().GetArtifactInfo(mArtifactUid);
            if(info == null)
            {
                // If the artifact no longer exists, the panel closes instead of drawing.
                OnClose(null);
                return;
            }
            mIcon.InitArtifact(info) ;
            
            
            BJUtility.PurgeChildren(mPropParent, false, false);
            if(isAssist)
            {
                mTitle.text = LanguageManager.GetInstance().GetText("assist_prop_title");
                ArtifactStarConfig starConfig = EidolonManager.GetInstance().GetArtifactStarConfig(info.id,info.star);
                if(starConfig == null)
                {
                    // A missing star config is replaced by a fresh one so the property rows are
                    // still drawn.
                    starConfig = new ArtifactStarConfig();
                }
                Dictionary<string,int> infoDic = info.GetBattlePropIntMap();
                
                foreach(KeyValuePair<string,int> kv in infoDic)
                {
                    GameObject go = NGUITools.AddChild(mPropParent,mPropItem);
                    go.SetActive(true);
                    BattlePropItem ctrl = BaseBehavior.GetControllerObj<BattlePropItem>(go);
                    // Assist values are scaled by assistRate per thousand with integer division.
                    // Example: 230 at a rate of 500 gives 115, and 7 at a rate of 100 gives 0.
                    ctrl.Refresh(kv.Key,(kv.Value * starConfig.assistRate /1000).ToString());
                }
                
                
                UIEventListener.Get(mDownBtn).onClick = OnDown;
                UIEventListener.Get(mChangeBtn).onClick = OnChageAssist;
            }else
            {
                // Outside assist mode, the change and remove buttons are hidden, the promote
                // button is moved into place, and raw property values are shown.
                mPromoteBtn.transform.localPosition = new Vector3(0,-107f,0);
                mChangeBtn.SetActive(false);
                mDownBtn.SetActive(false);
                ArtifactStarConfig starConfig = EidolonManager.GetInstance().GetArtifactStarConfig(info.id,info.star);
                if(starConfig == null)
                {
                    starConfig = new ArtifactStarConfig();
                }
                Dictionary<string,int> infoDic = info.GetBattlePropIntMap();
                
                foreach(KeyValuePair<string,int> kv in infoDic)
                {
                    GameObject go = NGUITools.AddChild(mPropParent,mPropItem);
                    go.SetActive(true);
                    BattlePropItem ctrl = BaseBehavior.GetControllerObj<BattlePropItem>(go);
                    ctrl.Refresh(kv.Key,kv.Value.ToString());
                }
                
            }
            mPropParent.GetComponent<UIGrid>().repositionNow = true;
            UIEventListener.Get(mPromoteBtn).onClick = OnPromote;
        }
        
        
        private void ChangeaAssistId(string uid)
        {
            mChangeId = uid;
            // Asks the server to make the chosen artifact assist mEidolonId; the reply goes to
            // SuccessAssist or FailAssist.
            SocketNetCommand cmd = new SocketNetCommand(30104,SuccessAssist,FailAssist);
            cmd.AddField("id",uid);
            cmd.AddField("assistId",mEidolonId);
            SocketManager.GetInstance().Send(cmd);
        }

        private void SuccessAssist(JsonValue json)
        {
            // After a swap, the panel switches to the new artifact; a removal leaves mChangeId
            // empty, so the uid stays.
            if(mChangeId != string.Empty)
            {
                mArtifactUid = mChangeId;
            }
            mChangeId = string.Empty;
            
            // Each part of the reply is applied only if its key is present: old and new artifact,
            // both eidolons, and hero properties.
            if(json.HasKey("oldArtifact"))
                EidolonManager.GetInstance().AddOrUpdataArtifactInfo(json.Get("oldArtifact"));
            if(json.HasKey("artifact"))
                EidolonManager.GetInstance().AddOrUpdataArtifactInfo(json.Get("artifact"));
            
            if(json.HasKey("eidolon")){
                EidolonInfo info = new EidolonInfo();
                info.Init(json.Get("eidolon"));
                EidolonManager.GetInstance().AddEidolonInfo(info);
            }
            
            if(json.HasKey("oldEidolon")){
                EidolonInfo info = new EidolonInfo();
                info.Init(json.Get("oldEidolon"));
                EidolonManager.GetInstance().AddEidolonInfo(info);
            }
            if(json.HasKey("hero"))
            {
                HeroInfo info = new HeroInfo(json);
                HeroManager.GetInstance().HeroInfoPropChange(info);
            }
                
            if(!isDown)
                Init();
        }
        private void FailAssist(JsonValue json)
        {
            
        }
        
        private void OnDown(GameObject go)
        {
            ArtifactInfo info = EidolonManager.GetInstance().GetArtifactInfo(mArtifactUid);
            // An artifact that is not assisting sends nothing.
            if(info.assistId == 0)
                return;
            
            SocketNetCommand cmd = new SocketNetCommand(30104,(JsonValue json)=>{
                // isDown is set before SuccessAssist so it skips Init, and the panel then closes.
                isDown = true;
                this.SuccessAssist(json);
                OnClose(null);}, FailAssist);
            cmd.AddField("id",mArtifactUid);
            cmd.AddField("assistId",0);
            SocketManager.GetInstance().Send(cmd);
            
        }
        private void OnChageAssist(GameObject go)
        {
            ArtifactListPanelController ctrl = ArtifactListPanelController.CreateArtifact(mArtifactUid);
            // The chosen artifact's uid comes back through ChangeaAssistId.
            if(ctrl != null)
                ctrl.SetStringCallBack(ChangeaAssistId);
        }
        private void OnPromote(GameObject go)
        {
            // This panel ends before the promote panel for the same artifact opens.
            mRoot.End();
            ArtifactPromoteCtr.Create(mArtifactUid);
        }
        
        private void OnClose(GameObject p)
        {
            mRoot.End();
        }
    }
}
