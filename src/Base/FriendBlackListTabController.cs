/*
 * Fills the blacklist tab with one row per blacklisted player and reuses rows across calls. Init
 * requests a fresh list when the manager's list and dictionary counts differ. It then creates rows
 * for uids not yet shown, re-inits the rows that exist, and finally shows or hides an empty-list
 * tip.
 */
using System;
using System.Collections.Generic;
using SGK;
using UnityEngine;
using EventNotificationCenterNamespace;

namespace Base{ public class FriendBlackListTabController
{

    public UIGrid container;
    public UIScrollView scrollView;
    public GameObject preFriendItem;
    /// <summary>
    /// Rows keyed by uid, so each uid maps to at most one row.
    /// </summary>
    Dictionary<int,FriendSearchItemController> friendObjList_ = new Dictionary<int,FriendSearchItemController>();
    FriendSearchTabController tabController_;
    private ListIsNullTipControl mTipControl;
    LSharpBehavior behavior_;

    public FriendBlackListTabController(LSharpBehavior behavior){
        behavior_ = behavior;
        InitStart();
    }

    public void InitStart(){
        container = behavior_.GetGrid("friend_blacklist_item_parent");
        scrollView = behavior_.GetCtrl("friend_blacklist_scoll_view").GetComponent<UIScrollView>();
        preFriendItem = behavior_.GetCtrl("pre_blacklist_friend_item_obj");
    }

    public void Init()
    {
        preFriendItem.SetActive(false);       

        List<FriendInfo> friendInfoList = FriendManager.GetInstance().GetFriendBackList();        
        // The request is sent, but this pass still builds rows from the list already held.
        if (FriendManager.GetInstance().GetFriendBackListDic().Count != friendInfoList.Count)
        {
            FriendManager.GetInstance().SendGetFriendBackListRequest();
        }

        // The first pass creates a row for every entry; for a repeated uid only the first row is
        // kept in the map.
        if(friendObjList_.Count <= 0)
        {
            foreach (FriendInfo info in friendInfoList)
            {
                FriendSearchItemController blackFrienditemCtrller = FriendSearchItemController.Create(container.gameObject, preFriendItem, this, info);
                if (!friendObjList_.ContainsKey(info.uid))
                {
                    friendObjList_[info.uid] = blackFrienditemCtrller;
                }
            }
        }
        else
        {
            for (int i = 0; i < friendInfoList.Count; i++)
            {
                FriendInfo info = friendInfoList[i];
                if (!friendObjList_.ContainsKey(info.uid))
                {
                    FriendSearchItemController blackFrienditemCtrller = FriendSearchItemController.Create(container.gameObject, preFriendItem, this, info);
                    friendObjList_[info.uid] = blackFrienditemCtrller;
                    
                }
                else
                {
                    friendObjList_[info.uid].Init(info);
                }
            }
        }

        // Asks the grid to lay out its rows again on its next update.
        container.repositionNow = true;

        // The empty tip is created once, shown again on later passes and hidden when the list fills.
        if (friendObjList_.Count <= 0)
        {
            if (mTipControl != null)
            {
                mTipControl.ShowTip();
            }
            else
            {
                string haveNoBlackTip = LanguageManager.GetInstance().GetText("no_blacklist_tip");
                mTipControl = ListIsNullTipControl.Create(haveNoBlackTip, behavior_.gameObject, true);
            }
        }
        else if (mTipControl != null)
        {
            mTipControl.HintTip();
        }
    }
}} 
