/*
 * Exercises the login screen through the LoginScreen helpers: validation tips, password login,
 * guest binding, password change, server choice, the notice, profile creation and entering the
 * main screen. Facts that need an account of their own call Register, which fills RegisterPanel
 * with a random name and asserts LoginScreen.Idle before returning that name. The other facts
 * start on the existing player account. Results are read back from labels, from the tip text and
 * from SessionManager.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LoginTests
{
    private const string PANELS = LoginScreen.PANELS;
    private const string ACCOUNT = PANELS + "LoginPanel/Account/";
    private const string USER = PANELS + "UserLoginPanel/";

    // A new account of its own (the server's state lives for the whole test run).
    internal static string Register(string password)
    {
        // A name is "u" followed by eight hex digits of a new Guid, so it does not clash with
        // accounts made earlier in the run.
        string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
        LoginScreen.Click(USER + "Down/RegisterBtn");
        LoginScreen.Input(PANELS + "RegisterPanel/AccountInput", name);
        LoginScreen.Input(PANELS + "RegisterPanel/PswInput", password);
        LoginScreen.Input(PANELS + "RegisterPanel/RePswInput", password);
        LoginScreen.Click(PANELS + "RegisterPanel/RegisterBtn");
        // Registration is asserted to settle through LoginScreen.Idle before the name is handed
        // back to the caller.
        Assert.True(LoginScreen.Idle());
        return name;
    }

    [Fact]
    public void ChoosingAServerChangesTheLoginScreensServer()
    {
        LoginScreen.Start("10001", "player", 1);
        Assert.True(LoginScreen.Idle());
        LoginScreen.Click(ACCOUNT + "Server");
        string list = PANELS + "SeverSelectPanel/Right/View/Grid/";
        Assert.True(World.FramesUntil(() => GameObject.Find(list + "998") != null));
        Assert.Equal("Area 2", LoginScreen.Text(list + "998/Name"));
        Assert.Equal("Area 1", LoginScreen.Text(list + "999/Name"));
        Assert.Equal("Area 1", LoginScreen.Text(PANELS + "SeverSelectPanel/Recent/Grid/RecentItem/Name"));

        // Choosing row 998, named Area 2, closes the selector and makes 2 the current server id.
        LoginScreen.Click(list + "998");
        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "SeverSelectPanel") == null));
        Assert.Equal("Area 2", LoginScreen.Text(ACCOUNT + "Server/Name"));
        Assert.Equal(2, SessionManager.GetInstance().GetCurrentServerId());
    }

    [Fact]
    public void LogInWithNameAndPasswordAfterTheRefusals()
    {
        LoginScreen.Start();
        // The checks run in order. An empty account is refused first, then an empty password, and
        // both tips are read without waiting. A wrong password's tip is awaited, and the login
        // button must still be there.
        LoginScreen.Click(USER + "LoginBtn");
        Assert.Equal("Please enter a valid account.", LoginScreen.Tip());
        LoginScreen.Input(USER + "AccountInput", "player");
        LoginScreen.Click(USER + "LoginBtn");
        Assert.Equal("Please enter a valid password.", LoginScreen.Tip());
        LoginScreen.Input(USER + "PswInput", "wrong");
        LoginScreen.Click(USER + "LoginBtn");
        Assert.True(World.FramesUntil(() => LoginScreen.Tip() == "Wrong password."));
        Assert.NotNull(GameObject.Find(USER + "LoginBtn"));

        LoginScreen.Input(USER + "PswInput", "123456");
        LoginScreen.Click(USER + "LoginBtn");
        Assert.True(LoginScreen.Idle());
        Assert.Null(GameObject.Find(PANELS + "UserLoginPanel"));
        // The account label cuts the name to five characters plus dots: "player" becomes
        // "playe...". Likewise "bound" plus six hex digits becomes "bound..." in the bind fact.
        Assert.Equal("playe...", LoginScreen.Text(ACCOUNT + "Name"));
        Assert.Equal("10001", SessionManager.GetInstance().GetLoginId());
    }

    [Fact]
    public void VisitorBindsToAnAccountOfItsOwn()
    {
        LoginScreen.Start();
        LoginScreen.Click(USER + "Down/QuickLoginBtn");
        Assert.True(LoginScreen.Idle());
        Assert.Equal("Play as guest", LoginScreen.Text(ACCOUNT + "Name"));
        LoginScreen.Click(ACCOUNT + "BindBtn");
        // Binding the guest registers a new name. Afterwards the bind button is gone and the
        // account type is AccountType_Normal.
        LoginScreen.Input(PANELS + "RegisterPanel/AccountInput", "bound" + Guid.NewGuid().ToString("N").Substring(0, 6));
        LoginScreen.Input(PANELS + "RegisterPanel/PswInput", "abcdef");
        LoginScreen.Input(PANELS + "RegisterPanel/RePswInput", "abcdef");
        LoginScreen.Click(PANELS + "RegisterPanel/RegisterBtn");

        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "RegisterPanel") == null));
        Assert.Equal("bound...", LoginScreen.Text(ACCOUNT + "Name"));
        Assert.Null(GameObject.Find(ACCOUNT + "BindBtn"));
        Assert.Equal((int)velnevia_account_type.AccountType_Normal, SessionManager.GetInstance().GetAccountType());
    }

    [Fact]
    public void ChangedPasswordLogsInAndTheOldOneNoLonger()
    {
        LoginScreen.Start();
        string name = Register("abcdef");
        LoginScreen.Click(ACCOUNT + "SwitchBtn");
        LoginScreen.Click(USER + "Down/ModifyPasswordBtn");
        string panel = PANELS + "ModifyPassworldPanel/";
        LoginScreen.Input(panel + "AccountInput", name);
        LoginScreen.Input(panel + "PswInput", "abcdef");
        LoginScreen.Input(panel + "NewPswInput", "654321");
        // A mismatched repeat is refused with a tip that is read at once. The matching repeat
        // stores the new password in the session data under galrotraPassword. After that, the old
        // password is rejected.
        LoginScreen.Input(panel + "RePswInput", "654320");
        LoginScreen.Click(panel + "ModifyBtn");
        Assert.Equal("The two passwords are different.", LoginScreen.Tip());

        LoginScreen.Input(panel + "RePswInput", "654321");
        LoginScreen.Click(panel + "ModifyBtn");
        Assert.True(World.FramesUntil(() => GameObject.Find(ACCOUNT + "StartBtn") != null));
        Assert.Equal("654321", SessionManager.GetInstance().GetDataStr("galrotraPassword"));

        LoginScreen.Click(ACCOUNT + "SwitchBtn");
        LoginScreen.Input(USER + "AccountInput", name);
        LoginScreen.Input(USER + "PswInput", "abcdef");
        LoginScreen.Click(USER + "LoginBtn");
        Assert.True(World.FramesUntil(() => LoginScreen.Tip() == "Wrong password."));
    }

    [Fact]
    public void NoticeShowsTheServersNotice()
    {
        LoginScreen.Start("10001", "player", 1);
        Assert.True(LoginScreen.Idle());
        LoginScreen.Click(PANELS + "LoginPanel/NoticeBtn");
        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "NoticePanel") != null));
        Assert.Equal("Welcome", LoginScreen.Text(PANELS + "NoticePanel/Content/Title"));
        Assert.Equal("The stand-in server is running.", LoginScreen.Text(PANELS + "NoticePanel/Content/View/Text"));
        LoginScreen.Click(PANELS + "NoticePanel/ConfirmBtn");
        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "NoticePanel") == null));
    }

    [Fact]
    public void NewPlayerCreatesAProfileAndEntersTheGame()
    {
        LoginScreen.Start();
        Register("abcdef");
        LoginScreen.Click(ACCOUNT + "StartBtn");
        string panel = PANELS + "ProfileCreatePanel/";
        // The creation panel first describes the default hero. An empty name is refused with a tip
        // before any name is typed.
        Assert.True(World.FramesUntil(() => GameObject.Find(panel + "CreateBtn") != null, 1000));
        Assert.Equal("A swordsman who fights up close.", LoginScreen.Text(panel + "Introduce/Desc"));
        LoginScreen.Click(panel + "CreateBtn");
        Assert.Equal("Please enter a name.", LoginScreen.Tip());

        LoginScreen.Input(panel + "NameInput", "Hero");
        LoginScreen.Click(panel + "CreateBtn");
        Assert.True(World.FramesUntil(() => LoginScreen.Text("DragonMainScene/Container/BasePanel/Upper/Name") == "Hero"));
        Assert.Null(GameObject.Find(PANELS + "ProfileCreatePanel"));
    }

    [Fact]
    public void StartGameInitsEveryManagerAndOpensTheMainScreen()
    {
        LoginScreen.Start("10001", "player", 1);
        Assert.True(LoginScreen.Idle());
        LoginScreen.Click(ACCOUNT + "StartBtn");
        Assert.True(World.FramesUntil(() => LoginScreen.Text("DragonMainScene/Container/BasePanel/Upper/Name") == "Player", 1000));

        // managerList is private, so it is read by reflection. All 51 entries must be non-null,
        // and the session must hold config version 22.
        IList managers = (IList)typeof(GameModuleManager).GetField("managerList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameModuleManager.GetInstance());
        Assert.Equal(51, managers.Count);
        Assert.All(managers.Cast<object>(), manager => Assert.NotNull(manager));
        Assert.Equal(22, SessionManager.GetInstance().GetConfigVersion());
        Assert.Null(GameObject.Find(PANELS + "LoginPanel"));
    }

    [Fact]
    public void PingShowsTheRoundTripOnTheMainScreen()
    {
        LoginScreen.Start("10001", "player", 1);
        Assert.True(LoginScreen.Idle());
        LoginScreen.Click(ACCOUNT + "StartBtn");
        string ping = "DragonMainScene/Container/BasePanel/Ping/PingLabel";
        Assert.True(World.FramesUntil(() => GameObject.Find(ping) != null, 1000));
        // The label shows the current ping value followed by "ms", and that value must stay below
        // LOW_PING_VAL.
        Assert.Equal(NetPingManager.GetInstance().GetP() + "ms", LoginScreen.Text(ping));
        Assert.True(NetPingManager.GetInstance().GetP() < NetPingManager.LOW_PING_VAL);
    }
}
