/*
 * Drives the game from a cold start to the login screen and checks what it shows and how its
 * socket commands behave. LoginScreen resets the shared World and connects the test Server. It can
 * write a saved account through SessionManager, then adds a GameManager, which starts everything
 * else. Its helpers wait frame by frame for an object found by scene path before clicking it or
 * typing into it. Each StartTests case calls Start first, so what an earlier test left is cleared,
 * then advances frames until the state it checks is reached.
 */
using System.Collections.Generic;
using System.Reflection;
using Priveza;
using UnityEngine;
using Xunit;

// The program started through GameManager, on the login screen.
public static class LoginScreen
{
    /// <summary>
    /// Scene path prefix under which the login panels are found; callers append a panel name and a
    /// child path.
    /// </summary>
    public const string PANELS = "UIRoot/Camera2D/Anchor/";

    // With a saved account (SessionManager's file, as a former run left it) or none.
    public static void Start(string loginId = null, string name = null, int areaId = 0)
    {
        // A game entered by a former test is left as a logout leaves it: its managers' listeners go.
        if ((object)GameModuleManager.GetInstance() != null)
        {
            GameModuleManager.GetInstance().Clear();
        }
        // The clear runs before the world is reset, on the instance the former test left behind.
        World.Fresh();
        Server.Connect();
        if (loginId != null)
        {
            // The account is written through a throwaway SessionManager whose Save stores it, and
            // that object is destroyed, so the GameManager added below starts from the saved file
            // and not from this instance.
            SessionManager saved = new GameObject("Saved").AddComponent<SessionManager>();
            saved.SetAccountType((int)velnevia_account_type.AccountType_Normal);
            saved.SetLoginId(loginId);
            saved.SetLoginName(name);
            saved.SetLastAreaId(areaId);
            saved.Save();
            Object.Destroy(saved.gameObject);
            // Unity destroys objects at the end of the frame, so this frame lets the Destroy take
            // effect before GameManager starts and no second SessionManager is still alive.
            World.Frames(1);
        }
        new GameObject("GameManager").AddComponent<GameManager>();
    }

    public static void Click(string path)
    {
        // Panels are built over several frames, so the click waits for the object; if it never
        // appears the test fails naming the path instead of throwing on null.
        Assert.True(World.FramesUntil(() => GameObject.Find(path) != null), "no " + path);
        // SendMessage calls OnClick on every component of the object, as a UI click would.
        GameObject.Find(path).SendMessage("OnClick");
    }

    public static void Input(string path, string text)
    {
        Assert.True(World.FramesUntil(() => GameObject.Find(path) != null), "no " + path);
        GameObject.Find(path).GetComponent<UIInput>().value = text;
    }

    public static string Text(string path)
    {
        GameObject go = GameObject.Find(path);
        // Null when the object is absent, so callers can test for a closed panel; an object
        // without a UILabel still throws.
        return go == null ? null : go.GetComponent<UILabel>().text;
    }

    public static bool Idle()
    {
        // True once LoginManager exists and reports idle, false if FramesUntil gives up first.
        return World.FramesUntil(() => LoginManager.GetInstance() != null && LoginManager.GetInstance().IsIdleState());
    }

    // The newest weak tip's text.
    public static string Tip()
    {
        string text = null;
        // Every active root named WeakTipPanel is read and the last one in Roots wins; null when
        // none is active.
        foreach (GameObject root in EngineHost.Roots)
        {
            if (root.name == "WeakTipPanel" && root.activeSelf)
            {
                text = root.transform.Find("weaktip_text_label").GetComponent<UILabel>().text;
            }
        }
        return text;
    }
}

public class StartTests
{
    /// <summary>
    /// Path of the account area on the login panel, where the server name, the account name and its
    /// buttons sit.
    /// </summary>
    private const string ACCOUNT = LoginScreen.PANELS + "LoginPanel/Account/";

    [Fact]
    public void StartShowsTheSplashThenTheLoginScreenWithTheSavedServerAndName()
    {
        LoginScreen.Start("10001", "player", 2);
        List<int> answers = new List<int>();
        // Records the code of every server answer, so the test can check that only the expected
        // commands were answered during startup.
        EventNotificationCenter.GetInstance().AddListener<int, JsonValue>(NetEvent.RESPONSE_EVENT, (code, answer) => answers.Add(code));
        // Two frames in, the splash is up and the login panel is not yet built.
        World.Frames(2);
        Assert.NotNull(GameObject.Find("SplashPanel(Clone)"));
        Assert.Null(GameObject.Find(LoginScreen.PANELS + "LoginPanel"));

        // The states, as each frame finds them: the ones that wait for the server, then Idle.
        FieldInfo state = typeof(LoginManager).GetField("currentState_", BindingFlags.Instance | BindingFlags.NonPublic);
        List<LoginState> states = new List<LoginState>();
        World.FramesUntil(() =>
        {
            if (LoginManager.GetInstance() == null)
            {
                return false;
            }
            // currentState_ is private, so it is read by reflection; if the field were renamed,
            // GetField would return null and this line would throw.
            LoginState now = (LoginState)state.GetValue(LoginManager.GetInstance());
            // Only changes are recorded, so a state held over many frames appears once and the
            // list is the order of transitions, not of frames.
            if (states.Count == 0 || states[states.Count - 1] != now)
            {
                states.Add(now);
            }
            return now == LoginState.Idle;
        });
        Assert.Equal(new[] { LoginState.Init, LoginState.VersionCheck, LoginState.LoadServer, LoginState.Idle }, states);
        // Exactly two answers arrive in this order: code 200 first, then the server list.
        Assert.Equal(new[] { 200, (int)NetCmdType.SEVEN_GET_SERVER_LIST }, answers);
        Assert.Null(GameObject.Find("SplashPanel(Clone)"));
        // Area 2 follows from the areaId 2 saved by Start.
        Assert.Equal("Area 2", LoginScreen.Text(ACCOUNT + "Server/Name"));
        // The saved name player comes back cut to its first five letters followed by an ellipsis.
        Assert.Equal("playe...", LoginScreen.Text(ACCOUNT + "Name"));
    }

