/*
 * Drives the social screens end to end through scripted clicks and frame stepping. Each test logs
 * in, opens a panel from the main screen, acts on it, then polls World.FramesUntil for the labels
 * or manager values that should follow. Panels are located by hierarchy paths. Player's helpers
 * take paths built on ANCHOR, while the local Find, Text, Click and Input helpers resolve paths
 * through GameObject.Find. Results are read both from the UI and from the GetInstance singletons
 * (KnapsackManager, FriendManager, FriendChatDataManager, PlayerInfo), so one test covers the
 * request, the answer and the view refresh together.
 */
using System;
using System.Collections;
using System.Linq;
using Base;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts with its own Player.LogIn before touching a panel, and reads shared state only
/// through the managers' GetInstance accessors.
/// </summary>
public class SocialTests
{
    [Fact]
    public void MailPanelReadsTakesAndDeletesTheMails()
    {
        Player.LogIn();
        Player.ClickMain("RightList/List/RightTable/10007");
        const string MAIL = ANCHOR + "MailPanel/";
        // Waiting for m2 rather than m1 makes sure the list holds both mails before the first one
        // is inspected.
        Assert.True(World.FramesUntil(() => Player.Shown(MAIL + "mail_grid/m2")));
        Assert.Equal("Welcome", Player.Text(MAIL + "mail_grid/m1/title_label"));
        Assert.True(Player.Shown(MAIL + "mail_grid/m1/attachment_sign"));
        Assert.False(Player.Shown(MAIL + "mail_grid/m2/attachment_sign"));

        // The coin count is taken before the attachment is claimed, so the check is relative: 120
        // coins must become 170.
        int coin = KnapsackManager.GetInstance().GetCoin();
        Player.Click(MAIL + "mail_grid/m1");
        Assert.Equal("A gift for you.", Player.Text(MAIL + "read_obj/mail_content_label"));
        Assert.Equal("50", Player.Text(MAIL + "read_obj/reward_grid/reward_item/knapsack_item_num_label"));
        Player.Click(MAIL + "read_obj/take_btn");
        // The coin change is polled because it lands only some frames after the take click.
        Assert.True(World.FramesUntil(() => KnapsackManager.GetInstance().GetCoin() == coin + 50));
        Assert.False(Player.Shown(MAIL + "read_obj/take_btn"));
        // Both signs go only after the attachment is claimed and the mail is read, so the poll
        // waits for the pair together.
        Assert.True(World.FramesUntil(() => !Player.Shown(MAIL + "mail_grid/m1/attachment_sign") && !Player.Shown(MAIL + "mail_grid/m1/unread_sign")));

        // Deleting the open mail removes m1 from the grid and hides the read view, while m2 keeps
        // its place.
        Player.Click(MAIL + "read_obj/delete_btn");
        Assert.True(World.FramesUntil(() => !Player.Shown(MAIL + "mail_grid/m1")));
        Assert.False(Player.Shown(MAIL + "read_obj"));
        Assert.Equal("Hello", Player.Text(MAIL + "mail_grid/m2/title_label"));
        Player.Click(MAIL + "mail_grid/m2");
        // m2 has no attachment, so opening it is enough to clear its unread sign.
        Assert.True(World.FramesUntil(() => !Player.Shown(MAIL + "mail_grid/m2/unread_sign")));
    }

    /// <summary>
    /// Returns null when nothing matches instead of throwing. Text, Click and Input dereference the
    /// result directly, so a missing path fails there with a NullReferenceException.
    /// </summary>
    private static Transform Find(string path)
    {
        // GameObject.Find returns only active objects. That is why the inactive-tab check further
        // down finds the active parent first and then looks up the child with Transform.Find.
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.transform;
    }

