using System;
using UnityEngine;

/// <summary>
/// A server entry: in the right column one server, in the left one the area of NUM_SERVER servers
/// it belongs to (or the recommended servers when it has none); on the login screen the current
/// server.
/// </summary>
public class ServerItemController : MonoBehaviour
{
    private const int NUM_SERVER = 20;

    public UILabel serverName;
    public UILabel serverNumFlag;
    public GameObject checkObj;
    public GameObject newFlag;
    public GameObject maintainFlag;

    public AreaServerInfo serverInfo;
    public Action<ServerItemController> actClick;

    private LeftServerItemType serverType_;

    /// <summary>
    /// An entry copied from prefab under parent; a click calls actClick.
    /// </summary>
    public static ServerItemController Create(GameObject prefab, GameObject parent, AreaServerInfo info, LeftServerItemType type = LeftServerItemType.normalServer)
    {
        GameObject go = NGUITools.AddChild(parent, prefab);
        go.SetActive(true);
        ServerItemController controller = go.GetComponent<ServerItemController>();
        controller.serverType_ = type;
        controller.Refresh(info, false);
        UIEventListener.Get(go).onClick = controller.OnClick;
        return controller;
    }

    /// <summary>
    /// Shows the server, with its state when isShowState is set.
    /// </summary>
    public void Refresh(AreaServerInfo info, bool isShowState)
    {
        serverInfo = info;
        if (info == null)
        {
            serverName.text = serverType_ == LeftServerItemType.recommandServer
                ? LanguageManager.GetInstance().GetText(LanguageBasicKey.title_recommand_server.ToString())
                : string.Empty;
            serverNumFlag.text = string.Empty;
            return;
        }
        serverName.text = info.GetName();
        serverNumFlag.text = info.GetID().ToString();
        if (isShowState)
        {
            ShowServerState(false);
        }
    }

    public LeftServerItemType GetServerType()
    {
        return serverType_;
    }

    public void SetCheck(bool isCheck)
    {
        checkObj.SetActive(isCheck);
    }

    /// <summary>
    /// Names the area by the orders of its first and last server.
    /// </summary>
    public void ShowServerAreaState()
    {
        int first = (serverInfo.GetOrder() / NUM_SERVER) * NUM_SERVER + 1;
        serverName.text = first + "-" + (first + NUM_SERVER - 1);
    }

    public void ShowServerState(bool isNew)
    {
        bool isMaintain = serverInfo.IsMaintain();
        newFlag.SetActive(isNew && !isMaintain);
        maintainFlag.SetActive(isMaintain);
    }

    private void OnClick(GameObject go)
    {
        if (actClick != null)
        {
            actClick(this);
        }
    }
}
