/*
 * Server selection panel: Start asks the slb address for the server list, and only its successful
 * answer fills SessionManager, picks the current server and runs Init. Init builds the left
 * column, a recommended entry and one entry per group of NUM_SERVER orders, plus the recent-login
 * grid, then shows the recommended servers on the right. Clicking a left entry rebuilds the right
 * grid for that group; clicking any server makes it LoginManager's selection and SessionManager's
 * current server, refreshes the login screen's server display, calls arctClose and ends the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Priveza;

[RequireComponent(typeof(UIComponent))]
public class ServerSelectController : MonoBehaviour
{
    private UIComponent root_;
    /// <summary>
    /// Last text passed to SetButton; the same text again returns at once.
    /// </summary>
    private string tempServer_ = string.Empty;
    private List<ServerButtonController> itemList_ = new List<ServerButtonController>();

    /// <summary>
    /// Size of a server group: an order maps to its group start as order / 20 * 20 + 1, so order 45
    /// gives 41 and that group lists orders 41 to 60.
    /// </summary>
    private const int NUM_SERVER = 20;
    private const int DAY_SECOND = 86400;
    /// <summary>
    /// A server counts as new while its publish time is at most DAY_GAP whole days old, taking the
    /// time difference as seconds: 300000 s is 3 days and new, 350000 s is 4 days and not.
    /// </summary>
    private const int DAY_GAP = 3;

    public LanguageBasicTextPair recentLoginBtnText;
    public LanguageBasicTextPair recommandSerText;
    public LanguageBasicTextPair smoothText;
    public LanguageBasicTextPair crowdText;
    public LanguageBasicTextPair upholdText;

    public GameObject closeBtn;

    public GameObject serverareaScroView;
    public UIGrid serverareaGrid;
    public GameObject preServerItem;
    public GameObject preLeftServerItem;
    public UIGrid rightGrid;
    public UILabel rightTitleLabel;
    public GameObject mUiScrollView;
    public UIGrid recentLoginGrid;
    public GameObject recentLoginServerItem;

    public GameObject notLoginServerTip;
    
    public LanguageBasicTextPair mAllServerNameLabel;
    public LanguageBasicTextPair mRecentLoginLabel;
    public LanguageBasicTextPair mNotRecentLoginLabel;

    /// <summary>
    /// Each left entry takes this value as its name before it counts down, so the recommended entry
    /// is named 10 and the groups 9, 8 and so on.
    /// </summary>
    private int numServer = 10;
    /// <summary>
    /// Group starts that already have a left entry, so each group appears once.
    /// </summary>
    List<int> itemNum = new List<int>();
    private int num = 0;

    /// <summary>
    /// Called before the panel ends, whether it is closed or left by picking a server.
    /// </summary>
    public Action arctClose;

    /// <summary>
    /// The checked left entry; a click unchecks it before checking the new one.
    /// </summary>
    private ServerItemController mCurChoseServerItem;
    private ServerItemController mSecondServerItem;

    public static ServerSelectController Create()
    {
        GameObject dlg = AssetBundleLoad.Instance.CreateGameObject("SeverSelectPanel");
        return dlg.GetComponent<ServerSelectController>();
    }
    
    private void Awake()
    {
        // The templates stay hidden; visible entries are created from them.
        preServerItem.SetActive(false);
        if (preLeftServerItem != null)
        {
            preLeftServerItem.SetActive(false);
        }

        root_ = gameObject.GetComponent<UIComponent>();
    }

    void Start()
    {
        // Init runs only from GetServerSuccess, once the list has arrived.
        GetServerList();
    }

    /// <summary>
    /// 注意是在接收到GetSeverList命令的时候回调用
    /// </summary>
	public void Init()
    {
        RefreshLanguageKey();

        AreaServerInfo lastLoginServer = SessionManager.GetInstance().GetLastLoginServer();
        if (lastLoginServer != null)
        {
            preLeftServerItem.name = numServer.ToString();
            numServer--;
            // The recommended entry has no server info; with that null info and the
            // recommandServer type, OnSelectOneServerAren fills the right grid with the suggested
            // servers.
            mCurChoseServerItem = ServerItemController.Create(preLeftServerItem, serverareaGrid.gameObject, null, LeftServerItemType.recommandServer);
            mCurChoseServerItem.actClick = OnServerArenItemCLick;
            mCurChoseServerItem.SetCheck(true);
            mCurChoseServerItem.serverNumFlag.gameObject.SetActive(false);
            OnSelectOneServerAren(mCurChoseServerItem.serverInfo, mCurChoseServerItem.GetServerType());
        }
        else
        {
            preLeftServerItem.name = numServer.ToString();
            numServer--;
            mCurChoseServerItem = ServerItemController.Create(preLeftServerItem, serverareaGrid.gameObject, null, LeftServerItemType.recommandServer);
            mCurChoseServerItem.actClick = OnServerArenItemCLick;
            mCurChoseServerItem.SetCheck(true);
            mCurChoseServerItem.serverNumFlag.gameObject.SetActive(false);
            OnSelectOneServerAren(mCurChoseServerItem.serverInfo, mCurChoseServerItem.GetServerType());
        }

        foreach (AreaServerInfo info in SessionManager.GetInstance().GetServers())
        {
            // Audit servers are left out; the first server seen in each group creates that group's
            // entry, carrying its info so a click can compute the group's range.
            if (!itemNum.Contains((info.GetOrder() / NUM_SERVER) * NUM_SERVER + 1) && info.GetIsAudit() == 0)
            {
                itemNum.Add((info.GetOrder() / NUM_SERVER) * NUM_SERVER + 1);
                preLeftServerItem.name = numServer.ToString();

                ServerItemController controller;
                controller = ServerItemController.Create(preLeftServerItem, serverareaGrid.gameObject, info, LeftServerItemType.normalServer);
                controller.ShowServerAreaState();
                controller.actClick = OnServerArenItemCLick;
                numServer--;
            }
        }

        // Recent servers under maintenance get no entry, but the tip below looks at the full
        // count, so a list of only such servers shows neither entries nor tip.
        for (int i = 0; i < SessionManager.GetInstance().GetRecentLoginServer().Count; i++)
        {
            if (!SessionManager.GetInstance().GetRecentLoginServer()[i].IsMaintain())
            {
                ServerRecentLoginItem controller;
                controller = ServerRecentLoginItem.Create(recentLoginServerItem, recentLoginGrid.gameObject, SessionManager.GetInstance().GetRecentLoginServer()[i]);
                controller.actClick = OnServerRecentClick;
            }
        }
        
        if (SessionManager.GetInstance().GetRecentLoginServer().Count == 0)
        {
            notLoginServerTip.SetActive(true);
        }
        else
        {
            notLoginServerTip.SetActive(false);
        }

        //左边
        serverareaGrid.Reposition();
        // Reposition lays out the new children and ResetPosition moves the scroll view back to its
        // start.
        serverareaScroView.GetComponent<UIScrollView>().ResetPosition();
        //右边
        recentLoginGrid.Reposition();

        // The close handler is attached only here and in GetServerFail, that is once the list
        // request has been answered.
        UIEventListener.Get(closeBtn).onClick = OnClose;
    }

    /// <summary>
    /// Re-reads every label's text for the current language.
    /// </summary>
    private void RefreshLanguageKey()
    {
        recentLoginBtnText.Refresh();
        recommandSerText.Refresh();
        smoothText.Refresh();
        crowdText.Refresh();
        upholdText.Refresh();

        mAllServerNameLabel.Refresh();
        mRecentLoginLabel.Refresh();
        mNotRecentLoginLabel.Refresh();
    }

    /// <summary>
    /// Keeps one left entry checked at a time and rebuilds the right grid for the clicked one.
    /// </summary>
    void OnServerArenItemCLick(ServerItemController itemController)
    {
        if (mCurChoseServerItem != null)
        {
            mCurChoseServerItem.SetCheck(false);
        }

        itemController.SetCheck(true);
        mCurChoseServerItem = itemController;

        OnSelectOneServerAren(itemController.serverInfo, itemController.GetServerType());
    }

    /// <summary>
    /// Same steps as OnServerClick, for an entry of the recent-login grid.
    /// </summary>
    void OnServerRecentClick(ServerRecentLoginItem itemController)
    {
        LoginManager.GetInstance().SetSelectServer(itemController.recentServerInfo);
        SessionManager.GetInstance().SetCurrentServer(itemController.recentServerInfo);
        LoginManager.GetInstance().currentServerController.Refresh(SessionManager.GetInstance().GetCurrentServer(), true);
        if (arctClose != null)
        {
            arctClose();
        }
        root_.End();
    }

    /// <summary>
    /// 服务器item子选项的回调函数
    /// </summary>
    void OnServerClick(ServerItemController itemController)
    {
        LoginManager.GetInstance().SetSelectServer(itemController.serverInfo);
        SessionManager.GetInstance().SetCurrentServer(itemController.serverInfo);
        LoginManager.GetInstance().currentServerController.Refresh(SessionManager.GetInstance().GetCurrentServer(), true); 
        if (arctClose != null)
        {
            arctClose();
        }
        root_.End();
    }

    /// <summary>
    /// Three outcomes: null info with recommandServer lists suggested, undeleted, non-audit
    /// servers; null info with another type rebuilds nothing and only sets the title; a server
    /// lists the undeleted, non-audit servers of its group.
    /// </summary>
    void OnSelectOneServerAren(AreaServerInfo serverInfo, LeftServerItemType serverItemType = LeftServerItemType.normalServer)
    {
        if (serverInfo == null)
        {
            if (serverItemType == LeftServerItemType.recommandServer)
            {
                ShowRecommandServerObj(true, true);
                // num counts down from the list size, so it is 1 at the last server, which is
                // always marked new: with 3 servers the third is new whatever its age.
                int num = SessionManager.GetInstance().GetServers().Count;//display the new server
                bool isNew = false;
                //right
                foreach (AreaServerInfo sinfo in SessionManager.GetInstance().GetServers())
                {
                    long time = GameManager.GetInstance().GetCurrentTime() - sinfo.GetPublishTime();
                    if (num == 1 || time / DAY_SECOND <= DAY_GAP)
                    {
                        isNew = true;
                    }
                    else
                    {
                        isNew = false;
                    }

                    if (!sinfo.IsDeleted() && sinfo.GetIsSuggest() == 1 && sinfo.GetIsAudit() == 0)
                    {
                        CreateServerItem(rightGrid.gameObject, sinfo, isNew);
                    }
                    num--;
                }
                rightGrid.Reposition();
            }
        }
        else
        {
            // All three helpers act on the same parent of rightGrid, so the last call decides:
            // shown and emptied.
            ShowRecentLoginObj(false, false);
            ShowRecommandServerObj(false, false);
            ShowNomralServerObj(true, true);
            // Same newness rule as in the recommended branch.
            int num = SessionManager.GetInstance().GetServers().Count;//display the new server
            bool isNew = false;
            //right
            foreach (AreaServerInfo sinfo in SessionManager.GetInstance().GetServers())
            {
                long time = GameManager.GetInstance().GetCurrentTime() - sinfo.GetPublishTime();
                if (num == 1 || time / DAY_SECOND <= DAY_GAP)
                {
                    isNew = true;
                }
                else
                {
                    isNew = false;
                }

                // Group range from the clicked entry's order: order 45 keeps orders 41 to 60.
                if (sinfo.GetOrder() >= (serverInfo.GetOrder() / NUM_SERVER) * NUM_SERVER + 1
                    && sinfo.GetOrder() < (serverInfo.GetOrder() / NUM_SERVER) * NUM_SERVER + 1 + NUM_SERVER && !sinfo.IsDeleted() && sinfo.GetIsAudit() == 0)
                {
                    CreateServerItem(rightGrid.gameObject, sinfo, isNew);
                }
                num--;
            }
        }
        // The title follows the same info and type as the grid.
        RefreshTitle(serverInfo, serverItemType);

        mUiScrollView.GetComponent<UIScrollView>().ResetPosition();
        rightGrid.Reposition();
    }

    /// <summary>
    /// Shows or hides the right grid's parent and can destroy its children first.
    /// </summary>
    private void ShowRecentLoginObj(bool isShow = true, bool clearGrid = false)
    {
        rightGrid.transform.parent.gameObject.SetActive(isShow);
        if(clearGrid)
        {
            ClearChild(rightGrid.gameObject);
        }
    }
    
    private void ShowRecommandServerObj(bool isShow = true, bool clearGrid = false)
    {
        rightGrid.transform.parent.gameObject.SetActive(isShow);
        if (clearGrid)
        {
            ClearChild(rightGrid.gameObject);
        }
    }

    private void ShowNomralServerObj(bool isShow = true, bool clearGrid = false)
    {
        rightGrid.transform.parent.gameObject.SetActive(isShow);
        if (clearGrid)
        {
            ClearChild(rightGrid.gameObject);
        }
    }

    /// <summary>
    /// Names the template 1000 minus the order before creating from it, so order 45 gives 955; the
    /// item's click selects the server and closes the panel.
    /// </summary>
    private ServerItemController CreateServerItem(GameObject parent, AreaServerInfo serverInfo, bool isNew)
    {
        preServerItem.name = (1000 - serverInfo.GetOrder()).ToString();
        ServerItemController controller = ServerItemController.Create(preServerItem, parent, serverInfo);
        controller.actClick = OnServerClick;
        controller.ShowServerState(isNew);
        controller.serverName.text = serverInfo.GetName();

        return controller;
    }

    /// <summary>
    /// Collects the children before detaching any, since detaching changes childCount and the
    /// indices; detaching matters because Destroy takes effect only at the end of the frame, and a
    /// Reposition in the same frame would still lay out the old items.
    /// </summary>
    void ClearChild(GameObject parent)
    {
        Transform trans = parent.transform;

        Transform[] tList = new Transform[trans.childCount];
        for (int i = 0; i < tList.Length; i++)
        {
            tList[i] = parent.transform.GetChild(i);
        }
        for (int i = 0; i < tList.Length; i++)
        {
            tList[i].parent = null;
            Destroy(tList[i].gameObject);
        }
    }

    /// <summary>
    /// Enlarges the button whose label text equals the given text and sets the rest to normal
    /// scale.
    /// </summary>
    public void SetButton(string text)
    {
        if (tempServer_ == text)
        {
            return;
        }
        tempServer_ = text;
        foreach (ServerButtonController item in itemList_)
        {
            if (text == item.GetComponentInChildren<UILabel>().text)
            {
                item.SetEnlargeScale();
            }
            else
            {
                item.SetNormalScale();
            }
        }
    }

    /// <summary>
    /// Makes LoginManager's selected server current and refreshes the display; with no selection it
    /// does nothing, and it never closes the panel.
    /// </summary>
    public void OnClickServerConfirm()
    {
        if (LoginManager.GetInstance().GetSelectServer() != null)
        {
            AreaServerInfo info = LoginManager.GetInstance().GetSelectServer();

            SessionManager.GetInstance().SetCurrentServer(info);
            LoginManager.GetInstance().currentServerController.Refresh(SessionManager.GetInstance().GetCurrentServer(), true);
        }
    }

    private void OnClose(GameObject go)
    {
        if (arctClose != null)
        {
            arctClose();
        }
        this.gameObject.GetComponent<UIComponent>().End();
    }

    /// <summary>
    /// With info the title shows its ID in the title_xarea text; with none, only recommandServer
    /// and recentLoginServer set a title, and any other type keeps the old text.
    /// </summary>
    private void RefreshTitle(AreaServerInfo info, LeftServerItemType type = LeftServerItemType.normalServer)
    {
        if (info != null)
        {
            rightTitleLabel.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.title_xarea.ToString()), info.GetID());
        }
        else
        {
            if (type == LeftServerItemType.recommandServer)
            {
                rightTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.title_recommand_server.ToString());
            }
            if (type == LeftServerItemType.recentLoginServer)
            {
                rightTitleLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.title_recent_login.ToString());
            }
        }
    }

    private void GetServerList()
    {
        // Sent without the GID to the slb address, carrying the server group, last area, language,
        // version code and login ID.
        SocketNetCommand command = new SocketNetCommand((short)NetCmdType.SEVEN_GET_SERVER_LIST, GetServerSuccess, GetServerFail);
        command.SetHost(PlatformMetaData.Instance.slbHost);
        command.SetPort(PlatformMetaData.Instance.slbPort);
        command.UnAddGID();
        command.AddField("serversGroup", PlatformMetaData.Instance.serversGroup);
        command.AddField("areaId", SessionManager.GetInstance().GetLastAreaId());
        command.AddField("lang", LanguageManager.GetInstance().GetLanguage());
        command.AddField("versionCode", PlatformMetaData.Instance.versionCode);
        command.AddField("loginId", SessionManager.GetInstance().GetLoginId());
        SocketManager.GetInstance().Send(command);
    }

    private void GetServerSuccess(JsonValue jsonData)
    {
        // emptyAreaTip and noticeJa are optional and stored only when present.
        if (!jsonData.Get("emptyAreaTip").IsNull())
        {
            LoginManager.GetInstance().SetEmptyAreaTip(jsonData.Get("emptyAreaTip").GetString());
        }

        if (!jsonData.Get("noticeJa").IsNull())
        {
            SessionManager.GetInstance().SetNotice(jsonData.Get("noticeJa"));
        }

        SessionManager.GetInstance().SetServers(jsonData.Get("areaList"));
        SessionManager.GetInstance().SetRecentLoginServers(jsonData.Get("recentLoginJa"));
        SessionManager.GetInstance().SetDayTime(jsonData, false);

        // Falls back to the first server when there was no last login; with neither, Init never
        // runs and the panel stays empty.
        AreaServerInfo curInfo = SessionManager.GetInstance().GetLastLoginServer();
        if (curInfo == null)
        {
            curInfo = SessionManager.GetInstance().GetFirstServer();
        }
        if (curInfo == null)
        {
            return;
        }         
        SessionManager.GetInstance().SetCurrentServer(curInfo);
        Init();
    }

    void GetServerFail(JsonValue jsonData)
    {
        UIEventListener.Get(closeBtn).onClick = OnClose;
    }
}
