using UnityEngine;
using System.Collections.Generic;
using System;
using Base;
	
public class GuildBattleMainPanelCtr : MonoBehaviour {
	private const string GUI_PATH = "GuildBattleMainPanel";

	public UILabel honorBattleAreaBtn;
	public UILabel title;
	public UILabel titleNow;
	public UILabel guildActLab;
    public UILabel guildActLab1;

	public UILabel guildActVal;
	public UILabel guildActRank;

	public UILabel battlePoint;
	public UILabel battlePointName;
	public UILabel battleBuffLab;
	public UILabel preBattleRankLab;
	public UILabel ActRankLab;

	public UILabel enterBattleBtnLab;
	public UILabel unableEnterBattleBtnLab;
	public UILabel battleBuffBtnLab;
	public UILabel rankRewardBtnLab;
	public UILabel explainBtnLab;

	public UIGrid battleBuffGrid;

	//previous rank
	public GameObject preGrid;
	public GameObject[] preItems = new GameObject[3];
	public UILabel[] preItemLab = new UILabel[3]; 
	public UILabel[] tipLab = new UILabel[5];
	public UISprite firstIcon;
	public UILabel firstGuildName;
	public UILabel firstGuildPreLab;
	public UILabel firstGuildPrename;
	public UILabel firstValue;
	public UISprite secondIcon;
	public UILabel secondGuildName;
	public UILabel secondGuildPreLab;
	public UILabel secondGuildPrename;
	public UILabel secondValue;
	public UISprite thirdIcon;
	public UILabel thirdGuildName;
	public UILabel thirdGuildPreLab;
	public UILabel thirdGuildPrename;
	public UILabel thirdValue;

	public GameObject battleBuffItem;
	public GameObject enterBattleBtn;
	public GameObject enterEffect;
	public GameObject unableEnterBattleBtn;
	public GameObject promoteBuffBtn;

	public GameObject rewardRankBtn;
	public GameObject explainBtn;
	public GameObject actExplainBtn;
	public GameObject closeBtn;

	public GameObject rankItem;
	public UIEndlessList rankList;
	public GameObject tipObj;

	public UILabel step;
	public UILabel stepLab;

	private List<GuildBattleRankInfo> rankInfos =new List<GuildBattleRankInfo>(); 

	private DateTime rsT;//begin
	private DateTime reT;
	private DateTime starTime;
	private DateTime endTime;

	private string state0;
	private string state1;
	private string state2;
	private string state3;
	private string state4;
	private string serversVal;
	private int areaIdCount;

	private int state = -1;
	private Timer mTimer;
	private long EndTime = 0;

	private JsonValue preRank1;
	private JsonValue preRank2;
	private JsonValue preRank3;
	public Dictionary<int,int> buffLevel;

	public GameObject rank1;
	public UILabel rank1Lab;
	public UILabel rank1Lab_;
	public GameObject rank2;
	public UILabel rank2Lab;
	public UILabel rank2Lab_;
	public GameObject rank3;
	public UILabel rank3Lab;
	public UILabel rank3Lab_;

	public static void Create(JsonValue json) {
		GameObject gui = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
	}

