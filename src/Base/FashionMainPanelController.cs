/*
 * Drives the fashion panel. On Awake it builds one tab per type key in the manager's level-quality
 * map, shows the detail view for the current type and rebuilds the character view. Each tab calls
 * back into RefrshTypeDetail when clicked. That method updates the detail view, hides the other
 * tabs' check marks and sets every tab's tip icon. mCurType starts at -1, takes the first
 * enumerated type in InitTabs, and is reused by OnResume to redraw the same tab.
 */
using SystemDelegate;
using UnityEngine;
using System.Collections.Generic;
using EventNotificationCenterNamespace; 

namespace Base{ public class FashionMainPanelController : MonoBehaviour
{
    public GameObject mTabs;
    public GameObject mTabItem;
    public GameObject mCharactorParent;
    public GameObject mDetailObj;
    public GameObject mCloseBtn;
    public GameObject mHandbookBtn;
    public GameObject tipIcon;
    public UIComponent mRoot;
    
    public UILabel mFashionDetailTitleLab;
    /// <summary>
    /// Keyed by fashion type and kept across InitTabs calls, so a type already present is refreshed
    /// instead of getting a second tab.
    /// </summary>
    public Dictionary<int,FashionTypeSwitch> mSwitchMap = new Dictionary<int, FashionTypeSwitch>();

    public FashionCharactorView mCharactorView;
    public FashionDetailView mDetailView;
    public FashionHandBookController mHandBook;

	private int mCurType = -1;
    
	public void Awake()
    {
        InitModel();
        ListenerEvent();
		Init ();
    }
    
    private void InitModel()
    {
        // The template row stays hidden; FashionTypeSwitch.Create activates each clone made from
        // it.
        mTabItem.SetActive(false);
        mRoot.AddEventListener("OnResume", OnResume, gameObject.GetInstanceID().ToString());
    }
    
    private void ListenerEvent()
    {
        UIEventListener.Get(mCloseBtn).onClick = OnClose;
        UIEventListener.Get(mHandbookBtn).onClick = OnShowHandBook;
    }

    public void Init(){
        // InitTabs runs first so that mCurType holds a real type instead of -1 before the detail
        // view is refreshed with it.
        InitTabs ();
        RefrshTypeDetail (mCurType);
        RefreshCharactor ();
    }

	public void OnResume(GameObject go){
		RefrshTypeDetail (mCurType);
		RefreshCharactor ();
	}

    public void InitTabs(){
        Dictionary<int,FashionLvQualityMap> map = FashionManager.GetInstance ().GetTypeLvQualityMap ();
        foreach(int type in map.Keys){
            if (!mSwitchMap.ContainsKey (type)) {
                FashionTypeSwitch item = FashionTypeSwitch.Create (mTabItem, mTabs);
                item.Refresh (type, RefrshTypeDetail);
                mSwitchMap [type] = item;
            } else {
                mSwitchMap [type].Refresh (type, RefrshTypeDetail);
            }
            //默认切换到第一个 mCurType==-1表示第一次刷新
            if(mCurType==-1)mCurType = type;
        }
    }

    public void RefreshCharactor(){
        mCharactorView = FashionCharactorView.Create (mCharactorParent);
        mCharactorView.Refresh (mFashionDetailTitleLab);
    }

    public void RefrshTypeDetail(int type){
        mCurType = type;
        if (mDetailView == null) {
            mDetailView = FashionDetailView.Create(mDetailObj);
        }
        mDetailView.Refresh (mCurType);
        //处理切页状态图片
        foreach(KeyValuePair<int,FashionTypeSwitch> kv in mSwitchMap){
            if(kv.Key!= mCurType){
                kv.Value.HideCheckSign();
            }

            // A type gets the tip when nothing of it is worn (dress id 0) yet the player owns at
            // least one fashion of it; tipIcon mirrors this only for the current type.
            if (FashionManager.GetInstance ().GetDressId (kv.Key) == 0 && FashionManager.GetInstance ().HasFashion (kv.Key)) {
                kv.Value.SetTip (true);
                if (kv.Key == mCurType)
                {
                    tipIcon.SetActive(true);
                }
            } else {
                kv.Value.SetTip (false);
                if (kv.Key == mCurType)
                {
                    tipIcon.SetActive(false);
                }
            }
        }
    }

    private void OnShowHandBook(GameObject go){
        GameObject panel = GameObject.Find ("FashionHandBookPanel");
        // A new handbook controller is created when none is cached or when no object named
        // FashionHandBookPanel exists; otherwise the cached one is only refreshed.
        if (mHandBook == null || panel == null) {
            mHandBook = FashionHandBookController.Create();
        }
        
        mHandBook.Refresh ();
    }

	private void OnClose(GameObject go){
        if (mRoot != null)
        {
            mRoot.End();
        }
	}

}} 
