// Stand-in for NGUI's UIButton: a click (go.SendMessage("OnClick")) runs its onClick list.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite;
    // The project's own addition: a tutorial step id kept on the button.
    public string GuideData;

    protected void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}
