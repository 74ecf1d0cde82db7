/*
 * Exercises the game's UI: the login-to-main-screen flow, dialogs, tips, reward panels and several
 * NGUI widgets built by hand in the scene. Flow tests go through Start, which resets the World and
 * waits for the login button, or through Player.LogIn. Widget tests build a GameObject inactive,
 * set its fields, then activate it, so the widget's setup on waking finds them already set. Each
 * test advances frames through World.Frames or World.FramesUntil. It then checks texts, positions
 * and destroyed objects, the last through Unity's null comparison.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class UiTests
{
    private const string PANELS = "UIRoot/Camera2D/Anchor/";
    /// <summary>
    /// Scene path of the main screen's base panel, whose children hold the player info and the
    /// function buttons.
    /// </summary>
    private const string BASE = "DragonMainScene/Container/BasePanel/";

    /// <summary>
    /// The program started as the host starts it, up to the login screen.
    /// </summary>
    private static void Start()
    {
        World.Fresh();
        Server.Connect();
        new GameObject("GameManager").AddComponent<GameManager>();
        // Start returns only once the login button exists, and fails the test if it never appears.
        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "UserLoginPanel/LoginBtn") != null));
    }

    private static void Click(string path)
    {
        // There is no wait here: the object must already exist, or Find returns null and
        // SendMessage throws.
        GameObject.Find(path).SendMessage("OnClick");
    }

    private static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void LoginEntersTheMainScreenWhoseButtonsOpenTheirPanels()
    {
        Start();
        GameObject.Find(PANELS + "UserLoginPanel/AccountInput").GetComponent<UIInput>().value = "player";
        GameObject.Find(PANELS + "UserLoginPanel/PswInput").GetComponent<UIInput>().value = "123456";
        Click(PANELS + "UserLoginPanel/LoginBtn");
        // Logging in leads to the server panel, whose start button enters the game.
        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "LoginPanel/Account/StartBtn") != null));
        Click(PANELS + "LoginPanel/Account/StartBtn");
        // The main screen counts as built once the bottom button named 10011 exists; two more
        // frames let its labels fill before they are read.
        Assert.True(World.FramesUntil(() => GameObject.Find(BASE + "BottomContainer/10011") != null));
        World.Frames(2);
        Assert.Equal("Player", Text(BASE + "Upper/Name"));
        Assert.Equal("1", Text(BASE + "Upper/Level"));
        Assert.Equal("120", Text(BASE + "Battle/BattleVal"));

        Click(BASE + "TopRightGrid/10001");
        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "SystemSettingPanel") != null));

        // A button whose level is reached opens its panel.
        Click(BASE + "BottomContainer/10011");
        Assert.True(World.FramesUntil(() => GameObject.Find(PANELS + "FestivalExchangePanel") != null));
    }

    [Fact]
    public void DialogsCallTheCallbackOfTheButtonClickedAndClose()
    {
        Start();
        string called = string.Empty;
        // Each callback appends to called, so the final string shows which ones ran and in what
        // order.
        GameObject confirm = BasicWidgetFactory.GetInstance().CreateConfirmDlg(go => called += "confirm", go => called += "close", "Sure?");
        Assert.Equal("Sure?", confirm.transform.Find("Content").GetComponent<UILabel>().text);
        confirm.transform.Find("ConfirmBtn").SendMessage("OnClick");
        // The frame lets the dialog's destroy take effect, so confirm then compares equal to null.
        World.Frames(1);
        Assert.Equal("confirm", called);
        Assert.True(confirm == null);

        // The info dialog's close button runs its callback, which appends after the earlier
        // confirm.
        GameObject info = BasicWidgetFactory.GetInstance().CreateInfoDlg(go => called += ",close", "Done");
        info.transform.Find("CloseBtn").SendMessage("OnClick");
        World.Frames(1);
        Assert.Equal("confirm,close", called);
        Assert.True(info == null);
    }

    [Fact]
    public void QueuedTipsShowOneAfterAnother()
    {
        Start();
        GameObject first = BasicWidgetFactory.GetInstance().CreateWeakTip("first", false);
        GameObject second = BasicWidgetFactory.GetInstance().CreateWeakTip("second", false);
        Assert.True(first.activeSelf);
        // A tip created while another is showing waits inactive; the second turns active after the
        // first, and in the end both are destroyed.
        Assert.False(second.activeSelf);
        Assert.True(World.FramesUntil(() => second.activeSelf));
        Assert.True(World.FramesUntil(() => first == null && second == null));
    }
    [Fact]
    public void TheBottomPlaneOpensTheBuildPanelAndCancelClosesIt()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => GameObject.Find(BASE + "BottomPlane/AddBtn") != null));
        // Opening the build panel hides the add button and cancel brings it back, so the two swap
        // places.
        Player.Click(BASE + "BottomPlane/AddBtn");
        Assert.True(Player.Shown(PANELS + "SelBulidPanel(Clone)"));
        Assert.False(Player.Shown(BASE + "BottomPlane/AddBtn"));
        Player.Click(BASE + "BottomPlane/CancelSelBtn");
        Assert.False(Player.Shown(PANELS + "SelBulidPanel(Clone)"));
        Assert.True(Player.Shown(BASE + "BottomPlane/AddBtn"));
    }

    [Fact]
    public void ALightTipShowsAtItsPointThenFadesAway()
    {
        Start();
        // The text, the local position and the font size passed here are read back from the label
        // and the transform below.
        GameObject tip = BasicWidgetFactory.GetInstance().CreateLightTip("Saved", new Vector3(0, 40, 0), 20);
        UILabel label = tip.transform.Find("light_tip_label").GetComponent<UILabel>();
        Assert.Equal("Saved", label.text);
        Assert.Equal(20, label.fontSize);
        Assert.Equal(40f, tip.transform.localPosition.y);
        World.Frames(10);
        // Ten frames in, the tip is still fully opaque; it fades and is destroyed only later.
        Assert.Equal(1f, label.alpha);
        Assert.True(World.FramesUntil(() => tip == null));
    }

    [Fact]
    public void RewardsShowTheRewardTipUntilConfirmedAndRobRewardsTheRobTip()
    {
        Player.LogIn();
        // Two gains, which the reward tip lists in this order, each by its name.
        JsonValue json = JsonUtility.ToObjectFromJS("{\"rewardInfo\":[{\"type\":1001,\"num\":50},{\"type\":1002,\"num\":5}]}");
        RewardManager.GetInstance().ProcessCurrency(json);
        Transform list = GameObject.Find("RewardTipPanel/reward_list").transform;
        Assert.Equal(new[] { "Gold", "Diamond" }, list.Cast<Transform>().Select(t => t.Find("knapsack_item_name_label").GetComponent<UILabel>().text));
        World.Frames(60);
        // The confirm click comes after sixty frames, and the tip closes on it.
        Player.Click("RewardTipPanel/confirm_btn");
        Assert.False(Player.Shown("RewardTipPanel"));

        // With the two extra flags the same rewards go to the rob tip, one row each, and the
        // ordinary tip stays closed.
        RewardManager.GetInstance().ProcessCurrency(json, true, true);
        Assert.Equal(2, GameObject.Find("RobRewardTipPanel/reward_list").transform.childCount);
        Assert.False(Player.Shown("RewardTipPanel"));
        // Nothing gained, no tip.
        RewardManager.GetInstance().ProcessCurrency(JsonUtility.ToObjectFromJS("{\"costInfo\":[{\"type\":1001,\"num\":5}]}"));
        Assert.False(Player.Shown("RewardTipPanel"));
    }

    private static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // Setting transform.parent keeps the world position; every parent here sits at the origin,
        // so the child starts at local zero.
        go.transform.parent = parent.transform;
        return go;
    }

    [Fact]
    public void RichDialogTextWrapsAtItsWidthKeepingColourAndPlacesAtlasSprites()
    {
        World.Fresh();
        GameObject root = new GameObject("Dialog");
        // Built inactive so the font, atlas, size and text are all set before the dialog wakes and
        // lays out the text.
        root.SetActive(false);
        var dialog = root.AddComponent<RichDialogBaseNGUI>();
        dialog.nguiFont = new GameObject("Font").AddComponent<UIFont>();
        dialog.nguiAtlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        dialog.nguiAtlas.spriteList.Add(new UISpriteData { name = "coin" });
        dialog.fontSize = 20;
        // Red-tagged text followed by two sprite markers, of which only coin exists in the atlas,
        // so only one sprite is placed.
        dialog.realStr = "[ff0000]abcdefghijklmnopqrstuv[-]#coin##none#";
        root.SetActive(true);
        UILabel[] labels = root.GetComponentsInChildren<UILabel>();
        // The first line holds twenty letters; the second line opens the colour again, so uv stays
        // red and keeps the closing tag.
        Assert.Equal(new[] { "[ff0000]abcdefghijklmnopqrst", "[ff0000]uv[-]" }, labels.Select(l => l.text));
        Assert.Equal(new Vector3(0, -100, 0), labels[1].transform.localPosition);
        UISprite sprite = root.GetComponentsInChildren<UISprite>().Single();
        Assert.Equal("coin", sprite.spriteName);
        Assert.Equal(new Vector3(20, -20, 0), sprite.transform.localPosition);
        Assert.Equal(200, dialog.width);
        Assert.Equal(120, dialog.height);
    }

    [Fact]
    public void ALabelSplitsOutItsFacesAndWrapsAtItsLineLength()
    {
        World.Fresh();
        GameObject root = new GameObject("Chat");
        root.SetActive(false);
        var label = root.AddComponent<BJLabel>();
        label.mountObj = Child(root, "Mount");
        label.staticObj = Child(root, "Static");
        label.preLb = Child(root, "Lb", typeof(UILabel));
        label.preLb.GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ResizeFreely;
        label.preFc = Child(root, "Fc", typeof(UILabel));
        label.MaxLineLength = 60;
        label.content = "hi/12|you";
        root.SetActive(true);
        UILabel[] pieces = label.mountObj.GetComponentsInChildren<UILabel>();
        // Pieces step 24 to the right; with MaxLineLength 60 the third piece, at x 48, holds only
        // y, and ou wraps to a new line at y -24.
        Assert.Equal(new[] { "hi", "/12|", "y", "ou" }, pieces.Select(p => p.text));
        Assert.Equal(new[] { 0f, 24f, 48f, 0f }, pieces.Select(p => p.transform.localPosition.x));
        Assert.Equal(new[] { 0f, 0f, 0f, -24f }, pieces.Select(p => p.transform.localPosition.y));
    }

    [Fact]
    public void IconsTakeTheirAtlasAndSpriteFromTheirIdAndViewsGetTheirAtlasesBack()
    {
        Start();
        GameObject pre = new GameObject("Icon", typeof(UISprite));
        pre.SetActive(false);
        pre.AddComponent<IconItemController>().uiSprite = pre.GetComponent<UISprite>();
        // The icon comes out active although its template is inactive, and its sprite name is the
        // id as text.
        IconItemController icon = IconItemController.Create(new GameObject("Grid"), pre, 1001);
        Assert.True(icon.gameObject.activeSelf);
        Assert.Equal("1001", icon.uiSprite.spriteName);

        GameObject skill = new GameObject("Skill", typeof(UISprite));
        // Skill 700200 resolves to skill_icon1_atlas, with the id as its sprite name.
        IconUtility.SetSkillIcons(skill, 700200);
        UIAtlas atlas = skill.GetComponent<UISprite>().atlas;
        Assert.Equal("skill_icon1_atlas", atlas.name);
        Assert.Equal("700200", skill.GetComponent<UISprite>().spriteName);
        // A change-shape skill's atlas (index 3) is not there: the icon stays as it was.
        IconUtility.SetSkillIcons(skill, 1550);
        Assert.Equal("700200", skill.GetComponent<UISprite>().spriteName);

        // A view's atlases are taken off when it is exported and loaded again when a copy wakes.
        GameObject view = new GameObject("View");
        view.SetActive(false);
        var handler = view.AddComponent<UIAtlasHandler>();
        handler.atlases = new[] { "skill_icon1_atlas" };
        Child(view, "Sprite", typeof(UISprite)).GetComponent<UISprite>().atlas = atlas;
        // Export clears the atlas from the view's sprites; the atlas is listed by name in atlases.
        handler.Export();
        Assert.Null(view.transform.Find("Sprite").GetComponent<UISprite>().atlas);
        // The copy, once active, gets the very same atlas object back, found by that name.
        GameObject copy = Object.Instantiate(view);
        copy.SetActive(true);
        Assert.Same(atlas, copy.transform.Find("Sprite").GetComponent<UISprite>().atlas);
    }

    [Fact]
    public void ADraggedItemFollowsTheTouchAndItsDropIsBroadcast()
    {
        Start();
        var drops = new List<string>();
        // Each drop is recorded as id>target@index.
        EventNotificationCenter.GetInstance().AddListener<int, int, int>("grapple_embattle_refresh", (id, to, from) => drops.Add(id + ">" + to + "@" + from));
        GameObject go = new GameObject("Member");
        var item = go.AddComponent<DragDropItemController>();
        item.SetDragItemId(7);
        item.SetDragIndex(2);
        int ends = 0;
        item.SetEndCallBack(() => ends++);
        go.SendMessage("OnDragStart");
        // Dragging to screen point 300,200 puts the item at that point converted through the 2D
        // camera; only x and y are compared.
        go.SendMessage("OnDrag", new Vector2(300, 200));
        Vector3 at = UIManager.GetInstance().camera2D.ScreenToWorldPoint(new Vector3(300, 200));
        Assert.Equal(new Vector2(at.x, at.y), new Vector2(go.transform.position.x, go.transform.position.y));

        // A drop on an object named 3 reports target 3, one on list_container reports -1, and one
        // on nothing reports no drop; all three call the end callback, so ends is 3.
        UICamera.hoveredObject = new GameObject("3");
        go.SendMessage("OnDragEnd");
        UICamera.hoveredObject = new GameObject("list_container");
        go.SendMessage("OnDragEnd");
        UICamera.hoveredObject = null;
        go.SendMessage("OnDragEnd");
        Assert.Equal(new[] { "7>3@2", "7>-1@2" }, drops);
        Assert.Equal(3, ends);
    }

    [Fact]
    public void AHideListFillsItsRowsAsItScrollsAndItsButtonFoldsIt()
    {
        Start();
        GameObject view = new GameObject("StandPanel");
        view.SetActive(false);
        GameObject scroll = Child(view, "Scroll", typeof(UIPanel), typeof(UIScrollView));
        scroll.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
        var endless = Child(view, "List", typeof(UIEndlessList)).GetComponent<UIEndlessList>();
        endless.scrollView = scroll.GetComponent<UIScrollView>();
        endless.fewContainer = Child(scroll, "Container", typeof(UIGrid)).GetComponent<UIGrid>();
        endless.buildCount = 2;
        var behavior = view.AddComponent<LSharpBehavior>();
        foreach (var pair in new[] { "common_standitem_multiendlesslist:List", "common_standpremultiitem_grid:Row", "common_hidedesc_label:Desc",
            "common_hide_btn:HideBtn", "common_graybigbg_sprite:GrayBg", "common_hidelist_go:HideList", "common_hideinout_sprite:Arrow" })
        {
            string[] p = pair.Split(':');
            // Each record reuses a child that already exists, as List does, or adds an empty one,
            // so every record name has an object.
            GameObject child = view.transform.Find(p[1]) != null ? view.transform.Find(p[1]).gameObject : Child(view, p[1]);
            behavior.records.Add(new LSharpRecord { name = p[0], obj = child });
        }
        // The row, label and tween components are added after the records are built and before
        // activation, so the behaviour finds them when the view wakes.
        view.transform.Find("Row").gameObject.AddComponent<UIGrid>();
        view.transform.Find("Desc").gameObject.AddComponent<UILabel>();
        view.transform.Find("HideList").gameObject.AddComponent<TweenPosition>().enabled = false;
        view.SetActive(true);
        GameObject cell = new GameObject("Cell", typeof(UILabel));

        var hideList = new Base.UIHideListController(behavior, "common_hidedesc_label", 3);
        // Ten cells, each labelled with its index; the first fill shows 0 to 5.
        hideList.Init((go, index) => go.GetComponent<UILabel>().text = index.ToString(), 10, cell);
        System.Func<string> shown = () => string.Join(",", endless.fewContainer.GetComponentsInChildren<UILabel>().Select(l => l.text));
        Assert.Equal("0,1,2,3,4,5", shown());
        // Moving the clip offset down by two cell heights refills the rows, so 6 to 9 show.
        scroll.GetComponent<UIPanel>().clipOffset = new Vector2(0, -2 * endless.fewContainer.cellHeight);
        World.Frames(1);
        Assert.Equal("6,7,8,9", shown());

        // The first click folds the list: the gray background hides and the arrow turns to 180
        // degrees.
        Click("StandPanel/HideBtn");
        Assert.False(view.transform.Find("GrayBg").gameObject.activeSelf);
        Assert.Equal(180f, view.transform.Find("Arrow").localEulerAngles.z, 1);
        // A click on the background and then on the button opens the list again, with the
        // background back.
        view.transform.Find("GrayBg").SendMessage("OnClick");
        Click("StandPanel/HideBtn");
        Assert.True(view.transform.Find("GrayBg").gameObject.activeSelf);
    }

    [Fact]
    public void APanelsOpenAnimationsRunTogetherAndFinishWhenAllHaveEnded()
    {
        World.Fresh();
        GameObject panel = new GameObject("Panel");
        var combine = panel.AddComponent<UICombineAniAction>();
        combine.isUseTimeToFinish = false;
        var players = new List<UIAniAction>();
        foreach (float delay in new[] { 0f, 0.5f })
        {
            var action = Child(panel, "Part" + delay).AddComponent<UIAnimationAction>();
            action.target = action.gameObject;
            // Two half-second clips, the second started after a delay of half a second.
            action.anim = new AnimationClip { length = 0.5f };
            action.delayTime = delay;
            players.Add(action);
        }
        combine.players = players.ToArray();
        int finished = 0;
        combine.onFinish.Add(new EventDelegate(() => finished++));
        panel.AddComponent<UIComponent>().openAction = combine;
        World.Frames(1);
        // Before its delay ends, the delayed part sits at a scale of 0.001.
        Assert.Equal(0.001f, players[1].transform.localScale.x);
        Assert.False(combine.IsFinish());
        // Twelve frames later the first part is done while the second still plays, so the combine
        // is not finished yet.
        World.Frames(12);
        Assert.True(players[0].IsFinish());
        Assert.False(combine.IsFinish());
        Assert.True(World.FramesUntil(() => combine.IsFinish()));
        // onFinish runs exactly once, after both parts have ended.
        Assert.Equal(1, finished);
        // The part's clip is removed from its Animation once it is done.
        Assert.Equal(0, players[1].GetComponent<Animation>().GetClipCount());
    }

    [Fact]
    public void AnimatedButtonsRunTheirClickAfterTheClip()
    {
        World.Fresh();
        var clicks = new List<string>();
        GameObject button = new GameObject("Button");
        // Both kinds of button get a 0.3-second clip that plays before the click is passed on.
        button.AddComponent<UIButtonAnimOnClick>().anim = new AnimationClip { length = 0.3f };
        EventDelegate.Add(button.AddComponent<UIButton>().onClick, () => clicks.Add("button"));
        GameObject listener = new GameObject("Listener");
        listener.AddComponent<UIButtonAnimOnEvent>().anim = new AnimationClip { length = 0.3f };
        UIEventListener.Get(listener).onClick = go => clicks.Add("listener");
        World.Frames(1);
        // Done twice, so that a second click on each button behaves like the first.
        for (int i = 0; i < 2; i++)
        {
            button.SendMessage("OnClick");
            listener.SendMessage("OnClick");
            // Right after the clicks neither callback has run, since the clip plays first; eight
            // frames later both have run, in the order they were clicked.
            Assert.Equal(2 * i, clicks.Count);
            Assert.True(button.GetComponent<Animation>().isPlaying);
            World.Frames(8);
            Assert.Equal(2 * i + 2, clicks.Count);
        }
        Assert.Equal(new[] { "button", "listener", "button", "listener" }, clicks);
    }
}
