/*
 * Shows one other player's card. Refresh stores the FriendInfo and fills the icon, name and level;
 * the open button passes that stored info to Base.FriendInfoPanelController.Create through RefEnv,
 * and the close button hides mObj.
 */
using UnityEngine;
using System;
using Net;

[Serializable]
public class OtherPlayerIcon
{
    public KnapsackIconView icon;
    public UILabel name;
    public UILabel level;
    public GameObject OpenObj;
    public GameObject CloseObj;
    public GameObject mObj;
    FriendInfo mInfo;

    public void Init()
    {
        UIEventListener.Get(OpenObj).onClick = OpenDetail;
        UIEventListener.Get(CloseObj).onClick = OnClose;
    }
    public void Refresh(FriendInfo info)
    {
        mInfo = info;
        icon.Refresh(mInfo.iconId, 1, true);
        name.text = mInfo.nickName;
        level.text = mInfo.level.ToString();
    }
    void OpenDetail(GameObject noUse)
    {
        // mInfo is whatever Refresh last stored, and it is null before the first call.
        RefEnv.Instance.CallStatic("Base.FriendInfoPanelController", "Create", new Type[] { typeof(FriendInfo) }, new object[] { mInfo });
    }

    void OnClose(GameObject noUse)
    {
        mObj.SetActive(false);
    }
}
