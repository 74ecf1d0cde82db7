/*
 * Stronghold detail panel for the guild war. It requests the fort at a map position with command
 * 30209 and shows one GuildWarStationItemController per defence slot, along with the fort's title,
 * icon, bonus and production. The reply sets StrongHoldEnterType from the fort's owner, and the
 * slot items read that value for their labels and click actions. The reply also counts occupied
 * slots into teamCount, which RefreshScore turns into the production tip. Slot items also call
 * RefreshScore after a team leaves. WarSocietyInfo holds per-society data that LoadOver searches
 * by id to name a foreign owner.
 */
using Base;
using UnityEngine;
using NGUITable;


public class WarSocietyInfo{
	
	public string id;
	public string name;
	public int logo;
	public int color;
	public int pointCount;
	public int score;
	
	public int index;
	
	public void SetColor(int c){
		color = c;
	}
	
	public void SetPointCount(int c){
		pointCount = c;
	}
	
	public void SetScore(int c){
		score = c;
	}
}


public class GuildWarStationPanelController : MonoBehaviour {

	public int StrongHoldEnterType;// 0是势力点进入的空的据点 
								   // 1是公会进入的据点, 
								   // 2是外来的据在point块进入的据点


	public UILabel title;
	public UILabel tipLab;
	public UILabel tipLab1;
	public UILabel tipLab2;
	
	public UISprite icon;
	
	public GameObject grid;
	public GameObject preItem;
	
	private GuildWarFortInfo mInfo;
	
	/// <summary>
	/// One entry per slot; slot number i is stored at index i - 1.
	/// </summary>
	private GuildWarStationItemController[] items;

	
	/// <summary>
	/// Replaced in Init by the configured maximum number of teams per fort.
	/// </summary>
	private int TEAM_COUNT = 3;
	
	/// <summary>
	/// 外面用的
	/// </summary>
	public int x_ = -1;
	public int y_ = -1;
	public int spaceId_ = -1;


	/// <summary>
	/// spaceData取的时候用的
	/// </summary>
	public int fortId = -1;

	public string lordSocietyId = string.Empty;
	
	public long occupyTime;
	
	public bool hideBtns;
	
	public static GuildWarStationPanelController Create(int EnterType,  GuildWarFortInfo info, int x, int y, int spaceId, bool hideBtns = false){
		GameObject go = AssetBundleLoad.Instance.CreateGameObject("GuildWarStationPanel");
		GuildWarStationPanelController controller = go.GetComponent<GuildWarStationPanelController>();
		// Set before Init so it is already in place when the fort reply is handled.
		controller.hideBtns = hideBtns;
		controller.Init(EnterType, info, x, y, spaceId);
		return controller;
	}
	
	public void Init(int EnterType,  GuildWarFortInfo info, int x, int y, int spaceId){
		TEAM_COUNT = GuildManager.GetInstance().battleParm.guildFortMaxTeamCount;
		// The array length fixes how many slots LoadOver builds.
		items = new GuildWarStationItemController[TEAM_COUNT];
		StrongHoldEnterType = EnterType;
		mInfo = info;
		title.text = LanguageManager.GetInstance().GetText(mInfo.name_);
		if (mInfo.type_ == 1){
			// Fort type 1 uses a level sprite and type 2 a buff sprite numbered from buffType_ -
			// 1; other types keep the prefab's sprite.
			icon.spriteName = "jd" + mInfo.level_;
			icon.MakePixelPerfect();
		}
		else if (mInfo.type_ == 2){
			icon.spriteName = "buff" + (mInfo.buffType_ - 1);
			icon.MakePixelPerfect();
		}
		x_ = x;
		y_ = y;
		spaceId_ = spaceId;
		LoadDefendTeam ();
	}
	

	public void LoadDefendTeam(){
		SocketNetCommand command = new SocketNetCommand(30209, LoadOver, GuildManager.GetInstance().GuildBattleErrorCode);
		command.AddField("spaceId", spaceId_);
		command.AddField("x", x_);
		command.AddField("y", y_);
		SocketManager.GetInstance().Send(command);
	}
	
	
	
