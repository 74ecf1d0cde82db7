using UnityEngine;

/// <summary>
/// The exit box the SDK asks for: a confirm dialog whose buttons quit or stay.
/// </summary>
public class ExitBoxControl
{
    public static GameObject CreateConfirmDlg(UIEventListener.VoidDelegate confirmFun, UIEventListener.VoidDelegate closeFun, string text)
    {
        return BasicWidgetFactory.GetInstance().CreateConfirmDlg(confirmFun, closeFun, text);
    }
}
