/*
 * Create copies the prefab under a parent, activates it, stores the server, shows its name and
 * routes clicks on the copy to OnClick, which hands the item to actClick. actClick is unset after
 * Create, so clicks do nothing until the caller assigns it.
 */
using System;
using UnityEngine;

/// <summary>
/// A server the player logged in to lately, in the server list.
/// </summary>
public class ServerRecentLoginItem : MonoBehaviour
{
    public UILabel serverName;

    public AreaServerInfo recentServerInfo;
    public Action<ServerRecentLoginItem> actClick;

    public static ServerRecentLoginItem Create(GameObject prefab, GameObject parent, AreaServerInfo info)
    {
        GameObject go = NGUITools.AddChild(parent, prefab);
        go.SetActive(true);
        ServerRecentLoginItem item = go.GetComponent<ServerRecentLoginItem>();
        item.recentServerInfo = info;
        item.serverName.text = info.GetName();
        UIEventListener.Get(go).onClick = item.OnClick;
        return item;
    }

    private void OnClick(GameObject go)
    {
        if (actClick != null)
        {
            actClick(this);
        }
    }
}