	public void Awake() {

		RequestActRank ();

		step.text = LanguageManager.GetInstance ().GetText ("g_b_s_s");
		state0 = LanguageManager.GetInstance().GetText("g_b_s_-1");
		state1 = LanguageManager.GetInstance().GetText("g_b_s_0");
		state2 = LanguageManager.GetInstance().GetText("g_b_s_1");
		state3 = LanguageManager.GetInstance().GetText("g_b_s_2");
		state4 = LanguageManager.GetInstance().GetText("g_b_s_3");
		title.text = LanguageManager.GetInstance().GetText("g_b_title");//" 军团战";
		guildActLab.text = LanguageManager.GetInstance().GetText("g_b_active");//"军团活跃: ";
		guildActLab1.text = LanguageManager.GetInstance().GetText("g_b_active1");//"军团活跃: ";
		titleNow.text = LanguageManager.GetInstance().GetText("g_b_now_detail"); 

		battlePoint.text = LanguageManager.GetInstance().GetText("g_b_space_allot");//"本届分配：";
		battleBuffLab.text =LanguageManager.GetInstance().GetText("g_b_buff_level_title"); //"强化等级：";
		preBattleRankLab.text = LanguageManager.GetInstance().GetText("g_b_last_rank");//"上届排名：";
		ActRankLab.text = LanguageManager.GetInstance().GetText("g_b_rank_act");//"活跃排名：";

		enterBattleBtnLab.text = LanguageManager.GetInstance().GetText("g_b_enter");//"进入";
		unableEnterBattleBtnLab.text = LanguageManager.GetInstance().GetText("g_b_enter");//"进入";
		battleBuffBtnLab.text = LanguageManager.GetInstance().GetText("g_b_buff_lab");//"强化军团";
		rankRewardBtnLab.text = LanguageManager.GetInstance().GetText("g_b_rank_lab");//"排名奖励";
		explainBtnLab.text = LanguageManager.GetInstance().GetText("g_b_explain");//"说明";
		firstGuildPreLab.text = secondGuildPreLab.text = thirdGuildPreLab.text = LanguageManager.GetInstance().GetText("guild_president_tip");
		preItemLab[0].text = preItemLab[1].text = preItemLab[2].text = LanguageManager.GetInstance().GetText("g_b_none");
		tipLab[0].text = tipLab[1].text = tipLab[2].text = tipLab[3].text = tipLab[4].text = LanguageManager.GetInstance().GetText("g_b_none");

		UIEventListener.Get(enterBattleBtn).onClick = OnEnter;
		UIEventListener.Get(promoteBuffBtn).onClick = OnPromoteBuff;
		UIEventListener.Get(explainBtn).onClick = OnExplain;
		UIEventListener.Get(rewardRankBtn).onClick = OnRankReward;
		UIEventListener.Get(actExplainBtn).onClick = OnActExplain;
		UIEventListener.Get(closeBtn).onClick = OnClose;
		UIEventListener.Get (rank1).onClick = OnShowPreRank;
		UIEventListener.Get (rank2).onClick = OnShowPreRank;
		UIEventListener.Get (rank3).onClick = OnShowPreRank;

		honorBattleAreaBtn.text = LanguageManager.GetInstance().GetText("show_battle_area");
		UIEventListener.Get(honorBattleAreaBtn.gameObject).onClick = OnHonorBattleArea;

		rank1Lab.text = rank1Lab_.text = LanguageManager.GetInstance ().GetText ("g_b_space_1");
		rank2Lab.text = rank2Lab_.text = LanguageManager.GetInstance ().GetText ("g_b_space_2");
		rank3Lab.text = rank3Lab_.text = LanguageManager.GetInstance ().GetText ("g_b_space_3");

		DateTime now = ActivityDataManager.instance.GetNetTimeDate ();
		int toDay = now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)now.DayOfWeek;
		rsT = now.AddDays (GuildManager.GetInstance ().battleParm.rsD - toDay);
		rsT = new DateTime (rsT.Year, rsT.Month, rsT.Day, GuildManager.GetInstance ().battleParm.rsH, GuildManager.GetInstance ().battleParm.rsM, 0);
		reT = now.AddDays (GuildManager.GetInstance ().battleParm.reD - toDay);
		reT = new DateTime (reT.Year, reT.Month, reT.Day, GuildManager.GetInstance ().battleParm.reH, GuildManager.GetInstance ().battleParm.reM, 0);
		starTime = now.AddDays (GuildManager.GetInstance ().battleParm.beginDay - toDay);
		starTime = new DateTime (starTime.Year, starTime.Month, starTime.Day, GuildManager.GetInstance ().battleParm.beginHour, GuildManager.GetInstance ().battleParm.beginMin, 0);
		endTime = now.AddDays (GuildManager.GetInstance ().battleParm.endDay - toDay);
		endTime = new DateTime (endTime.Year, endTime.Month, endTime.Day, GuildManager.GetInstance ().battleParm.endHour, GuildManager.GetInstance ().battleParm.endMin, 0);
		if (now < rsT) 
		{
			state = -1;
			stepLab.text = state0;
			enterEffect.SetActive (false);
			unableEnterBattleBtn.SetActive (true);
		} 
		else if (now > rsT && now < reT) 
		{
			state = 1;
			stepLab.text = state2;
			enterEffect.SetActive (false);
			unableEnterBattleBtn.SetActive (true);
		}
		else if(now > reT && now < starTime)
		{
			state = 2;
			stepLab.text = state3;
			enterEffect.SetActive (false);
			unableEnterBattleBtn.SetActive (true);
		}
		else if(now > starTime && now < endTime)
		{
			state = 3;
			stepLab.text = state4;
			enterEffect.SetActive (true);
			unableEnterBattleBtn.SetActive (false);
		}
		else if (endTime < now)
		{
			state = 0;
			stepLab.text = state1;
			enterEffect.SetActive (false);
			unableEnterBattleBtn.SetActive (true);
		}

