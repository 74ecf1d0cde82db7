/*
 * Checks core services, each on a freshly reset world. SessionManager keeps its settings across
 * instances. LanguageManager resolves keys with fallbacks. GameModuleManager.LoadConfigs
 * initialises its managers while reporting progress that never falls, from 0 to 100. GamePlatform
 * initialises MobileSDK with no login and no third channel.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void SessionStartsWithSoundOnAndReadsBackWhatItSaved()
    {
        World.Fresh();
        SessionManager first = new GameObject("Session").AddComponent<SessionManager>();
        Assert.True(first.GetIsMusicOn());
        Assert.True(first.GetIsSoundOn());
        first.SetMusicOn(false);
        first.SetLoginName("tester");
        first.SetLastAreaId(7);
        first.Save();

        // Object.Destroy only takes effect at the end of the frame, so one frame is advanced
        // before the second SessionManager is added. The new instance can only pass the assertions
        // by reading back what Save wrote.
        Object.Destroy(first.gameObject);
        World.Frames(1);
        SessionManager again = new GameObject("Session").AddComponent<SessionManager>();
        Assert.False(again.GetIsMusicOn());
        Assert.True(again.GetIsSoundOn());
        Assert.Equal("tester", again.GetLoginName());
        Assert.Equal(7, again.GetLastAreaId());
    }

    [Fact]
    public void LanguageGivesTheTextOrTheKeyOrTheDefault()
    {
        World.Fresh();
        new GameObject("Session").AddComponent<SessionManager>();
        LanguageManager language = LanguageManager.GetInstance();
        Assert.Equal("Repair", language.GetText("fix_btn_lab"));
        Assert.Equal("no_such_key", language.GetText("no_such_key"));
        Assert.Equal("fallback", language.GetText("no_such_key", "fallback"));
    }

    [Fact]
    public void LoadConfigsInitsEveryManagerAndReportsProgressTo100()
    {
        World.Fresh();
        GameObject go = new GameObject("GameManager");
        go.AddComponent<SessionManager>();
        go.AddComponent<GamePlatform>();
        GameModuleManager modules = go.AddComponent<GameModuleManager>();
        List<int> progress = new List<int>();
        bool allInit = false;
        // The listener is added before the coroutine starts, so the completion event cannot be
        // raised unheard.
        EventNotificationCenter.GetInstance().AddListener("Manager_All_Init_Complete", () => allInit = true);
        modules.StartCoroutine(modules.LoadConfigs(value => progress.Add(value)));

        // Progress may repeat a value but must never fall: a run such as 0, 40, 40, 100 passes,
        // while 0, 50, 40, 100 fails the loop below.
        Assert.True(World.FramesUntil(() => allInit && progress.Count > 0 && progress[progress.Count - 1] == 100));
        Assert.Equal(0, progress[0]);
        for (int i = 1; i < progress.Count; i++)
        {
            Assert.True(progress[i] >= progress[i - 1]);
        }
        Assert.NotNull(go.GetComponent<BattleRefreshTimer>());
    }

    [Fact]
    public void PlatformStartsTheDummySdkOffAndroid()
    {
        World.Fresh();
        new GameObject("Platform").AddComponent<GamePlatform>();
        Assert.True(MobileSDK.IsInit());
        Assert.False(MobileSDK.IsLogined());
        Assert.Null(MobileSDK.GetThirdChannel());
    }
}
