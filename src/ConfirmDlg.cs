/*
 * Wraps a dialog prefab's controls, found by name through LSharpBehavior, into info, confirm and
 * choose dialogs. Static factories instantiate a prefab from Resources or AssetBundleLoad and
 * fetch the ConfirmDlg controller with BaseBehavior.GetControllerObj. They then call InitText
 * followed by InitInfo or InitConfirm, and the six-argument variants also call InitBtnText after
 * them. Button clicks go through OnCloseDlg, which calls the callback matching the clicked button
 * and then ends or hides the dialog. The constructor sets the root's world z to
 * UIManager.GetMaxWorldZ().
 */
using UnityEngine;

public class ConfirmDlg
{

    private const string INFO_DLG_NAME = "GUI/Base/InfoDlg";
    private const string CONFIRM_DLG_NAME_PATH = "GUI/Base/ConfirmDlg";
    private const string PATH = "NewConfirmDlg";
    
    /// <summary>
    /// InitInfo fills both callbacks. InitConfirm then replaces confirmFun_ with the caller's
    /// confirm callback.
    /// </summary>
    private UIEventListener.VoidDelegate confirmFun_ = null;
    private UIEventListener.VoidDelegate closeFun_ = null;

    /// <summary>
    /// When the prefab has no UIComponent this stays null, and closing falls back to deactivating
    /// the behaviour's game object.
    /// </summary>
    private UIComponent root_ = null;

    private LSharpBehavior behavior_;
    
    BJLanguageTextPair close_  = null;
    BJLanguageTextPair confirm_ = null;
    
    GameObject confirmBtn_ = null;
    GameObject closeBtn_ = null;
    GameObject closeBtn1_ = null;

    UILabel content_ = null;
    UILabel title_ = null;
    GameObject titleObj = null;

    /// <summary>
    /// Label colour, outline colour and sprite for the close button, chosen by SetCloseBtnType.
    /// Channels are divided by 255 to fit Color's 0..1 range, e.g. 132/255 ≈ 0.518.
    /// </summary>
    Color closeTypeYellow = new Color(132.0f / 255, 50f / 255, 0f / 255);
    Color closeTypeYellowOutLine = new Color(255 / 255.0f, 164 / 255.0f, 20 / 255.0f);
    string closeTypeYellowSprite = "common_xinhuang";

    Color closeTypeBlue = new Color(252 / 255.0f, 238 / 255.0f, 238 / 255.0f);
    Color closeTypeBlueOutLine = new Color(39 / 255.0f, 51 / 255.0f, 123 / 255.0f);
    string closeTypeBlueSprite = "common_xinhuang";


    /// <summary>
    /// Resolves all controls by name once. Only titleObj and closeBtn1_ are checked for null before
    /// use.
    /// </summary>
    public ConfirmDlg(LSharpBehavior behavior)
    {
        behavior_ = behavior;
        root_ = behavior_.gameObject.GetComponent<UIComponent>();

        close_ = behavior_.GetTextPair("dialog_btn_close");
        confirm_ = behavior_.GetTextPair("dialog_button_enter");

        confirmBtn_ = behavior_.GetCtrl("info_confirm_btn");
        closeBtn_ = behavior_.GetCtrl("info_close_btn");
        closeBtn1_ = behavior_.GetCtrl("CloseBtn");

        content_ = behavior_.GetLabel("info_content_label");
        title_ = behavior_.GetLabel("info_title_label");
        titleObj = behavior_.GetCtrl("title_bg");

        if (root_ != null)
        {
            Vector3 static_pos = root_.transform.position;
            static_pos.z = UIManager.GetInstance().GetMaxWorldZ();
            root_.transform.position = static_pos;
            UIPanel panel = root_.gameObject.GetComponent<UIPanel>();
        }
    }

