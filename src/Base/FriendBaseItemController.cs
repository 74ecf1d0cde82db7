/*
 * Base controller for one friend list row. The constructor finds the row's widgets by name through
 * the behavior via the virtual InitStart, so a subclass override runs during construction. Init
 * stores the FriendInfo and fills in the icon, VIP text, level, name, last-login text and fight
 * power. The public click handlers then use the stored info to visit the friend, or to request a
 * friend battle and load its replay scene.
 */
using System;
using UnityEngine;
using SystemDelegate;
using SGK;
using EventNotificationCenterNamespace;

namespace Base{ public class FriendBaseItemController
{
    protected GameObject iconReplace;
    protected UILabel lvLabel;
    protected UILabel nameLabel;
    protected BJLanguageTextPair lastLoginLabel;
    protected BJLanguageTextPair fightPowerLabel;
    protected UILabel powerNumLabel;
    protected GameObject firstBtn;
    protected GameObject secondBtn;
    protected GameObject threeBtn;
    protected GameObject fourBtn;
    protected GameObject fiveBtn;
    protected UILabel firstBtnLabel;
    protected UILabel secondBtnLabel;
    protected UILabel threeBtnLabel;
    protected UILabel fourBtnLabel;
    protected UILabel fiveBtnLabel;
    protected UISprite friend_five_btn_sprite;
    protected UISprite friend_four_btn_sprite;
    protected UILabel mVipLab;
		
    protected FriendInfo friendInfo_;
    /// <summary>
    /// Guards against repeated battle requests: it is cleared on the first click and set again only
    /// when the battle reply arrives.
    /// </summary>
    bool isClickOne = true;
    LSharpBehavior behavior_;

    public FriendBaseItemController(LSharpBehavior behavior){
        behavior_ = behavior;
        InitStart();
    }
	
    public virtual void InitStart(){
        mVipLab = behavior_.GetLabel("vip_level_lab");
        iconReplace = behavior_.GetCtrl("list_icon_repalce");
        lvLabel = behavior_.GetLabel("friend_player_level_label");
        nameLabel = behavior_.GetLabel("player_list_name_label");
        lastLoginLabel = behavior_.GetTextPair("time_of_final_login");
        fightPowerLabel = behavior_.GetTextPair("friend_fighting_capacity");
        powerNumLabel = behavior_.GetLabel("friend_fighting_num_label");
        firstBtn = behavior_.GetCtrl("friend_first_btn");
        secondBtn = behavior_.GetCtrl("friend_second_btn");
        threeBtn = behavior_.GetCtrl("friend_three_btn");
        fourBtn = behavior_.GetCtrl("friend_four_btn");
        fiveBtn = behavior_.GetCtrl("friend_five_btn");
        firstBtnLabel = behavior_.GetLabel("friend_first_btn_label");
        secondBtnLabel = behavior_.GetLabel("friend_second_btn_label");
        threeBtnLabel = behavior_.GetLabel("friend_three_btn_label");
        fourBtnLabel = behavior_.GetLabel("friend_four_btn_label");
        fiveBtnLabel = behavior_.GetLabel("friend_five_btn_label");
        friend_four_btn_sprite = behavior_.GetSprite("friend_four_btn_sprite");
        friend_five_btn_sprite = behavior_.GetSprite("friend_five_btn_sprite");
    }
		
    public virtual void Init(FriendInfo info){
        friendInfo_ = info;
        RefreshItem(info);
    }

    private void RefreshItem(FriendInfo friendInfo)
    {
        KnapsackIconView iconView = iconReplace.GetComponent<KnapsackIconView>();
        iconView.Refresh(friendInfo.iconId,1,true);
        // VIP level 5, for example, shows as "VIP.5".
        mVipLab.text = "VIP."+friendInfo.mVipLevel;
        lvLabel.text = friendInfo.level.ToString();
        nameLabel.text = friendInfo.nickName;
        // The guild manager's helper writes the last-login text into the text pair's label.
        GuildManager.GetInstance().GetLastUpTime(friendInfo.fromLastUpdateTime, lastLoginLabel.label, false);
        fightPowerLabel.Refresh();
        powerNumLabel.text = friendInfo.fightPower.ToString();
    }

    public void OnVisit(GameObject go)
    {
		VisitManager.GetInstance ().OnVisit (friendInfo_.uid.ToString ());
    }

    public void OnClickBattleBtn(GameObject go)
    {
        if(isClickOne)
        {
            isClickOne = false;
            OnFightForPlay();
        }
    }

    public void OnFightForPlay()
    {
        // Command 22009 carries the player's gp id and the friend's uid; SuccessFriendsPlay
        // handles the reply.
        SocketNetCommand command = new SocketNetCommand((short)22009,SuccessFriendsPlay);
        command.AddField("gpId",PlayerInfo.GetInstance().GetGpId());
        command.AddField("friendGpId",GetFriendItemUid());
        SocketManager.GetInstance().Send(command);
    }

    private void SuccessFriendsPlay(JsonValue jsonData)
    {
        JsonValue battleParam = jsonData.Get("battleParam");
        // The battle parameters are marked as a video before the scene name is chosen and the
        // scene is built from them.
        battleParam.Add("isVideo", 1);
        int result = jsonData.Get("isWin").GetInt();
        PlayerBattlePlaySceneHandler.Wrap(battleParam, result);
        string sceneName = BattleSceneFactory.GetSceneName(TBBattleType.friendsPlayBattle, battleParam);
        // The click guard reopens once the reply arrives, before the scene loads.
        isClickOne = true;
        JsonValue navi = JsonValue.Array();
        navi.Add("FriendPanel");
        // A one-entry navigation path naming FriendPanel is handed to the reduction manager before
        // the scene changes.
        ReductionManager.GetInstance().SetReductNaviPath(navi);
		BattlePlayerScene scene = new BattlePlayerScene(battleParam, sceneName);
		scene.Init();
		// Recorded before LoadScene, so it still refers to the scene being left.
		scene.SetLastScene(HTSceneManager.GetInstance().GetCurrentScene());
        HTSceneManager.GetInstance().LoadScene(scene);

    }

    public int GetFriendItemUid()
    {
        return friendInfo_.uid;
    }
}} 