	/// <summary>
	/// Number of occupied defence slots: LoadOver counts it and slot items lower it when a team
	/// leaves.
	/// </summary>
	public int teamCount;
	
	
	public void LoadOver(JsonValue json){
		
		JsonValue fortInfo = json.Get("fortInfo");
		
		fortId = fortInfo.Get("fi").GetInt();
		
		lordSocietyId = fortInfo.Get("ls").GetString();
		
		occupyTime = fortInfo.Get("ot").GetLong();
		
		string name = string.Empty;
		
		//空的据点
		if (lordSocietyId == string.Empty){
			StrongHoldEnterType = 0;
		}
		//自己公会的
		else if (lordSocietyId == GuildManager.GetInstance().GetGuildInfo().GetGuildId()){
			StrongHoldEnterType = 1;
			name = GuildManager.GetInstance().GetGuildInfo().GetGuildName();
		}
		//别的势力的
		else{
			
			StrongHoldEnterType = 2;
			
			
			// If no society matches, name stays empty.
			foreach (WarSocietyInfo info in GuildManager.GetInstance().societys_.Values){
				if (info.id == lordSocietyId){
					name = info.name;
					break;
				}
			}
		}
		
		JsonValue defendTeams = fortInfo.Get("ds");
		teamCount = 0;//任意队伍数
		
		// Slot keys in ds are the strings "1" through TEAM_COUNT, and a missing key means an empty
		// slot. Items are created on the first reply and refreshed on later ones.
		for (int i = 1; i <= TEAM_COUNT; i ++){
			if (defendTeams.HasKey(i.ToString())){
				if (items[i - 1] == null){
					items[i -1] = GuildWarStationItemController.Create(i, this, this.grid, this.preItem, defendTeams.Get(i.ToString()));
					items[i -1].SetGuildName(name);
					if (hideBtns){
						items[i -1].HideBtn();
					}
				}
				else{			
					items[i -1].RefreshTeam(defendTeams.Get(i.ToString()));
					items[i -1].SetGuildName(name);
					if (hideBtns){
						items[i -1].HideBtn();
					}
				}
				++teamCount;
			}
			else{
				if (items[i - 1] == null){
					items[i -1] = GuildWarStationItemController.Create(i, this, this.grid, this.preItem, null);
					items[i -1].SetGuildName(string.Empty);
					if (hideBtns){
						items[i -1].HideBtn();
					}
				}else{
					items[i -1].RefreshTeam(null);
					items[i -1].SetGuildName(string.Empty);
					if (hideBtns){
						items[i -1].HideBtn();
					}
				}
			}
		}
		
		// For type 2, an empty slot hides its button. So when a foreign stronghold has no
		// defenders, all buttons are shown again unless the caller asked to hide them.
		if (StrongHoldEnterType == 2 && teamCount == 0 && !hideBtns){
			for (int i = 0; i < TEAM_COUNT; i ++){
				items[i].ShowBtn();
			}
		}
		
		grid.GetComponent<UIGrid>().repositionNow = true;
		
		RefreshScore();
		
		if (!mInfo.strengthenInfo_.IsNull()){
			foreach (string key in mInfo.strengthenInfo_.GetKeys()){
				// Builds the bonus line with NGUI colour tags, each closed by [-].
				tipLab1.text = "[D2C1A6FF]" + LanguageManager.GetInstance().GetText("g_b_p_a") + LanguageManager.GetInstance().GetText("battle_prop_" + key) + ": [7FE223FF] +" + BattleExtraProp.JudgeRate(mInfo.strengthenInfo_.Get(key).GetString(), key) + "[-][-]";
			}
		}
		else{
			tipLab1.text = "[D2C1A6FF]" + LanguageManager.GetInstance().GetText("g_b_p_a") + LanguageManager.GetInstance().GetText("none_desc") + "[-]";
		}
		// Shows the extra output each stationed team adds.
		tipLab2.text = string.Format(LanguageManager.GetInstance().GetText("g_b_r_t_1"), mInfo.extraProduceNum_);
	}
	
	public void RefreshScore(){
		// Output is produceNum_ plus extraProduceNum_ for each occupied slot. In the player's own
		// stronghold it is then scaled by 1 + effectVal/1000 of guild buff 4 at its current level
		// (level 0 if absent) and truncated. Example: 100 + 2 × 20 = 140, and effectVal 500 gives
		// 210.
		if (StrongHoldEnterType == 1){
			GuildBattleBuffConfig buffConfig;

			if (GuildManager.GetInstance().buffLevel.ContainsKey(4)){
				buffConfig = GuildManager.GetInstance().GetGuildBuff(4, GuildManager.GetInstance().buffLevel[4]);
			}else{
				buffConfig = GuildManager.GetInstance().GetGuildBuff(4, 0);
			}

			tipLab.text = string.Format(LanguageManager.GetInstance().GetText("g_b_r_tip"), (int)((mInfo.produceNum_ + teamCount * mInfo.extraProduceNum_) * (buffConfig.effectVal/1000f + 1)));
		}else{
			tipLab.text = string.Format(LanguageManager.GetInstance().GetText("g_b_r_tip"), mInfo.produceNum_ + teamCount * mInfo.extraProduceNum_);
		}
	}
	
	public void OnClose(){
		this.GetComponent<UIComponent>().End();
	}
}