    /// <summary>
    /// 提示对话框，提示信息由text传入
    /// </summary>
    public static GameObject CreateInfo(UIEventListener.VoidDelegate closeFun, string text)
    {
        // Both buttons of an info dialog call closeFun, because InitInfo assigns it as both
        // callbacks.
        GameObject go = GameObject.Instantiate(Resources.Load(INFO_DLG_NAME)) as GameObject;
        ConfirmDlg dlg = BaseBehavior.GetControllerObj<ConfirmDlg>(go);
        dlg.InitText(text);
        dlg.InitInfo(closeFun);

        return go;
    }
    
    /// <summary>
    /// Same as the other CreateInfo, but with a callback that only logs.
    /// </summary>
    public static GameObject CreateInfo(string text)
    {
        GameObject go = GameObject.Instantiate(Resources.Load(INFO_DLG_NAME)) as GameObject;
        ConfirmDlg dlg = BaseBehavior.GetControllerObj<ConfirmDlg>(go);
        dlg.InitText(text);
        dlg.InitInfo(TestClose);

        return go;
    }
    /// <summary>
    /// 带回调函数的确认对话框
    /// </summary>
    public static GameObject CreateConfirm(UIEventListener.VoidDelegate confirmFun, UIEventListener.VoidDelegate closeFun, string text)
    {
        GameObject go = GameObject.Instantiate(Resources.Load(CONFIRM_DLG_NAME_PATH)) as GameObject;
        ConfirmDlg dlg = BaseBehavior.GetControllerObj<ConfirmDlg>(go);
        dlg.InitText(text);
        dlg.InitConfirm(confirmFun, closeFun);

        return go;
    }

    //带标题
    public static GameObject CreateConfirm(UIEventListener.VoidDelegate confirmFun, UIEventListener.VoidDelegate closeFun, string content, string title)
    {
        GameObject go = GameObject.Instantiate(Resources.Load(CONFIRM_DLG_NAME_PATH)) as GameObject;
        ConfirmDlg dlg = BaseBehavior.GetControllerObj<ConfirmDlg>(go);
        dlg.InitText(content, title);
        dlg.InitConfirm(confirmFun, closeFun);

        return go;
    }

    public static ConfirmDlg CreateConfirm(UIEventListener.VoidDelegate confirmFun, UIEventListener.VoidDelegate closeFun, string content, string title, string confirmText, string cancelText)
    {
        // This variant loads from asset bundles instead of Resources and returns the controller
        // rather than the game object, so callers can keep configuring it.
        GameObject go = AssetBundleLoad.Instance.CreateGameObject(PATH);
        ConfirmDlg dlg = BaseBehavior.GetControllerObj<ConfirmDlg>(go);
        dlg.InitText(content, title);
        dlg.InitConfirm(confirmFun, closeFun);
        dlg.InitBtnText(confirmText, cancelText);
        return dlg;
    }

    public static ConfirmDlg CreateChoose(UIEventListener.VoidDelegate confirmFun, UIEventListener.VoidDelegate closeFun, string content, string title, string confirmText, string cancelText)
    {
        // Same flow as the bundle-loaded CreateConfirm, but with the ChoosePayForm prefab.
        GameObject go = AssetBundleLoad.Instance.CreateGameObject("ChoosePayForm");
        ConfirmDlg dlg = BaseBehavior.GetControllerObj<ConfirmDlg>(go);
        dlg.InitText(content, title);
        dlg.InitConfirm(confirmFun, closeFun);
        dlg.InitBtnText(confirmText, cancelText);
        return dlg;
    }
    
    private static void TestClose(GameObject go)
    {
        Debug.Log("test close");
    }

    public void HideInfoCloseBtn()
    {
        closeBtn_.SetActive(false);
        // With the close button hidden, the confirm button is centred horizontally and keeps its
        // y.
        confirmBtn_.transform.localPosition = new Vector3(0, confirmBtn_.transform.localPosition.y,0);
    }

