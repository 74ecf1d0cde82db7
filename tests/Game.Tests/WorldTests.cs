using System.Collections;
using UnityEngine;
using Xunit;

public class WorldTests
{
    // The program started and its world map built as the main screen builds it.
    private static WorldMapManager OpenWorldMap()
    {
        World.Fresh();
        Server.Connect();
        new GameObject("GameManager").AddComponent<GameManager>();
        Run(GlobalConfig.GetInstance().Init());
        WorldMapManager.dontInitOtherPlayer = false;
        WorldMapManager.otherPlayerLimit = 5;
        WorldMapManager.CreateWorldMapManager();
        World.Frames(2);
        return WorldMapManager.Instance;
    }

    private static void Run(IEnumerator routine)
    {
        while (routine.MoveNext()) { }
    }

    private static void Click(GameObject go)
    {
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    [Fact]
    public void InterludeCharactersWalkOnTheMapAndTheFollowerKeepsUp()
    {
        WorldMapManager map = OpenWorldMap();
        GameObject heroObj = new GameObject("hero");
        heroObj.AddComponent<Animator>();
        heroObj.transform.parent = map.characterParent;
        InterludeCharacterController hero = heroObj.AddComponent<InterludeCharacterController>();
        InterludeFollowerController follower = new GameObject("pet").AddComponent<InterludeFollowerController>();
        follower.transform.parent = map.characterParent;
        follower.followTarget = hero;
        Assert.Same(follower, hero.follower);
        World.Frames(1);

        hero.MoveToMapPos(new Vector2(300, 0));
        Assert.True(heroObj.GetComponent<Animator>().GetBool("run"));
        Assert.True(World.FramesUntil(() => !hero.IsMoving()));
        Assert.Equal(new Vector2(300, 0), hero.mapPos);
        Assert.True(heroObj.GetComponent<Animator>().GetBool("stand"));
        // The follower closes in to 100 units behind its leader while the leader moves: behind
        // where it was on its last moving frame (287.5, a 12.5-unit step short of 300).
        Assert.True(World.FramesUntil(() => !follower.IsMoving()));
        Assert.Equal(187.5f, follower.mapPos.x, 3);

        InterludeBulletController bullet = new GameObject("bullet").AddComponent<InterludeBulletController>();
        new GameObject("model").transform.parent = bullet.transform;
        bullet.yOffset = 2;
        World.Frames(1);
        Assert.Equal(2, bullet.transform.GetChild(0).localPosition.y);

        Object.Destroy(heroObj);
        World.Frames(2);
        Assert.True(follower == null);
    }

    [Fact]
    public void InterludeSettingsKeepTheOtherPlayerLimitInRangeAndTheBoxHidesThem()
    {
        OpenWorldMap();
        Transform panel = AssetBundleLoad.Instance.CreateGameObject("InterludeSettingPanel").transform;
        Assert.Equal("Other players", panel.Find("Title").GetComponent<UILabel>().text);
        Assert.Equal("5", panel.Find("Num").GetComponent<UILabel>().text);
        Click(panel.Find("MaxBtn").gameObject);
        Click(panel.Find("PlusBtn").gameObject);
        Assert.Equal("20", panel.Find("Num").GetComponent<UILabel>().text);
        WorldMapManager.otherPlayerLimit = 0;
        Click(panel.Find("DecBtn").gameObject);
        Assert.Equal(0, WorldMapManager.otherPlayerLimit);

        InterludeOtherPlayerBox box = new InterludeOtherPlayerBox();
        box.label = new GameObject("label").AddComponent<UILabel>();
        box.collider = new GameObject("collider");
        box.tip = new GameObject("tip");
        box.Init();
        Assert.Equal("Hide other players", box.label.text);
        Assert.False(box.tip.activeSelf);
        Click(box.collider);
        Assert.True(WorldMapManager.dontInitOtherPlayer);
        Assert.True(box.tip.activeSelf);
        Click(box.collider);
        Assert.False(box.tip.activeSelf);
    }

    [Fact]
    public void TheMapPlacesItsNpcsAndTheCameraFollowsThePlayerUpToTheEdge()
    {
        WorldMapManager map = OpenWorldMap();
        Transform npcs = map.npcParent.transform;
        // The guard shows only in another mainline.
        Assert.Equal(2, npcs.childCount);
        NpcController smith = npcs.Find("1").GetComponent<NpcController>();
        Assert.Equal(new Vector3(2, 0, 6), smith.transform.position);
        Assert.Equal("Smith", smith.npcName.text);
        Assert.Equal("Forge", smith.function.text);
        Assert.False(npcs.Find("2/Function").gameObject.activeSelf);
        NpcInfo chatted = null;
        EventNotificationCenter.GetInstance().AddListener<NpcInfo>("chat_with_npc", info => chatted = info);
        smith.OnChat();
        Assert.Same(smith.npcInfo_, chatted);

        Transform camera = map.mainCamera.transform;
        Transform me = map.characterParent.Find("Me");
        me.position = new Vector3(7, 0, -9);
        World.Frames(1);
        Assert.Equal(new Vector3(7, 10, -9), camera.position);
        me.position = new Vector3(7, 0, 49);
        World.Frames(1);
        Assert.Equal(new Vector3(7, 10, -9), camera.position);
    }

    [Fact]
    public void OtherPlayersFromTheServerShowWithTheirNamesAndHideOnRequest()
    {
        WorldMapManager map = OpenWorldMap();
        Transform others = map.otherPlayerParent.transform;
        Assert.True(World.FramesUntil(() => others.childCount == 1));
        OtherPlayerController mira = others.GetChild(0).GetComponentInChildren<OtherPlayerController>();
        Assert.Equal("Mira", mira.friendInfo.nickName);
        Assert.Equal("Mira", mira.transform.Find("HeadTip/OtherName").GetComponent<UILabel>().text);
        Assert.False(mira.transform.Find("HeadTip/SelfName").gameObject.activeSelf);
        Assert.Equal(70002, mira.heroModel.charactorId);
        Assert.Same(mira.model.transform, mira.heroModel.transform.parent);

        WorldMapManager.dontInitOtherPlayer = true;
        map._RequestOtherPlayerInfo(true);
        Assert.True(World.FramesUntil(() => others.childCount == 0));
    }

    [Fact]
    public void TheLocalPlayerRunsToAnNpcChatsOnArrivalAndSavesWhereItStands()
    {
        WorldMapManager map = OpenWorldMap();
        Transform me = map.characterParent.Find("Me");
        Elvevex.MyRoleController role = me.Find("Role").GetComponent<Elvevex.MyRoleController>();
        NpcController smith = map.npcParent.transform.Find("1").GetComponent<NpcController>();
        NpcInfo chatted = null;
        EventNotificationCenter.GetInstance().AddListener<NpcInfo>("chat_with_npc", info => chatted = info);
        string saved = null;
        EventNotificationCenter.GetInstance().AddListener<JsonValue>("PLAYER_POS_SAVE", p => saved = p.Get("playerPos").GetString());

        Vector3 target = new Vector3(2.5f, 0, 6);
        role.MovePlayerToTargetPos(target, smith.gameObject);
        Assert.Equal(target, me.GetComponent<UnityEngine.AI.NavMeshAgent>().destination);
        World.Frames(3);
        Assert.True(role.isMoving);
        Assert.True(me.Find("Role").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("run"));
        Assert.Null(chatted);
        // Navigation is not rebuilt: the agent is put where it was sent.
        me.position = target;
        World.Frames(1);
        Assert.Same(smith.npcInfo_, chatted);
        Assert.True(me.Find("Role").GetComponent<Animator>().GetBool("stand"));

        Object.Destroy(map.gameObject);
        World.Frames(1);
        Assert.Equal("2.5,6", saved);
    }

    [Fact]
    public void TheBattlePlotDialogHoldsTheBattleUntilItsLinesAreReadOrSkipped()
    {
        World.Fresh();
        new GameObject("GameManager").AddComponent<GameManager>();
        TBDPlayerModel model = new GameObject("Battle").AddComponent<TBDPlayerModel>();
        new BattlePlotDialogController(MainPlotConfig.NORMAL_DUNGEON, 1);
        bool started = false;
        model.StartCoroutine(StartBattle(model, () => started = true));
        World.Frames(2);
        Assert.False(started);

        Transform panel = AssetBundleLoad.Instance.GetSpecialObj(PlotDialogController.GUI_PATH).transform;
        Assert.True(panel.Find("left_role").gameObject.activeSelf);
        Assert.False(panel.Find("right_role").gameObject.activeSelf);
        Assert.Equal(PlotDialogController.GetTestData()[0].GetDialogContent(), panel.Find("left_role/left_text").GetComponent<UILabel>().text);
        Assert.Equal("renwu", panel.Find("left_role").GetComponent<UISprite>().spriteName);
        Click(panel.Find("texture").gameObject);
        Assert.True(panel.Find("right_role").gameObject.activeSelf);
        Assert.Equal(PlotDialogController.GetTestData()[1].GetDialogContent(), panel.Find("right_role/right_text").GetComponent<UILabel>().text);
        for (int i = 2; i <= 10; i++)
        {
            Click(panel.Find("texture").gameObject);
        }
        // Past the last line the dialog ends: the panel hides and the battle starts.
        World.Frames(2);
        Assert.True(started);
        Assert.False(panel.gameObject.activeSelf);

        // The next round shows it again; skip ends it at once.
        started = false;
        model.StartCoroutine(StartBattle(model, () => started = true));
        World.Frames(1);
        Assert.True(panel.gameObject.activeSelf);
        Click(panel.Find("skip_btn").gameObject);
        World.Frames(2);
        Assert.True(started);

        // No main plot is configured to show.
        MainPlotManager.GetInstance().SetShowPlot(true);
        Assert.Null(MainPlotManager.GetInstance().GetPlot(MainPlotConfig.NORMAL_DUNGEON, 1, 1));
    }

    private static IEnumerator StartBattle(TBDPlayerModel model, System.Action started)
    {
        yield return model.StartCoroutine(model.StartBattle(0));
        started();
    }
}
