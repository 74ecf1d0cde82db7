/*
 * Builds a screen of trial mode cards and fades in their reward icons. TrialsController creates
 * one card per id in mIdList, one per frame, leaving out modes that are still far from their level
 * requirement, and sets isInit when it is done. Each card's TrialsItemController sets its sprites,
 * discount marks, glow and lock state from its mode id. It then runs InitIcon, which waits for the
 * card with the previous index, or for all cards to exist, before adding its own icons and
 * registering its icon panel with the shared MultiPanelOperate. The card at lastItemId tweens that
 * shared alpha, and GuidePause is held until creation ends plus three frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Base;
using Framework;
using Holoville.HOTween;

namespace Base
{
    /// <summary>
    /// Fans one alpha value out to every registered panel, giving HOTween a single property to
    /// tween for all of them at once.
    /// </summary>
    public class MultiPanelOperate
    {
        float mAlpha;
        List<UIPanel> panelList = new List<UIPanel>();
        public MultiPanelOperate()
        {

        }
        public float alpha
        {
            get
            {
                return mAlpha;
            }
            // Only panels added before a set are changed; a panel added later keeps its own alpha
            // until the next set.
            set
            {
                mAlpha = value;
                foreach (var item in panelList)
                {
                    item.alpha = value;
                }
            }
        }
        public void AddPanel(UIPanel panel)
        {
            panelList.Add(panel);
        }
    }

    public class TrialsController
    {
        private GameObject mParentObj;
        private UIGrid itemGrid;
        private GameObject mItemObj;
        private GameObject mGuideObl;
        private UILabel mTitleLabel;
        private UIComponent mRoot;
        private LSharpBehavior mBehavior;
        GameObject mShadowItem;
        UIPanel mScrollView;
        /// <summary>
        /// Set once CreateItem has made every card; cards still waiting in InitIcon then stop
        /// waiting for their turn.
        /// </summary>
        public bool isInit;
        /// <summary>
        /// Index of the last card whose icons are finished. Starting at -1 lets the card at index 0
        /// begin at once, since -1 + 1 == 0.
        /// </summary>
        public int currentInitProcess = -1;
        /// <summary>
        /// Starts at the highest index, 5, and CreateItem lowers it to the highest index that is
        /// not skipped.
        /// </summary>
        public int lastItemId = mCreateItemCount - 1;
        /// <summary>
        /// Shared by all cards: each InitIcon adds its icon panel here, and DoAlphaTrans tweens all
        /// of them together.
        /// </summary>
        public MultiPanelOperate multiPanel = new MultiPanelOperate();

        private List<TrialsItemController> itemList = new List<TrialsItemController>();
        public const int mCreateItemCount = 6;
        /// <summary>
        /// The card order follows this array. An item's index is passed as its load order, and
        /// InitIcon counts lastItemId as the final one.
        /// </summary>
        private int[] mIdList = new int[mCreateItemCount] { 10002, 10095, 10093, 10055,10018, 10047 };
        /// <summary>
        /// Marks the guide as not ready before anything is built, and CreateItem marks it ready at
        /// the end. The item template is hidden and only its copies are shown. The OnResume
        /// listener is keyed by this object's instance id. Init starts card creation at once.
        /// </summary>
        public TrialsController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            GuidePause.SetReady(mBehavior.gameObject, false);
            mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
            mParentObj = mBehavior.GetCtrl("Grid");
            itemGrid = mParentObj.GetComponent<UIGrid>();
            mItemObj = mBehavior.GetCtrl("item_obj");
            mGuideObl = mBehavior.GetCtrl("guideObj");
            mScrollView = mBehavior.GetCtrl("Scroll View").GetComponent<UIPanel>();
            mItemObj.SetActive(false);
            mTitleLabel = mBehavior.GetLabel("trials_title_label");
            mTitleLabel.text = LanguageManager.GetInstance().GetText("nav_page_10036");
            mRoot.AddEventListener("OnResume", OnResume, mBehavior.gameObject.GetInstanceID().ToString());
            UIEventListener.Get(mGuideObl).onClick = OnClickGuideObj;
            Init();
        }

        public void Init()
        {
            mBehavior.StartCoroutine(CreateItem());
        }
        /// <summary>
        /// yield return 1 resumes on the next frame, so this waits three frames and then marks the
        /// guide ready.
        /// </summary>
        IEnumerator WaitGuidePause()
        {

            yield return 1;
            yield return 1;
            yield return 1;
            GuidePause.SetReady(mBehavior.gameObject, true);
        }
        /// <summary>
        /// When this screen resumes, card glows are set from the current red states again.
        /// </summary>
        private void OnResume(GameObject go)
        {
            SetItemEffectState(true);
        }

        /// <summary>
        /// Scrolls the view to the shadow island card. mShadowItem is assigned in CreateItem only
        /// when that card is created.
        /// </summary>
        private void OnClickGuideObj(GameObject go)
        {
            BJUtility.DragToShow(mShadowItem);
        }
        /// <summary>
        /// Each card shows its glow only when isShow is true and its red state is set; the
        /// notification tip is refreshed afterwards.
        /// </summary>
        public void SetItemEffectState(bool isShow)
        {
            foreach (var item in itemList)
            {
                item.SetEffectState(isShow);
            }
            TrialsManager.GetInstance().SetNotifTip();
        }

        /// <summary>
        /// The first pass finds the highest index that is not skipped, so InitIcon knows which card
        /// starts the fade. The second pass creates one card per frame and passes the index i, not
        /// a running count, as the load order. If every index is skipped, lastItemId stays 5 and no
        /// card is made.
        /// </summary>
        IEnumerator CreateItem()
        {
            for (int i = mCreateItemCount - 1; i >= 0; i--)
            {
                if (!IsSkipped(i))
                {
                    lastItemId = i;
                    break;
                }
            }
            for (int i = 0; i < mCreateItemCount; i++)
            {
                // The indices of the cards that remain keep their gaps.
                if (IsSkipped(i))
                {
                    continue;
                }

                GameObject itemObj = NGUITools.AddChild(mParentObj, mItemObj);
                itemObj.SetActive(true);
                TrialsItemController tmpItem = BaseBehavior.GetControllerObj<TrialsItemController>(itemObj);
                tmpItem.Init(itemObj, mIdList[i], i, this);
                itemList.Add(tmpItem);
                if (mIdList[i] == 10018)
                {
                    mShadowItem = itemObj;
                }
                // Offsets each copy from the template position by one cellWidth per index, so
                // index 3 sits three cell widths along whether or not earlier cards were skipped.
                itemObj.transform.localPosition += new Vector3(itemGrid.cellWidth * i, 0);

                yield return 1;
            }
            isInit = true;
            // 由于参数优化，界面加载较慢，造成界面滑动时数据不匹配，故延长数据匹配的时间
            yield return 1;
            yield return 1;
            yield return 1;
            GuidePause.SetReady(mBehavior.gameObject, true);
        }

        /// <summary>
        /// Modes still locked behind a level of 30 or more are skipped and get no card.
        /// </summary>
        private bool IsSkipped(int i)
        {
            // A card is skipped only when all three hold: a config exists, its level is not
            // reached, and that level is at least 30. A mode that needs level 35 and is not yet
            // reached is skipped; one that needs level 20 still gets a card, shown locked. A mode
            // with no config is never skipped.
            NavigationStepData navStepData = NavigationDataManager.instance.GetNavPathConfig(mIdList[i]);
            // 在gen_trials_config表中强行将等级加了30级
            return null != navStepData && false == GuideCondition.IsLevel(navStepData.conditionConfig.level, false) && 
                navStepData.conditionConfig.level >= 30;
        }

        public void OnExit(GameObject go)
        {

        }

        /// <summary>
        /// Tweens the shared alpha to 1 over one second. HOTween finds the property by the name
        /// "alpha", so MultiPanelOperate must keep a property with that name.
        /// </summary>
        public void DoAlphaTrans()
        {
            HOTween.To(multiPanel, 1, new TweenParms().Prop("alpha", 1f)).Play();
        }
    }

    /// <summary>
    /// One reward icon on a card; a click on it opens the item detail panel.
    /// </summary>
    public class TrialsIconController
    {
        private LSharpBehavior mBehavior;
        private GameObject mParentObj;

        private GameObject mIconPar;

        private KnapsackItem mItem;

        private int mIconId;
        public TrialsIconController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mIconPar = mBehavior.GetCtrl("hero_story_icom_parent1");

            UIEventListener.Get(mBehavior.gameObject).onClick = OnIconBtn;
        }

        /// <summary>
        /// Creates a KnapsackItem for iconId, passing offset through, and builds the shared item
        /// prefab view under the icon parent. parentObj is kept as the host for the detail panel.
        /// </summary>
        public void Init(int iconId, GameObject parentObj, int offset = 0)
        {
            mIconId = iconId;
            mParentObj = parentObj;
            mItem = KnapsackItem.Create(mIconId, offset, 0);
            GameObject prefab = AssetBundleLoad.Instance.LoadObject<GameObject>(
                "BaseNoNameKnapsackItem", ".prefab");
            KnapsackItemController.Create(prefab, mIconPar, mItem, false, false);
        }

        /// <summary>
        /// Before Init, mItem is null and a click does nothing; after Init, a click opens the
        /// detail panel under the object given to Init.
        /// </summary>
        void OnIconBtn(GameObject go)
        {
            if (mItem != null)
            {
                ItemDetailInfoPanelController.Create(mItem, mParentObj);
            }
        }
    }

    /// <summary>
    /// Controls one mode card. Init must run first with the mode id, because every lookup and every
    /// branch below depends on mId.
    /// </summary>
    public class TrialsItemController
    {
        /// <summary>
        /// 英雄故事的路径id 
        /// </summary>
        public const int HEROSTORY_PATH_ID = 10002;
        /// <summary>
        /// 终极试炼的路径id
        /// </summary>
        public const int EIDOLONTRIALS_PATH_ID = 10047;
        /// <summary> 
        /// 阴影岛的路径id
        /// </summary>
        public const int SHADOW_PATH_ID = 10018;
        /// <summary>
        /// 世界BOSS的路径id
        /// </summary>
        public const int WORLDBOSS_PATH_ID = 10055;
        /// <summary>
        /// 暗洞的路径id
        /// </summary>
        public const int DARKCAVE_PATH_ID = 10093;
        /// <summary>
        /// 领地保卫战的路径id
        /// </summary>
        public const int MEDAL_PATH_ID = 10095;

        /// <summary>
        /// 暗洞光效的prefab名字
        /// </summary>
        public const string DARKCAVE_ITEM_OBJ_EFFECT = "darkcave_item_obj_effect";
        /// <summary>
        /// 终极试炼光效的prefab名字 
        /// </summary>
        public const string EIDOLON_TRIALS_ITEM_OBJ_EFFECT = "eidolon_trials_item_obj_effect";
        /// <summary>
        /// 英雄故事光效的prefab名字 
        /// </summary>
        public const string HERO_STORY_ITEM_OBJ_EFFECT = "hero_story_item_obj_effect";
        /// <summary>
        /// 领地保卫战光效的prefab名字
        /// </summary>
        public const string MEDAL_ITEM_OBJ_EFFECT = "medal_item_obj_effect";
        /// <summary>
        /// 阴影岛光效的prefab名字
        /// </summary>
        public const string SHADOW_ITEM_OBJ_EFFECT = "shadow_item_obj_effect";
        /// <summary>
        /// 世界BOSS光效的prefab名字
        /// </summary>
        public const string WORLDBOSS_ITEM_OBJ_EFFECT = "worldboss_item_obj_effect";

        public GameObject mItemBgIcon;
        public GameObject mItemBgGrayIcon;
        public GameObject mIconGrid;
        public GameObject mIcon;
        public GameObject mIconItemDetail;
        public GameObject mEffect;

        public GameObject mEffect_1;
        public GameObject mEffect_2;

        public GameObject mDiscountSite;
        private UILabel mNameLabel;
        private UILabel mDescLabel1;
        private UILabel mDescLabel2;
        private UILabel mUnlockLabel;

        private LSharpBehavior mBehavior;
        private TrialsController mParentCtrl;


        private string mPathStr = String.Empty;
        private string mDescStr = String.Empty;

        /// <summary>
        /// mId is the navigation path id. mItemId is the card index from TrialsController and
        /// serves as its load order. mIconId selects the icon list in GlobalConfig and is set by
        /// SetState.
        /// </summary>
        private int mId;
        private int mItemId;
        private int mIconId;

        /// <summary>
        /// Result of IsStoryEnough taken once in Init and not recomputed, so the card's locked look
        /// and its click handling stay as they were when it was built.
        /// </summary>
        private bool mStoryEnough;

        /// <summary>
        /// 添加的四个中的第二张图
        /// </summary>
        UISprite mEffectSprite;
        /// <summary>
        /// 添加的锁
        /// </summary>
        GameObject mEffectSuo;

        public TrialsItemController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        /// <summary>
        /// Looks up child controls by name. It reads mId to build the name key, so Init sets mId
        /// first: id 10002 reads nav_page_10002. The click handler is bound to the whole card
        /// object.
        /// </summary>
        public void InitModel(GameObject go)
        {
            mItemBgIcon = mBehavior.GetCtrl("item_bg_icon");

            //这里是解锁时，两张图放置的位置
            mEffectSprite = mBehavior.GetSprite("effectSprite");
            mEffectSuo = mBehavior.GetCtrl("effect_suo");

            mItemBgGrayIcon = mBehavior.GetCtrl("item_bg_gray_icon");
            mIconGrid = mBehavior.GetCtrl("icon_grid");
            mIcon = mBehavior.GetCtrl("icon");
            mIconItemDetail = mBehavior.GetCtrl("icon_item_detail");
            mEffect = mBehavior.GetCtrl("hero_story_item_effect");
            
            mEffect_1 = mBehavior.GetCtrl("hero_story_item_effect_1");
            mEffect_2 = mBehavior.GetCtrl("hero_story_item_effect_2");

            mDescLabel1 = mBehavior.GetLabel("desc_label1");
            mDescLabel2 = mBehavior.GetLabel("desc_label2");
            mNameLabel = mBehavior.GetLabel("name_label");
            mUnlockLabel = mBehavior.GetLabel("unlock_label");
            mDiscountSite = mBehavior.GetCtrl("discountCorner_site");
            string tmpKey = "nav_page_" + mId.ToString();
            mNameLabel.text = LanguageManager.GetInstance().GetText(tmpKey);
            UIEventListener.Get(go).onClick = OnClickItem;
        }

        /// <summary>
        /// The order of steps matters. InitModel needs mId, SetState needs mStoryEnough and the
        /// controls found by InitModel, and RefreshLabel needs the mDescStr that SetState chooses.
        /// </summary>
        public void Init(GameObject go, int id,int itemId, TrialsController parentCtrl)
        {
            mId = id;
            mItemId = itemId;
            mParentCtrl = parentCtrl;

            InitModel(go);

            mStoryEnough = IsStoryEnough(mId);

            SetState();
            mBehavior.StartCoroutine(InitIcon());

            RefreshLabel();
        }

        /// <summary>
        /// Both extra effects start hidden, and only the world boss branch may show them. Each
        /// branch sets the object name, the panel prefab, the description key prefix, the sprites,
        /// an icon list id from 1 to 6 and the discount corner marks. Only unlocked cards get a
        /// glow prefab, drawn relative to the background widget's render queue with an offset of 3.
        /// </summary>
        private void SetState()
        {
            mEffect_1.SetActive(false);
            mEffect_2.SetActive(false);

            if (mId == HEROSTORY_PATH_ID)
            {
                mBehavior.gameObject.name = "hero_story_item_obj";
                mPathStr = "HeroStoryPanel";
                mDescStr = "hero_story_desc_";
                mItemBgIcon.GetComponent<UISprite>().spriteName = "slzd_ygyj";
                mItemBgGrayIcon.GetComponent<UISprite>().spriteName = "slzd_ygyj";
                mIconId = 1;

                DisCountActivityFactory.GetInstance().CreateCornerValMark(mDiscountSite,1010);

                if (mStoryEnough)
                {
                    GameObject prefab = AssetBundleLoad.Instance.CreateGameObject(
                        HERO_STORY_ITEM_OBJ_EFFECT);
                    NGUIUtility.SetParent(prefab, mBehavior.gameObject);
                    WidgetRenderQueueModifier.AddIfNull(prefab, 
                        mItemBgIcon.gameObject.GetComponent<UIWidget>(),3);
                }
            }
            else if (mId == EIDOLONTRIALS_PATH_ID)
            {
                mBehavior.gameObject.name = "eidolon_trials_item_obj";
                mPathStr = "EidolonTrialsPanel";
                mDescStr = "eidolon_trials_desc_";
                mItemBgIcon.GetComponent<UISprite>().spriteName = "slzd_zjsl";
                mItemBgGrayIcon.GetComponent<UISprite>().spriteName = "slzd_zjsl";
                // The ultimate trial card gives both sprites a fixed size of 530 by 466 instead of
                // making them pixel-perfect.
                mItemBgIcon.GetComponent<UISprite>().width = 530;
                mItemBgIcon.GetComponent<UISprite>().height = 466;
                mItemBgGrayIcon.GetComponent<UISprite>().width = 530;
                mItemBgGrayIcon.GetComponent<UISprite>().height = 466;
                
                mIconId = 2;

                CreateFinalTrain();

                if (mStoryEnough)
                {
                    GameObject prefab = AssetBundleLoad.Instance.CreateGameObject(
                        EIDOLON_TRIALS_ITEM_OBJ_EFFECT);
                    NGUIUtility.SetParent(prefab, mBehavior.gameObject);
                    WidgetRenderQueueModifier.AddIfNull(prefab, 
                        mItemBgIcon.gameObject.GetComponent<UIWidget>(),3);
                }
            }
            else if (mId == SHADOW_PATH_ID)
            {
                mBehavior.gameObject.name = "shadow_item_obj";
                mPathStr = "ShadowIslandMainPanel";
                mDescStr = "shadow_desc_";
                mItemBgIcon.GetComponent<UISprite>().spriteName = "slzd_ayd";
                mItemBgGrayIcon.GetComponent<UISprite>().spriteName = "slzd_ayd";
                mIconId = 3;

                DisCountActivityFactory.GetInstance().CreateCornerValMark(mDiscountSite, 1011);

                if (mStoryEnough)
                {
                    GameObject prefab = AssetBundleLoad.Instance.CreateGameObject(
                        SHADOW_ITEM_OBJ_EFFECT);
                    NGUIUtility.SetParent(prefab, mBehavior.gameObject);
                    WidgetRenderQueueModifier.AddIfNull(prefab, 
                        mItemBgIcon.gameObject.GetComponent<UIWidget>(),3);
                }
            }
            else if (mId == WORLDBOSS_PATH_ID)
            {
                mBehavior.gameObject.name = "worldboss_item_obj";
                mPathStr = "WorldBossPanel";
                mDescStr = "worldboss_desc_";
                mItemBgIcon.GetComponent<UISprite>().spriteName = "slzd_sjboss";
                mItemBgGrayIcon.GetComponent<UISprite>().spriteName = "slzd_sjboss";

                mItemBgIcon.GetComponent<UISprite>().MakePixelPerfect();
                mItemBgGrayIcon.GetComponent<UISprite>().MakePixelPerfect();

                mIconId = 4;

                DisCountActivityFactory.GetInstance().CreateCornerValMark(mDiscountSite, 1010);

                if (mStoryEnough)
                {
                    // For an unlocked world boss card, the two extra effects follow the same red
                    // state as the main glow.
                    mEffect_1.SetActive(TrialsManager.GetInstance().GetRedState(mId));
                    mEffect_2.SetActive(TrialsManager.GetInstance().GetRedState(mId));
                    GameObject prefab = AssetBundleLoad.Instance.CreateGameObject(
                        WORLDBOSS_ITEM_OBJ_EFFECT);
                    NGUIUtility.SetParent(prefab, mBehavior.gameObject);
                    WidgetRenderQueueModifier.AddIfNull(prefab, 
                        mItemBgIcon.gameObject.GetComponent<UIWidget>(),3);
                }
            }
            else if (mId == DARKCAVE_PATH_ID)
            {
                mBehavior.gameObject.name = "darkcave_item_obj";
                mPathStr = "DarkCavePanel";
                mDescStr = "darkcave_desc_";
                UISprite tmpIconSprite = mItemBgIcon.GetComponent<UISprite>();
                UISprite tmpIconGraySprite = mItemBgGrayIcon.GetComponent<UISprite>();
                // The dark cave and medal cards move both sprites onto separate color and gray
                // atlases before sizing them pixel-perfect.
                NGUIUtility.SetAtlas("new_trials_1_atlas",tmpIconSprite.transform, "slzd_hadx");
                NGUIUtility.SetAtlas("new_trials_1_gray_atlas", tmpIconGraySprite.transform,"slzd_hadx");
                tmpIconSprite.MakePixelPerfect();
                tmpIconGraySprite.MakePixelPerfect();

                mIconId = 5;

                DisCountActivityFactory.GetInstance().CreateCornerValMark(mDiscountSite,1018);

                if (mStoryEnough)
                {
                    GameObject prefab = AssetBundleLoad.Instance.CreateGameObject(
                        DARKCAVE_ITEM_OBJ_EFFECT);
                    NGUIUtility.SetParent(prefab, mBehavior.gameObject);
                    WidgetRenderQueueModifier.AddIfNull(prefab, 
                        mItemBgIcon.gameObject.GetComponent<UIWidget>(),3);
                }

            }
            else if (mId == MEDAL_PATH_ID)
            {
                mBehavior.gameObject.name = "medal_item_obj";
                mPathStr = "MedalPanel";
                mDescStr = "Medal_desc_";
                UISprite tmpIconSprite = mItemBgIcon.GetComponent<UISprite>();
                UISprite tmpIconGraySprite = mItemBgGrayIcon.GetComponent<UISprite>();
                NGUIUtility.SetAtlas("new_trials_1_atlas", tmpIconSprite.transform, "ldxw");
                NGUIUtility.SetAtlas("new_trials_1_gray_atlas", tmpIconGraySprite.transform, "ldxw");
                tmpIconSprite.MakePixelPerfect();
                tmpIconGraySprite.MakePixelPerfect();

                mIconId = 6;

                if (mStoryEnough)
                {
                    GameObject prefab = AssetBundleLoad.Instance.CreateGameObject(
                        MEDAL_ITEM_OBJ_EFFECT);
                    NGUIUtility.SetParent(prefab, mBehavior.gameObject);
                    WidgetRenderQueueModifier.AddIfNull(prefab, 
                        mItemBgIcon.gameObject.GetComponent<UIWidget>(),3);
                }
            }

            // Unlocked: the colored background is shown, the lock and unlock text are hidden, and
            // the main glow follows the red state.
            if (mStoryEnough)
            {
                mEffectSuo.SetActive(false);
                mItemBgIcon.SetActive(true);
                mItemBgGrayIcon.SetActive(false);
                mUnlockLabel.gameObject.SetActive(false);
                mEffect.SetActive(TrialsManager.GetInstance().GetRedState(mId));
            }
            else
            {
                mEffectSuo.SetActive(true);
                mEffect.SetActive(false);
                mItemBgIcon.SetActive(false);
                mItemBgGrayIcon.SetActive(true);
                mUnlockLabel.gameObject.SetActive(true);
                // Locked: the press animation component is removed and SetUnlock fills in the
                // unlock text. The click handler stays bound, but OnClickItem ignores locked
                // cards.
                mBehavior.Destroy(mBehavior.GetComponent<UIButtonAnimOnEvent>());
                SetUnlock();
            }
        }

        /// <summary>
        /// The ultimate trial card carries three discount corner marks, while every other branch
        /// adds one at most and the medal card adds none.
        /// </summary>
        void CreateFinalTrain()
        {
            DisCountActivityFactory.GetInstance().CreateCornerValMark(mDiscountSite, 1008);
            DisCountActivityFactory.GetInstance().CreateCornerValMark(mDiscountSite, 1009);
            DisCountActivityFactory.GetInstance().CreateCornerValMark(mDiscountSite, 1007);
        }

        /// <summary>
        /// Waits until the previous index has finished (currentInitProcess + 1 == mItemId) or all
        /// cards exist. If index 1 is skipped, card 2 waits for index 1 to finish, which no card
        /// records, so card 2 waits for isInit instead. Icons are then added one per frame, each
        /// offset by one cellWidth per position. Finally this index is recorded as done.
        /// </summary>
        IEnumerator InitIcon()
        {
            mIcon.SetActive(false);
            while (!mParentCtrl.isInit && mParentCtrl.currentInitProcess + 1 != mItemId)
            {
                yield return 1;
            }
            int count = GlobalConfig.GetInstance().GetTrialsIconCount(mIconId);
            UIGrid mGrid = mIconGrid.GetComponent<UIGrid>();
            mParentCtrl.multiPanel.AddPanel(mIconGrid.GetComponent<UIPanel>());
            for (int i = 0; i < count; i++)
            {
                int iconId = GlobalConfig.GetInstance().GetTrialsIcon(mIconId, i);
                GameObject iconObj = NGUITools.AddChild(mIconGrid, mIcon);
                iconObj.SetActive(true);
                TrialsIconController trialsIcon = 
                    BaseBehavior.GetControllerObj<TrialsIconController>(iconObj);
                trialsIcon.Init(iconId,mIconItemDetail);
                iconObj.transform.localPosition += new Vector3(mGrid.cellWidth * i, 0);
                yield return 1;
            }
            mParentCtrl.currentInitProcess = mItemId;
            // The last card that gets created is where the icon panels fade in.
            if (mItemId == mParentCtrl.lastItemId)
            {
                mParentCtrl.DoAlphaTrans();
            }
        }

        /// <summary>
        /// Reads two description keys from the prefix chosen in SetState; the hero story card reads
        /// hero_story_desc_1 and hero_story_desc_2.
        /// </summary>
        private void RefreshLabel()
        {
            mDescLabel1.text = LanguageManager.GetInstance().GetText(mDescStr + "1");
            mDescLabel2.text = LanguageManager.GetInstance().GetText(mDescStr + "2");
        }

        public void SetEffectState(bool isShow)
        {
            if (isShow && TrialsManager.GetInstance().GetRedState(mId))
            {
                mEffect.SetActive(true);
            }
            else
            {
                mEffect.SetActive(false);
            }
        }

        /// <summary>
        /// A mode with no config counts as fulfilled and gets no text. Otherwise the story
        /// requirement is checked before the level, so only the first unmet one is shown. If
        /// neither of those is the unmet condition, the label is left untouched. The story text
        /// combines the normal or difficulty label with the chapter and level ids.
        /// </summary>
        void SetUnlock()
        {
            bool fulfil = false;
            NavigationStepData navStepData = NavigationDataManager.instance.GetNavPathConfig(mId);
            if (null == navStepData)
            {
                fulfil = true;
            }
            else
            {
                fulfil = GuideCondition.IsFulfil(navStepData.conditionConfig, false);
            }

            if(false == fulfil)
            {
                if (GuideCondition.IsStoryId(navStepData.conditionConfig.storyId, false) == false)
                {
                    StoryUIConfig storyCfg
                     = StoryUIManager.GetInstance().GetConfig(navStepData.conditionConfig.storyId, true);
                    string storyName = LanguageManager.GetInstance().GetText(storyCfg.GetName());
                    string diffText = String.Empty;
                    if (storyCfg.IsOrdinaryStory() == true)
                    {
                        diffText = LanguageManager.GetInstance().GetText("storyUI_normal_btn_label");
                    }
                    else
                    {
                        diffText = LanguageManager.GetInstance().GetText("storyUI_difficulty_btn_label");
                    }
                    mUnlockLabel.text = string.Format(LanguageManager.GetInstance().GetText("trials_not_story"),
                        diffText, storyCfg.GetChapterId(), storyCfg.GetLittleLevelId());

                }
                else if (GuideCondition.IsLevel(navStepData.conditionConfig.level, false) == false)
                {
                    mUnlockLabel.text = string.Format(LanguageManager.GetInstance().GetText("no_level"), 
                        navStepData.conditionConfig.level);
                }
            }
        }

        /// <summary>
        /// 解锁是否满足条件，是的话返回true
        /// </summary>
        /// <param name="id">navPathConfig表的 id</param>
        /// <param name="isTip">遇到不满足条件的情况，是否飘字填原因，是的话为true，默认是false</param>
        /// <returns>满足解锁条件的话返回true，不满足的话false</returns>
        public bool IsStoryEnough(int id, bool isTip = false)
        {
            // A mode with no navigation config has no unlock condition, so it counts as open.
            NavigationStepData navStepData = NavigationDataManager.instance.GetNavPathConfig(id);
            if (null == navStepData)
            {
                return true;
            }
            else
            {
                return GuideCondition.IsFulfil(navStepData.conditionConfig, isTip);
            }
        }
        /// <summary>
        /// Locked cards ignore clicks. An unlocked card opens its mode by creating the prefab named
        /// in mPathStr, then refreshes the glows and the tip and calls the parent's OnExit.
        /// </summary>
        void OnClickItem(GameObject go)
        {
            if (mStoryEnough)
            {
                AssetBundleLoad.Instance.CreateGameObject(mPathStr);
                mParentCtrl.SetItemEffectState(true);
                mParentCtrl.OnExit(null);
            }
        }

    }
}