    public void HideCloseBtn()
    {
        closeBtn1_.SetActive(false);
    }

    /// <summary>
    /// Any value other than 1 selects the yellow style.
    /// </summary>
    public void SetCloseBtnType(int color)
    {
        if (color == 1)
        {
            closeBtn_.GetComponent<UISprite>().spriteName = closeTypeBlueSprite;
            close_.label.color = closeTypeBlue;
            close_.label.effectColor = closeTypeBlueOutLine;
        }
        else
        {
            closeBtn_.GetComponent<UISprite>().spriteName = closeTypeYellowSprite;
            close_.label.color = closeTypeYellow;
            close_.label.effectColor = closeTypeYellowOutLine;
        }
    }



    public void InitInfo(UIEventListener.VoidDelegate closeFun)
    {
        BJDebug.LogCR("init info dlg ");
        this.closeFun_ = closeFun;
        confirmFun_ = closeFun;

        // In an info dialog both buttons route to OnCloseDlg. Since confirmFun_ and closeFun_ are
        // the same delegate, either button fires it once.
        UIEventListener.Get(confirmBtn_).onClick = OnCloseDlg;
        UIEventListener.Get(closeBtn_).onClick = OnCloseDlg;

        // The extra close button, if present, ends or hides the dialog without calling closeFun.
        if(closeBtn1_)
        {
            UIEventListener.Get(closeBtn1_).onClick = (go) =>
            {
                if (root_ != null)
                {
                    root_.End();
                }
                else
                {
                    behavior_.gameObject.SetActive(false);
                }
            };
        }

        close_.Refresh();
        confirm_.label.text = LanguageManager.GetInstance().GetText("dialog_button_enter");
        
    }

    public void InitConfirm(UIEventListener.VoidDelegate confirmFun, UIEventListener.VoidDelegate closeFun)
    {
        InitInfo(closeFun);
        confirmFun_ = confirmFun;
        confirm_.Refresh();

        // OnCloseDlg invokes confirmFun_ for this button and closeFun_ for the two close buttons.
        UIEventListener.Get(confirmBtn_).onClick = OnCloseDlg;

        close_.label.text = LanguageManager.GetInstance().GetText("dialog_button_close");
    }

    public void InitText(string text)
    {

        // Keeps the existing z but moves the dialog to local x=0, y=0. The titled overload does
        // not move it.
        var scale = behavior_.gameObject.transform.localPosition.z;
        behavior_.gameObject.transform.localPosition = new Vector3(0, 0, scale);

        content_.gameObject.SetActive(true);
        content_.text = text;
        if (titleObj != null)
        {
            titleObj.SetActive(false);
        }
    }

    public void InitText(string text, string title)
    {
        content_.text = text;
        content_.gameObject.SetActive(true);
        title_.text = title;
        if (titleObj != null)
        {
            titleObj.SetActive(true);
        }
    }

    private void OnCloseDlg(GameObject go)
    {
        // At most one callback runs, chosen by the identity of the clicked button. Closing follows
        // in every case, even when no callback matched.
        if (confirmFun_ != null && go == confirmBtn_)
        {
            confirmFun_(go);

        }
        else if (closeFun_ != null && go == closeBtn_)
        {
            closeFun_(go);
        }
        else if (closeFun_ != null && go == closeBtn1_)
        {
            closeFun_(go);
        }

        if (root_ != null)
        {
            root_.End();
        }
        else
        {
            behavior_.gameObject.SetActive(false);
        }
    }

    public void SetActivity(bool isActivity)
    {
        behavior_.gameObject.SetActive(isActivity);
    }

    /// <summary>
    /// 设置公用按钮文本。
    /// </summary>
    private void InitBtnText(string confirmText, string cancelText)
    {
        // Overrides the localized texts set by InitInfo and InitConfirm, so it must run after
        // them.
        confirm_.label.text = confirmText;
        close_.label.text = cancelText;

    }



}