    private static string Text(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    private static void Click(string path)
    {
        // Invokes the registered onClick delegate directly, with the object as sender, so NGUI's
        // raycast and collider state play no part in the click.
        GameObject go = Find(path).gameObject;
        UIEventListener.Get(go).onClick(go);
    }

    [Fact]
    public void ChatSettingsShowTheBlackListAndSetTheLevelLimits()
    {
        Player.LogIn();
        Player.ClickMain("RightList/List/RightTable/10006");
        // Three friends must have loaded before the settings tab is opened; the black list shown
        // there is checked next.
        Assert.True(World.FramesUntil(() => FriendManager.GetInstance().GetFriendCount() == 3));
        Click("FriendChatPanel/option_tab_btn");
        const string OPTION = "FriendChatPanel/content_pos/friendChatPanel_option/";
        Assert.True(World.FramesUntil(() => Find(OPTION + "scrolPanel/itemGrid").childCount == 1));
        // Transform.Find also reaches inactive children, so this confirms the friend page was
        // switched off rather than removed.
        Assert.False(Find("FriendChatPanel/content_pos").Find("friendChatPanel_friend").gameObject.activeSelf);
        Assert.Equal("Black list", Text(OPTION + "rightLabel"));
        Transform spammer = Find(OPTION + "scrolPanel/itemGrid").GetChild(0);
        Assert.Equal("Spammer", spammer.Find("black_item_name_label").GetComponent<UILabel>().text);

        // up_plus5_btn and plus_btn move separate limits. The label shows 5 at once, but the
        // manager's msgLimitLevel and requestLimitLevel are polled because they may change only
        // frames later.
        Click(OPTION + "up_plus5_btn");
        Click(OPTION + "plus_btn");
        Assert.Equal("5", Text(OPTION + "up_select_num_label"));
        Assert.True(World.FramesUntil(() => FriendChatDataManager.GetInstance().msgLimitLevel == 5 && FriendChatDataManager.GetInstance().requestLimitLevel == 1));

        // The remove handler is called with a null sender, so it must not depend on the object
        // passed to it.
        UIEventListener.Get(spammer.Find("black_item_remove_btn").gameObject).onClick(null);
        // The spammer entry is deactivated, not destroyed: reading activeSelf on a destroyed
        // object would throw, and the poll relies on the reference staying valid.
        Assert.True(World.FramesUntil(() => !spammer.gameObject.activeSelf));
        Assert.False(FriendManager.GetInstance().IsInBlackList(10009));

        // Blacklisting someone who is a friend also takes them off the friend list, as the null
        // lookup then shows.
        FriendManager.GetInstance().SendAddBlackList(10003);
        Assert.True(World.FramesUntil(() => FriendManager.GetInstance().IsInBlackList(10003)));
        Assert.Null(FriendManager.GetInstance().GetFriendByUid(10003));
    }

    [Fact]
    public void FriendsButtonListsTheRecentContactsThenTheFriendsAndChats()
    {
        Player.LogIn();
        bool isNew;
        // A received message (isSend false) from 10002 is fed in before the panel opens, so Aria
        // is already a recent contact. The isNew result is not used.
        FriendChatDataManager.GetInstance().SendOrReceiveMessage("10002", JsonUtility.ToObject("{\"isSend\": false, \"time\": 1700000000, \"txt\": \"Hi!\"}"),
            new Data.FriendData(JsonUtility.ToObject("{\"gpId\": \"10002\", \"name\": \"Aria\", \"icon\": 3, \"level\": 12}")), out isNew);
        Player.ClickMain("RightList/List/RightTable/10006");
        const string PAGE = "FriendChatPanel/content_pos/friendChatPanel_friend/";
        Assert.True(World.FramesUntil(() => Find(PAGE + "left_part/contact_grid").childCount == 3));
        // Recent contacts come first and friends after, giving Aria, then Borin, then Cora.
        Assert.Equal(new[] { "Aria", "Borin", "Cora" }, Find(PAGE + "left_part/contact_grid").Cast<Transform>().Select(t => t.Find("name_label").GetComponent<UILabel>().text).ToArray());
        // Until a contact is picked, the right side shows the noContacts view.
        Assert.True(Find(PAGE + "right_part/noContacts").gameObject.activeSelf);

        Click(PAGE + "left_part/contact_grid/10002");
        Assert.Equal("Aria", Text(PAGE + "right_part/hasContacts/rightTopName"));
        Assert.Equal("Visit zone", Text(PAGE + "right_part/hasContacts/secondBtn/secondBtnLabel"));
        // Received lines are placed under leftPos, and the player's own lines under rightPos.
        Assert.Equal("Hi!", Find(PAGE + "right_part/hasContacts/draggablePanel/leftPos").GetChild(0).Find("dialog_text_label").GetComponent<UILabel>().text);

        // The dialog length is taken before sending, so each later check counts only the lines
        // this test adds.
        int said = FriendChatDataManager.GetInstance().GetDialog("10002").Count;
        Find(PAGE + "right_part/inputArea").GetComponent<UIInput>().value = "Hello Aria";
        Click(PAGE + "right_part/sendBtn");
        Assert.True(World.FramesUntil(() => Find(PAGE + "right_part/hasContacts/draggablePanel/rightPos").childCount == 1));
        Transform sent = Find(PAGE + "right_part/hasContacts/draggablePanel/rightPos").GetChild(0);
        Assert.Equal("Hello Aria", sent.Find("dialog_text_label").GetComponent<UILabel>().text);
        Assert.Equal("Player", sent.Find("dialog_name_label").GetComponent<UILabel>().text);
        // Sending clears the input and appends exactly one line to 10002's dialog.
        Assert.Equal(string.Empty, Find(PAGE + "right_part/inputArea").GetComponent<UIInput>().value);
        Assert.Equal(said + 1, FriendChatDataManager.GetInstance().GetDialog("10002").Count);

        // Another contact chosen before the server's answer: the line stays Aria's.
        Find(PAGE + "right_part/inputArea").GetComponent<UIInput>().value = "Bye Aria";
        Click(PAGE + "right_part/sendBtn");
        Click(PAGE + "left_part/contact_grid/10003");
        Assert.True(World.FramesUntil(() => FriendChatDataManager.GetInstance().GetDialog("10002").Count == said + 2));
        // GetDialog returns null, not an empty list, for a contact who has never been written to.
        Assert.Null(FriendChatDataManager.GetInstance().GetDialog("10003"));
    }

    /// <summary>
    /// Declared after its first use; that is fine because a const field is in scope across the
    /// whole class.
    /// </summary>
    private const string ANCHOR = "UIRoot/Camera2D/Anchor/";

    [Fact]
    public void AFriendsCardIsTheServersRecordAndTheirFightPlays()
    {
        Player.LogIn();
        Player.ClickMain("RightList/List/RightTable/10006");
        const string PAGE = ANCHOR + "FriendChatPanel/content_pos/friendChatPanel_friend/";
        Assert.True(World.FramesUntil(() => Player.Shown(PAGE + "left_part/contact_grid/10004")));
        Player.Click(PAGE + "left_part/contact_grid/10004");
        Player.Click(PAGE + "right_part/hasContacts/viewDetailBtn");
        // The VIP label is filled only once the server's record arrives, so the card is polled on
        // it before power is read.
        Assert.True(World.FramesUntil(() => Player.Text(ANCHOR + "FriendInfoPanel/vip_label") == "VIP2"));
        Assert.Equal("1500", Player.Text(ANCHOR + "FriendInfoPanel/power_label"));
        Player.Click(ANCHOR + "FriendInfoPanel/CloseBtn");
        Player.Click(PAGE + "right_part/hasContacts/fightBtn");
        // The fight button's result is judged by TBDPlayerModel coming up with a view agent for id
        // 11.
        Assert.True(World.FramesUntil(() => TBDPlayerModel.GetInstance() != null && TBDPlayerModel.GetInstance().GetViewAgent(11) != null));
    }

    [Fact]
    public void AContactNoLongerAFriendIsAddedAgainOnce()
    {
        Player.LogIn();
        Player.ClickMain("RightList/List/RightTable/10006");
        const string PAGE = ANCHOR + "FriendChatPanel/content_pos/friendChatPanel_friend/";
        Assert.True(World.FramesUntil(() => Player.Shown(PAGE + "left_part/contact_grid/10003")));
        Player.Click(PAGE + "left_part/contact_grid/10003");
        // Removing the friend with thirdBtn needs the confirm dialog, and afterwards secondBtn
        // turns into "Add friend".
        Player.Click(PAGE + "right_part/hasContacts/thirdBtn");
        Player.Click(ANCHOR + "ConfirmDlg(Clone)/ConfirmBtn");
        Assert.True(World.FramesUntil(() => Player.Text(PAGE + "right_part/hasContacts/secondBtn/secondBtnLabel") == "Add friend"));
        Player.Click(PAGE + "right_part/hasContacts/secondBtn");
        Player.Click(ANCHOR + "FriendAddPanel/OkBtn");
        // The first request shows the sent tip and closes FriendAddPanel. A second request on the
        // same contact is refused with the already-friend tip.
        Assert.True(World.FramesUntil(() => LoginScreen.Tip() == "Friend request sent."));
        Assert.False(Player.Shown(ANCHOR + "FriendAddPanel"));
        Player.Click(PAGE + "right_part/hasContacts/secondBtn");
        Player.Click(ANCHOR + "FriendAddPanel/OkBtn");
        Assert.True(World.FramesUntil(() => LoginScreen.Tip() == "This player is already your friend."));

        // After logging in again, 10003 is listed with "Remove friend", which shows the re-add
        // lasted beyond the session.
        Player.LogIn(true);
        Player.ClickMain("RightList/List/RightTable/10006");
        Assert.True(World.FramesUntil(() => Player.Shown(PAGE + "left_part/contact_grid/10003")));
        Player.Click(PAGE + "left_part/contact_grid/10003");
        Assert.Equal("Remove friend", Player.Text(PAGE + "right_part/hasContacts/thirdBtn/thirdBtnLabel"));
    }


    [Fact]
    public void TheHeadPanelBuysAndWearsAnIconAndOpensTheZoneLog()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown("DragonMainScene/Container/BasePanel/Upper/Head")));
        Player.Click("DragonMainScene/Container/BasePanel/Upper/Head");
        Assert.Equal("10001_1", Player.Text(ANCHOR + "HeadPanel/head_account_id_label"));
        Assert.Equal("Lv. 1", Player.Text(ANCHOR + "HeadPanel/head_player_level_label"));

        Player.Click(ANCHOR + "HeadPanel/head_modify_head_btn");
        const string SPECIAL = ANCHOR + "ModifyHeadPanel/head_wide_table/head_specil_grid/b";
        Assert.True(World.FramesUntil(() => Player.Shown(SPECIAL)));
        // The basic grid has two icons. The special icon b costs 200 until it is owned.
        Assert.Equal(2, Find(ANCHOR + "ModifyHeadPanel/head_wide_table/head_basic_grid").childCount);
        Assert.Equal("200", Player.Text(SPECIAL + "/head_cost_num_label"));
        // Coins are recorded before buying, so 1000 coins must become 800 after the confirm.
        int coins = KnapsackManager.GetInstance().GetCoin();
        Player.Click(SPECIAL);
        Player.Click(ANCHOR + "ConfirmDlg(Clone)/ConfirmBtn");
        // The cost sprite disappears once the icon is owned, and that is the signal the purchase
        // went through.
        Assert.True(World.FramesUntil(() => !Player.Shown(SPECIAL + "/head_cost_icon_sprite")));
        Assert.Equal(coins - 200, KnapsackManager.GetInstance().GetCoin());

        Player.Click(SPECIAL);
        Player.Click(ANCHOR + "ModifyHeadPanel/modify_head_btn");
        // Wearing the bought icon sets PlayerInfo's icon to 5 and closes ModifyHeadPanel.
        Assert.True(World.FramesUntil(() => PlayerInfo.GetInstance().GetIcon() == 5 && !Player.Shown(ANCHOR + "ModifyHeadPanel")));
        // One extra frame lets HeadPanel redraw its sprite before the sprite name is read.
        World.Frames(1);
        Assert.Equal("5", Find(ANCHOR + "HeadPanel/head_icon_parent/Sprite").GetComponent<UISprite>().spriteName);

        // The zone log: a flower gift (its type left 0 by the server) and a visit.
        Player.Click(ANCHOR + "HeadPanel/MainzoneBtn");
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "MainZonePanel/log_grid/zone_player_item")));
        // Opening the zone log closes HeadPanel. The log holds the flower entry first and the
        // visit second.
        Assert.False(Player.Shown(ANCHOR + "HeadPanel"));
        Assert.Equal("35", Player.Text(ANCHOR + "MainZonePanel/popularity_label"));
        Transform log = Find(ANCHOR + "MainZonePanel/log_grid");
        Assert.Equal(2, log.childCount);
        Assert.Equal("Flowers +50", log.GetChild(0).Find("addValueLab").GetComponent<UILabel>().text);
        Assert.Equal("visited your zone", log.GetChild(1).Find("ItemActionLab").GetComponent<UILabel>().text);

        // Going to a visitor's zone shows theirs.
        UIEventListener.Get(log.GetChild(0).Find("ItemToZoneBtn").gameObject).onClick(null);
        Assert.True(World.FramesUntil(() => Player.Text(ANCHOR + "MainZonePanel/owner_name_label") == "Aria"));
        // The visitor's zone loads Aria as owner with an empty log grid.
        Assert.Equal(0, Find(ANCHOR + "MainZonePanel/log_grid").childCount);
    }

    /// <summary>
    /// Sets UIInput.value directly, so no keystroke events are raised.
    /// </summary>
    private static void Input(string path, string text)
    {
        Find(path).GetComponent<UIInput>().value = text;
    }

    [Fact]
    public void TheHeadPanelsTitleButtonSetsThePartnerTitle()
    {
        Player.LogIn();
        Player.ClickMain("Upper/Head");
        Player.Click(ANCHOR + "HeadPanel/head_set_title_type_btn");
        Player.Click(ANCHOR + "SetTitleTypePanel/CoupleBtn");
        // CoupleBtn sets TitleType_ to 1 and closes the title panel together.
        Assert.True(World.FramesUntil(() => PlayerInfo.GetInstance().TitleType_ == 1 && !Player.Shown(ANCHOR + "SetTitleTypePanel")));
    }

    [Fact]
    public void TheHeadPanelRenamesThePlayerToAFreeName()
    {
        Player.LogIn();
        Player.ClickMain("Upper/Head");
        Player.Click(ANCHOR + "HeadPanel/head_modify_name_btn");
        Input(ANCHOR + "ModifyNamePanel/NameInput", "Mira");
        Player.Click(ANCHOR + "ModifyNamePanel/OkBtn");
        // "Mira" is rejected as taken, and the panel stays open for a second try.
        Assert.True(World.FramesUntil(() => LoginScreen.Tip() == "This name is already taken."));
        Input(ANCHOR + "ModifyNamePanel/NameInput", "Hero");
        Player.Click(ANCHOR + "ModifyNamePanel/OkBtn");
        // Renaming to "Hero" updates both the main screen name and HeadPanel's label, and then
        // closes the rename panel.
        Assert.True(World.FramesUntil(() => Player.Text("DragonMainScene/Container/BasePanel/Upper/Name") == "Hero"));
        Assert.Equal("Hero", Player.Text(ANCHOR + "HeadPanel/head_player_name_label"));
        Assert.False(Player.Shown(ANCHOR + "ModifyNamePanel"));
    }

    [Fact]
    public void TheHeadPanelsGiftCodeGrantsItsRewardsOnce()
    {
        Player.LogIn();
        Player.ClickMain("Upper/Head");
        Player.Click(ANCHOR + "HeadPanel/head_proble_btn");
        int diamonds = KnapsackManager.GetInstance().GetItemNum(1002);
        Input(ANCHOR + "CDKeyPanel/CodeInput", "WELCOME");
        Player.Click(ANCHOR + "CDKeyPanel/OkBtn");
        // The gift code adds 50 of item 1002, and the reward tip names the item.
        Assert.True(World.FramesUntil(() => KnapsackManager.GetInstance().GetItemNum(1002) == diamonds + 50));
        Assert.Equal("Diamond", Text("RewardTipPanel/reward_list/reward_item/knapsack_item_name_label"));
        Input(ANCHOR + "CDKeyPanel/CodeInput", "WELCOME");
        Player.Click(ANCHOR + "CDKeyPanel/OkBtn");
        Assert.True(World.FramesUntil(() => LoginScreen.Tip() == "This gift code has already been used."));
        // Using the same code again only shows the used-code tip; the item count stays at its
        // first value plus 50.
        Assert.Equal(diamonds + 50, KnapsackManager.GetInstance().GetItemNum(1002));
    }

    [Fact]
    public void TheFriendTabAfterTheSettingsListsTheContactsAndTheEmoticonsFillTheInput()
    {
        Player.LogIn();
        Player.ClickMain("RightList/List/RightTable/10006");
        Player.Click(ANCHOR + "FriendChatPanel/option_tab_btn");
        Player.Click(ANCHOR + "FriendChatPanel/friend_tab_btn");
        const string PAGE = ANCHOR + "FriendChatPanel/content_pos/friendChatPanel_friend/";
        // Returning to the friend tab after the settings tab still fills the contact grid with all
        // three entries.
        Assert.True(World.FramesUntil(() => Find(PAGE + "left_part/contact_grid").childCount == 3));
        Assert.Equal("Borin", Player.Text(PAGE + "left_part/contact_grid/10003/name_label"));
        Player.Click(PAGE + "right_part/imageBtn");
        // The emoticon grid holds six entries, each named by its code. Clicking one writes that
        // code into the input.
        Assert.Equal(6, Find(PAGE + "right_part/phiz_site/phiz_scroll_view/phiz_grid").childCount);
        Player.Click(PAGE + "right_part/phiz_site/phiz_scroll_view/phiz_grid/#3#");
        Assert.Equal("#3#", Find(PAGE + "right_part/inputArea").GetComponent<UIInput>().value);
    }

    [Fact]
    public void TheZoneLogAndThePartnersDetailsOpenThePlayersCard()
    {
        Player.LogIn();
        Player.ClickMain("Upper/Head");
        Player.Click(ANCHOR + "HeadPanel/MainzoneBtn");
        const string LOG = ANCHOR + "MainZonePanel/log_grid/zone_player_item";
        Assert.True(World.FramesUntil(() => Player.Shown(LOG)));
        // Clicking the icon of a log entry opens that player's card.
        Player.Click(LOG + "/ItemIcon");
        const string CARD = ANCHOR + "FriendInfoPanel/";
        Assert.True(World.FramesUntil(() => Player.Shown(CARD + "name_label")));
        Assert.Equal("Aria", Player.Text(CARD + "name_label"));
        Assert.Equal("800", Player.Text(CARD + "power_label"));
        Player.Click(CARD + "zone_btn");
        // The card's zone button closes the card and opens the player's zone.
        Assert.False(Player.Shown(CARD));
        Assert.True(World.FramesUntil(() => Player.Text(ANCHOR + "MainZonePanel/owner_name_label") == "Aria"));
        Player.Click(ANCHOR + "MainZonePanel/CloseBtn");

        // The partner's details ask the server for the partner's card.
        Player.ClickMain("LeftTable/10125");
        // The partner's details go through MarriedPanel's look label, and the card is polled until
        // the server's fields arrive.
        Player.Click(ANCHOR + "MarriedPanel/mLookLab");
        Assert.True(World.FramesUntil(() => Player.Shown(CARD + "name_label")));
        Assert.Equal("VIP1", Player.Text(CARD + "vip_label"));
        Assert.Equal("12", Player.Text(CARD + "level_label"));
    }

    [Fact]
    public void AFlowerToThePartnerCostsAPotionAndAddsToTheirPopularityWhilePotionsLast()
    {
        Player.LogIn();
        // The welcome mail brings two stamina potions.
        Player.ClickMain("RightList/List/RightTable/10007");
        Assert.True(World.FramesUntil(() => Player.Shown(ANCHOR + "MailPanel/mail_grid/m1")));
        Player.Click(ANCHOR + "MailPanel/mail_grid/m1");
        Player.Click(ANCHOR + "MailPanel/read_obj/take_btn");
        // Two potions must be in the bag before the flower loop below can run.
        Assert.True(World.FramesUntil(() => KnapsackManager.GetInstance().GetItemNum(3041) == 2));
        Player.Click(ANCHOR + "MailPanel/close_btn");

        Player.ClickMain("LeftTable/10125");
        Player.Click(ANCHOR + "MarriedPanel/mFlowerBtn");
        const string ZONE = ANCHOR + "MainZonePanel/";
        // The partner's zone opens at popularity 80.
        Assert.True(World.FramesUntil(() => Player.Text(ZONE + "popularity_label") == "80"));
        // Each pass spends one potion and adds 10 popularity. With potions 1 the check is 1 potion
        // left and 90; with potions 0 it is 0 left and 100.
        for (int potions = 1; potions >= 0; potions--)
        {
            Player.Click(ZONE + "flower_btn");
            Player.Click(ZONE + "flower_obj/flower_grid/flower_item");
            // The lambda captures the loop variable, which is fine here because FramesUntil
            // finishes within the same pass.
            Assert.True(World.FramesUntil(() => KnapsackManager.GetInstance().GetItemNum(3041) == potions && Player.Text(ZONE + "popularity_label") == (100 - 10 * potions).ToString()));
        }
        // The newest gift sits at child 0 and names the giver "Player" with +10.
        Transform gift = Find(ZONE + "log_grid").GetChild(0);
        Assert.Equal("Player", gift.Find("ItemNameLabel").GetComponent<UILabel>().text);
        Assert.Equal("Flowers +10", gift.Find("addValueLab").GetComponent<UILabel>().text);

        Player.Click(ZONE + "flower_btn");
        Player.Click(ZONE + "flower_obj/flower_grid/flower_item");
        // The weak tip is searched among EngineHost.Roots by object name rather than by a fixed
        // path.
        Assert.True(World.FramesUntil(() => EngineHost.Roots.Any(go => go.name == "WeakTipPanel" && go.transform.Find("weaktip_text_label").GetComponent<UILabel>().text == "Not enough stamina potions")));
        // Ten frames give a late answer time to arrive before checking that popularity stayed at
        // 100.
        World.Frames(10);
        Assert.Equal("100", Player.Text(ZONE + "popularity_label"));
    }

    [Fact]
    public void HeadTipsShowTheTitleLineChosenAndTheHonourByName()
    {
        Player.LogIn();
        PlayerHeadTip tip = PlayerHeadTip.Create(new GameObject("Someone"));
        tip.AddListener();
        tip.Refresh(1, "Mira", "Dawn", 1, 3, 1, false, 0, "Borin");
        // The society label joins the society name with the post in brackets, and the VIP label
        // shows the bare number.
        Assert.Equal("Dawn (Vice president)", tip.societyLab.text);
        Assert.Equal("3", tip.viplab.text);
        // The honour title object is built a frame after Refresh, so the test waits one frame
        // before reading it.
        World.Frames(1);
        Assert.Equal("Dragon Slayer", tip.honorSite.transform.GetChild(0).Find("Name").GetComponent<UILabel>().text);

        EventNotificationCenter.GetInstance().Broadcast<int>("set_title_type", 1);
        // A title-type broadcast rewrites the society label at once: type 1 shows the partner
        // line, and type 2 leaves it empty.
        Assert.Equal("Husband of Borin", tip.societyLab.text);
        EventNotificationCenter.GetInstance().Broadcast<int>("set_title_type", 2);
        Assert.Equal(string.Empty, tip.societyLab.text);

        // An honour without a config keeps the one shown; a title object of an unknown honour goes.
        tip.RefreshHonor(99);
        // Honour 99 has no config, so the title already shown stays as the only child.
        Assert.Equal(1, tip.honorSite.transform.childCount);
        RefreshHonorName stray = new GameObject("stray").AddComponent<RefreshHonorName>();
        stray.nameLab = stray.gameObject.AddComponent<UILabel>();
        stray.id = 99;
        World.Frames(2);
        // The RefreshHonorName with unknown id 99 removes its own object within two frames.
        // Unity's overloaded == makes a destroyed object compare equal to null.
        Assert.True(stray == null);
    }

    [Fact]
    public void TheChatRootComesWithTheMainScreenAndGoesAtLogout()
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => ChatMain.GetInstance() != null));
        Assert.Equal("ChatRoot", ChatMain.GetParent().name);

        // The friend list is fetched first so that 10002 is a known friend; ToFriendInfo then
        // reports isFriend true for a message from them.
        FriendManager.GetInstance().SendGetFriendRequest();
        Assert.True(World.FramesUntil(() => FriendManager.GetInstance().GetFriendByUid(10002) != null));
        ChatInfo message = new ChatInfo();
        message.Init(JsonUtility.ToObject("{\"id\": \"c1\", \"fromGpId\": \"10002\", \"fromName\": \"Aria\", \"toGpId\": \"10001_1\","
            + " \"content\": \"Hi!\", \"type\": 2, \"fromLevel\": 12, \"fromIcon\": 3, \"time\": 1700000000}"));
        Assert.Equal("Aria", message.GetChatter().GetName());
        Assert.False(message.GetIsTranslated());
        Assert.True(message.ToFriendInfo().isFriend);

        EventNotificationCenter.GetInstance().Broadcast("logout");
        World.Frames(1);
        // One frame after the logout broadcast, no ChatRoot object can be found any more.
        Assert.True(GameObject.Find("ChatRoot") == null);
    }
}
