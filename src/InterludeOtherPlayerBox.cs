/*
 * Lets the player hide or show other players on the world map. Init wires the collider click and
 * shows the tip while they are hidden. Each click flips WorldMapManager's static flag, then either
 * clears the existing players or requests them again, updates the tip and saves the session.
 */
using UnityEngine;
using Net;
using System;

[Serializable]
public class InterludeOtherPlayerBox
{
    public UILabel label;
    public GameObject collider;
    public GameObject tip;

    public void Init()
    {
        UIEventListener.Get(collider).onClick = OnClick;
        label.text = LanguageManager.GetInstance().GetText("dont_display_other_player");
        tip.SetActive(WorldMapManager.dontInitOtherPlayer);
    }

    public void OnClick(GameObject noUse)
    {
        WorldMapManager.dontInitOtherPlayer = !WorldMapManager.dontInitOtherPlayer;
        if (WorldMapManager.dontInitOtherPlayer)
        {
            WorldMapManager.Instance.ClearAllOtherPlayer();
        }
        else
        {
            WorldMapManager.Instance._RequestOtherPlayerInfo(true);
        }
        tip.SetActive(WorldMapManager.dontInitOtherPlayer);
        SessionManager.GetInstance ().Save ();
    }
}
