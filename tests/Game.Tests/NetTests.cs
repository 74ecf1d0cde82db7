/*
 * Sends the login command through SocketManager to a connected server twice, once with the right
 * password and once with a wrong one. Each time, exactly one of the two callbacks of
 * SocketNetCommand must receive the answer. World.Fresh, Server.Connect and a GameManager object
 * are set up before the first send.
 */
using Priveza;
using UnityEngine;
using Xunit;

public class NetTests
{
    [Fact]
    public void CommandReachesTheServerAndTheCallbacksGetTheAnswers()
    {
        World.Fresh();
        Server.Connect();
        new GameObject("GameManager").AddComponent<GameManager>();
        JsonValue success = null;
        JsonValue fail = null;
        SocketNetCommand login = new SocketNetCommand((short)NetCmdType.FOUR_LOGIN_REQ, answer => success = answer, answer => fail = answer);
        login.UnAddGID();
        login.AddField("account", "player");
        login.AddField("password", "123456");
        login.AddField("accountType", 1000);
        SocketManager.GetInstance().Send(login);
        // The answer arrives asynchronously, so frames are run until either callback has stored
        // it.
        Assert.True(World.FramesUntil(() => success != null || fail != null));
        Assert.Null(fail);
        Assert.False(string.IsNullOrEmpty(success.Get("uin").GetString()));

        // Clearing success lets the second wait notice a new answer; fail is still null from the
        // first exchange.
        success = null;
        SocketNetCommand wrong = new SocketNetCommand((short)NetCmdType.FOUR_LOGIN_REQ, answer => success = answer, answer => fail = answer);
        wrong.UnAddGID();
        wrong.AddField("account", "player");
        wrong.AddField("password", "wrong");
        wrong.AddField("accountType", 1000);
        SocketManager.GetInstance().Send(wrong);
        Assert.True(World.FramesUntil(() => success != null || fail != null));
        Assert.Null(success);
        // A refused login carries a nonzero sc field.
        Assert.NotEqual(0, fail.Get("sc").GetInt());
    }
}