		//倒计时
		if (state != 0) {
			InitTimeTick ();
		}
	}
		
	public void OnHonorBattleArea(GameObject go)
	{
		if (areaIdCount > 0) {
			BattleOfHonorBattleAreaExplainController.Create (LanguageManager.GetInstance ().GetText ("battle_of_honor_battle_area_cur_servers"), serversVal, LanguageManager.GetInstance ().GetText ("battle_of_honor_battle_area_rule"), LanguageManager.GetInstance ().GetText ("battle_of_honor_battle_area_rule_content"));
		} else {
			WeakTipController.Create (LanguageManager.GetInstance ().GetText ("next_week_open"), true);
		}
	}

	void OnShowPreRank(GameObject go)
	{
		if (go.Equals (rank1))
		{
			RefreshPreRank (preRank1);
		}
		if (go.Equals (rank2)) {
			RefreshPreRank (preRank2);
		}
		if (go.Equals (rank3)) {
			RefreshPreRank (preRank3);
		}
	}

	private void InitTimeTick()
	{
		mTimer = Timer.Create (gameObject, new Timer.TimeTickDel (TimeTick), 0, 1f);
		mTimer.StartTimer ();
	}

	private void TimeTick(float time)
	{
		long s = EndTime - GameManager.GetInstance ().GetCurrentTime ();
		if (s > 0) {
			switch (state) {
			case -1:
				stepLab.text = state0;
				enterEffect.SetActive (false);
				if (!unableEnterBattleBtn.activeSelf) {
					unableEnterBattleBtn.SetActive (true);
				}
				break;
			case 0:
				stepLab.text = state1;
				enterEffect.SetActive (false);
				if (!unableEnterBattleBtn.activeSelf) {
					unableEnterBattleBtn.SetActive (true);
				}
				break;
			case 1:
				stepLab.text = state2;
				enterEffect.SetActive (false);
				if (!unableEnterBattleBtn.activeSelf) {
					unableEnterBattleBtn.SetActive (true);
				}
				break;
			case 2:
				stepLab.text = state3;
				enterEffect.SetActive (false);
				if (!unableEnterBattleBtn.activeSelf) {
					unableEnterBattleBtn.SetActive (true);
				}
				break;
			case 3:
				stepLab.text = state4;
				enterEffect.SetActive (true);
				if (unableEnterBattleBtn.activeSelf) {
					unableEnterBattleBtn.SetActive (false);
				}
				break;
			}
		} else {
			RefreshState ();
		}
	}

	//时效period
	public void RefreshState()
	{
		DateTime now = ActivityDataManager.instance.GetNetTimeDate ();
		DateTime o = new DateTime (1970, 1, 1, 0, 0, 0, 0).AddHours(ActivityDataManager.instance.NetTimeZone);
		if (now < rsT) 
		{
			state = -1;
			EndTime = (rsT.Ticks - o.Ticks) / 10000000;
		} 
		else if(now >= rsT && now < reT)
		{
			state = 1;			
			EndTime = (reT.Ticks - o.Ticks) / 10000000;
		}	
		else if(now >= reT && now < starTime)
		{
			state = 2;
			EndTime = (starTime.Ticks - o.Ticks) / 10000000;
		}
		else if(now >= starTime && now < endTime)
		{
			state = 3;
			EndTime = (endTime.Ticks - o.Ticks) / 10000000;
		}
		else if (endTime < now)
		{
			state = 0;
			stepLab.text = state1;
			enterEffect.SetActive (false);
			unableEnterBattleBtn.SetActive (true);
			mTimer.StopTimer ();
		}
	}

	//军团活跃说明
	private void OnActExplain(GameObject go)
	{
		ExplainPanelController.Create().Init(LanguageManager.GetInstance().GetText("g_b_act_desc"),LanguageManager.GetInstance().GetText("g_b_act_explain"));//军团活跃
	}

	//request activity rank
	public void RequestActRank()
	{
		SocketNetCommand cmd = new SocketNetCommand(this, 30202, RefreshActRank,Fail);
		SocketManager.GetInstance().Send(cmd);
	}

	private void RefreshActRank (JsonValue json)
	{
		JsonValue serversID = json.Get("areaIds");

		if (serversID != null && serversID.GetLength() > 0) {
			areaIdCount = serversID.GetLength();
			for (int j = 0; j < serversID.GetLength(); j++) {
				if (j == serversID.GetLength () - 1) {
					serversVal += serversID.Get (j);
				} else {
					serversVal += serversID.Get (j) + ",";
				}
			}
		}


		int num = json.Get("rank").GetInt();
		battlePointName.text = LanguageManager.GetInstance().GetText(GuildManager.GetInstance().GetGuildBattleSpaceName(num));
		//rank
		for(int i =0;i< json.Get("lastWeekRankInfo").GetLength();i++)
		{
			if (json.Get ("lastWeekRankInfo").Get (i).Get ("spaceId").GetInt () == 1) {
				this.preRank1 = json.Get ("lastWeekRankInfo").Get (i).Get ("lastWeekRanks");
			} else if (json.Get ("lastWeekRankInfo").Get (i).Get ("spaceId").GetInt () == 2) {
				this.preRank2 = json.Get ("lastWeekRankInfo").Get (i).Get ("lastWeekRanks");
			} else {
				this.preRank3 = json.Get ("lastWeekRankInfo").Get (i).Get ("lastWeekRanks");
			}
		}
		RefreshPreRank (preRank1);
		guildActRank.text = string.Format(LanguageManager.GetInstance().GetText("activity_arena_item_title"), num);//"Top"+num;
		//value
		GuildManager.GetInstance().SetGuildBattleBoxScore(json.Get("activeScore").GetInt());//活跃
		guildActVal.text = json.Get("activeScore").GetString();
		//durability
		GuildManager.GetInstance().SetGuildBattleActMaterial(json.Get("usableScore").GetInt());
		//box
		JsonValue jRew = json.Get("recvActiveRewards");
		for(int i =0;i<jRew.GetLength();i++)
		{
			GuildManager.GetInstance ().SetGuildBattleBoxRecived (jRew.Get (i).GetInt ());
		}
		//强化
		JsonValue jBuff = json.Get("battleCommandInfo");
		buffLevel = GuildManager.GetInstance().buffLevel;
		if (jBuff != null)
		{
			foreach(int t in GuildManager.GetInstance().GetGuildBattleBuffs().Keys)
			{
				if (jBuff.HasKey (t.ToString ())) {
					buffLevel [t] = jBuff.Get (t.ToString ()).GetInt ();
				} else {
					buffLevel [t] = 0;
				}
			}
		}
		RefreshBuffIcons ();


		//Rank
	
		JsonValue jRank= json.Get("ranks");
		if (jRank.GetLength () == 0) {
			rankList.Init (OnInitRank, 0);
			tipObj.SetActive (true);
		} else {
			tipObj.SetActive (false);
			for (int i = 0; i < jRank.GetLength (); i++) {
				if (rankInfos.Count > i) {
					rankInfos [i].Init (jRank.Get (i));
					rankInfos [i].rank = i + 1;
				} else {
					rankInfos.Add (new GuildBattleRankInfo ());
					rankInfos [i].Init (jRank.Get (i));
					rankInfos [i].rank = i + 1;
				}
			}
			while (jRank.GetLength () < rankInfos.Count) {
				rankInfos.RemoveAt (rankInfos.Count - 1);
			}
			rankList.Init (OnInitRank, rankInfos.Count > 5 ? rankInfos.Count : 5);
		}
	}

	//List Rank
	private void OnInitRank (GameObject itemObj, int realIndex) {
		GuildBattleRankItem item = itemObj.GetComponent<GuildBattleRankItem>();
		item.Init( realIndex < rankInfos.Count ? rankInfos[realIndex] : null);
	}


	//上届排名preRank
	private void RefreshPreRank(JsonValue preRankJson)
	{
		if (preRankJson != null && preRankJson.IsArray () && preRankJson.GetLength () > 0) {
			for (int i = 0; i < 3; i++) {
				if (i < preRankJson.GetLength ()) {
					preItems [i].SetActive (true);
					preItemLab [i].gameObject.SetActive (false);
					JsonValue once = preRankJson.Get (i);
					if (i == 0) {
						firstGuildName.text = "S" + once.Get ("areaId").GetInt () + "." + once.Get ("name").GetString ();
						firstGuildPrename.text = once.Get ("lordName").GetString ();
						firstIcon.spriteName = once.Get ("logo").GetString ();
						firstValue.text = once.Get ("score").GetString ();
					} else if (i == 1) {
						secondGuildName.text = "S" + once.Get ("areaId").GetInt() + "." + once.Get ("name").GetString();
						secondGuildPrename.text = once.Get ("lordName").GetString();
						secondIcon.spriteName =once.Get ("logo").GetString();
						secondValue.text =once.Get ("score").GetString();
					} else if (i == 2) {
						thirdGuildName.text = "S" + once.Get ("areaId").GetInt() + "." + once.Get ("name").GetString();
						thirdGuildPrename.text = once.Get ("lordName").GetString();
						thirdIcon.spriteName =once.Get ("logo").GetString();
						thirdValue.text =once.Get ("score").GetString();
					}
				} else {
					preItems [i].SetActive (false);
					preItemLab [i].gameObject.SetActive (true);
				}
			}
		} else {
			for (int i = 0; i < 3; i++) {
				preItems [i].SetActive (false);
				preItemLab [i].gameObject.SetActive (true);
			}
		}
	}

	private void Fail(JsonValue json)
	{
		#if DEBUG
		Debug.LogWarning("Fail: "+json.ToString());
		#endif
	}

	//refresh buffIcons
	public void RefreshBuffIcons()
	{
		int i = 0;
		foreach (int key in GuildManager.GetInstance().GetGuildBattleBuffs().Keys)
		{
			if (battleBuffGrid.transform.childCount < GuildManager.GetInstance ().GetGuildBattleBuffs ().Count) {
				GameObject once = NGUITools.AddChild (battleBuffGrid.gameObject, battleBuffItem);
				once.SetActive (true);
			}
			Transform t = battleBuffGrid.transform.GetChild (i);
			t.name = key.ToString ();
			if (buffLevel.ContainsKey (key)) 
			{
				t.GetComponent<UISprite> ().spriteName = GuildManager.GetInstance ().GetGuildBuff (key, buffLevel [key]).effectType.ToString ();
				t.Find ("buffItemLevel").GetComponent<UILabel> ().text = buffLevel [key].ToString ();
				t.Find ("detailObj").GetComponentInChildren<UILabel> ().text = string.Format (LanguageManager.GetInstance ().GetText ("g_b_effect_type_" + key), GuildManager.GetInstance ().GetGuildBuff (key, buffLevel [key]).effectVal/10f);
			} else {
				t.GetComponent<UISprite> ().spriteName = GuildManager.GetInstance ().GetGuildBuff (key,0).effectType.ToString ();
				t.Find ("buffItemLevel").GetComponent<UILabel> ().text = ("0");
				t.Find ("detailObj").GetComponentInChildren<UILabel> ().text = string.Format (LanguageManager.GetInstance ().GetText ("g_b_effect_type_" + key), GuildManager.GetInstance ().GetGuildBuff (key,0).effectVal/10f);
			}

			Transform detail = t.Find("detailObj");
			if (UIEventListener.Get (t.gameObject).onPress == null) {
				UIEventListener.Get (t.gameObject).onPress = delegate(GameObject go, bool state) {
					if (state) {
						if (!detail.gameObject.activeSelf) {
							detail.gameObject.SetActive (true);
						}
					} else {
						detail.gameObject.SetActive (false);
					}
				};
			}
			i++;
		}
		battleBuffGrid.repositionNow = true;
	}

	private void OnEnter(GameObject go)
	{
		JsonValue json = JsonUtility.ToObject (GlobalConfig.GetInstance ().GetGameValueByKey ("guildBattleTimeInfo"));
		DateTime nowTime = ActivityDataManager.instance.GetNetTimeDate ();
		if (endTime < nowTime) {
			WeakTipController.Create (LanguageManager.GetInstance ().GetText ("g_b_error_9806"), true);
			return;
		} else if(starTime > nowTime){
			WeakTipController.Create (LanguageManager.GetInstance ().GetText ("g_b_not_open"), true);
			return;
		}
		double _realTime = (nowTime - starTime).TotalSeconds;
		GuildManager.GetInstance ().ReliveAllCount = GuildManager.GetInstance ().battleParm.guildReliveCount + (int)(_realTime / GuildManager.GetInstance ().battleParm.guildReliveCdTime) * GuildManager.GetInstance ().battleParm.guildReliveCount;
				LoadNetInfo (endTime);
	}

	//初始化军团战
	private void LoadNetInfo(DateTime time)
	{
		SocketNetCommand cmd = new SocketNetCommand (30201, delegate(JsonValue json) {
			GuildWarPanelController.Create (json, time);
		}, GuildManager.GetInstance().GuildBattleErrorCode);
		cmd.AddField ("gpId",PlayerInfo.GetInstance ().GetGpId ());
		SocketManager.GetInstance ().Send (cmd);
	}

	private void OnPromoteBuff(GameObject go)
	{
		GuildBattleBuffPanelCtr.Create (this);
	}

	private void OnExplain(GameObject go)
	{
		GuildBattleExplainCtr.Create ();
	}

	private void OnRankReward(GameObject go)
	{
		GuildBattleRewardRankPanelCtr.Create ();
	}

	private void OnClose(GameObject go)
	{
		gameObject.GetComponent<UIComponent> ().End ();
	}
}