    [Fact]
    public void BlockingCommandKeepsTheWaitLayerOpenUntilItsAnswer()
    {
        LoginScreen.Start("10001", "player", 1);
        Assert.True(LoginScreen.Idle());
        JsonValue success = null;
        SocketNetCommand command = new SocketNetCommand((short)NetCmdType.SEVEN_GET_SERVER_LIST, answer => success = answer);
        command.UnAddGID();
        SocketManager.GetInstance().Send(command);
        // The wait layer is checked on the same frame as Send, before any frame passes.
        Assert.NotNull(GameObject.Find("LoadingMaskLayer(Clone)"));
        Assert.True(World.FramesUntil(() => success != null));
        // One more frame passes after the answer before the layer is expected to be gone.
        World.Frames(1);
        Assert.Null(GameObject.Find("LoadingMaskLayer(Clone)"));
        // The test server's list holds two areas.
        Assert.Equal(2, success.Get("areaList").GetLength());
    }

    [Fact]
    public void UnknownCommandAndLostConnectionReachTheFailCallbackAndCloseTheWaitLayer()
    {
        LoginScreen.Start("10001", "player", 1);
        Assert.True(LoginScreen.Idle());
        List<int> fails = new List<int>();
        // Both commands add 0 on success and the answer's sc value on failure, so a success that
        // should not happen shows as 0 in the result.
        SocketNetCommand unknown = new SocketNetCommand((short)31999, answer => fails.Add(0), answer => fails.Add(answer.Get("sc").GetInt()));
        SocketNetCommand lost = new SocketNetCommand((short)200, answer => fails.Add(0), answer => fails.Add(answer.Get("sc").GetInt()));
        // The second command goes to a host and port where the test expects no server, so its
        // connection is lost.
        lost.SetHost("127.0.0.1");
        lost.SetPort(1);
        SocketManager.GetInstance().Send(unknown);
        SocketManager.GetInstance().Send(lost);
        Assert.True(World.FramesUntil(() => fails.Count == 2));
        World.Frames(1);
        // Both failures carry sc -1, and both reach the fail callback.
        Assert.Equal(new[] { -1, -1 }, fails.ToArray());
        Assert.Null(GameObject.Find("LoadingMaskLayer(Clone)"));
    }

    [Fact]
    public void SettingsOpenAndCloseAndLogOutReturnsToTheAccountLogin()
    {
        LoginScreen.Start("10001", "player", 1);
        Assert.True(LoginScreen.Idle());
        LoginScreen.Click(LoginScreen.PANELS + "LoginPanel/SettingBtn");
        LoginScreen.Click(LoginScreen.PANELS + "SystemSettingPanel/CloseBtn");
        Assert.True(World.FramesUntil(() => GameObject.Find(LoginScreen.PANELS + "SystemSettingPanel") == null));

        LoginScreen.Click(ACCOUNT + "SwitchBtn");
        Assert.True(World.FramesUntil(() => GameObject.Find(LoginScreen.PANELS + "UserLoginPanel/LoginBtn") != null));
        Assert.Null(GameObject.Find(ACCOUNT + "StartBtn"));
        // Switching account also drops the saved login id, so the next start would not find one.
        Assert.False(SessionManager.GetInstance().HasLoginId());
    }

    [Fact]
    public void ThirdPartyLoginShowsTheAgainLoginButtonThatAsksAgain()
    {
        // A build that signs in through the vendor SDK (World.Fresh reloads the settings after).
        World.Fresh();
        Server.Connect();
        // Set after Fresh, which reloads the settings, and before GameManager starts, so startup
        // reads the flag as true.
        PlatformMetaData.Instance.isThirdSDK = true;
        new GameObject("GameManager").AddComponent<GameManager>();
        string button = LoginScreen.PANELS + "LoginPanel/AgainLoginBtn";
        Assert.True(World.FramesUntil(() => GameObject.Find(button) != null));
        GameObject first = GameObject.Find(button);
        Assert.Equal("Start", LoginScreen.Text(button + "/Label"));
        Assert.Null(GameObject.Find(LoginScreen.PANELS + "UserLoginPanel"));

        LoginScreen.Click(button);
        World.Frames(1);
        // The click destroys the first button; Unity's overloaded == makes a destroyed object
        // compare equal to null.
        Assert.True(first == null);
        // After the click only one event listener is left under the login panel.
        Assert.Single(GameObject.Find(LoginScreen.PANELS + "LoginPanel").GetComponentsInChildren<UIEventListener>());
    }
}
