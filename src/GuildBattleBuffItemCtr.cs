/*
 * Shows one guild battle buff level in a list and lets guild leaders upgrade it.
 * GuildBattleBuffConfig holds one row of buff data. Create instantiates an item, fills it through
 * RefreshConfig and stores the owning panel. RefreshConfig looks up the config for the next level
 * to show the next effect and its cost. A click checks the player's duty, the next level and the
 * guild's material locally, then sends command 30204. On success the new level goes into the
 * panel's main controller and the material is deducted. Both the panel and this item are then
 * redrawn from the next config.
 */
using UnityEngine;
using Base;

public class GuildBattleBuffConfig
{
	public string name {get;set;}
	public int level{get;set;}
	public int effectType{get;set;}
	public int effectVal{get;set;}
	public int costVal{get;set;}
}

public class GuildBattleBuffItemCtr : MonoBehaviour 
{

	public GuildBattleBuffConfig config;
	public UISprite icon;
	public UILabel nameLab ;
	public UILabel nextLab;
	public UILabel detailLab;
	public UILabel buttonLab;
	public UILabel needValue;
	public GameObject button;
	public GameObject costObj;

	public GuildBattleBuffPanelCtr parentCtr;
	public static GuildBattleBuffItemCtr Create( GuildBattleBuffPanelCtr guildBattleBuffPanelCtr, 
	                                            GuildBattleBuffConfig config, 
	                                            GameObject buffParent, GameObject item)
	{
		GameObject gui = NGUITools.AddChild(buffParent, item);
		gui.SetActive(true);
		GuildBattleBuffItemCtr ctr = gui.GetComponent<GuildBattleBuffItemCtr>();
		ctr.RefreshConfig(config);
		ctr.parentCtr = guildBattleBuffPanelCtr;
		return ctr;
	}

	public void RefreshConfig(GuildBattleBuffConfig c)
	{
		config = c;
		buttonLab.text = LanguageManager.GetInstance().GetText("guild_level_btn_lab");
		icon.spriteName = config.effectType.ToString();
		nameLab.text = LanguageManager.GetInstance().GetText(config.name)
			+ string.Format(LanguageManager.GetInstance().GetText("player_level_label"),config.level);
		
		GuildBattleBuffConfig nextConfig = GuildManager.GetInstance().GetGuildBuff(config.effectType, config.level + 1);
		// effectVal is kept in tenths; a stored 35 is displayed as 3.5 through the localized
		// format.
		detailLab.text = string.Format(LanguageManager.GetInstance().GetText("g_b_effect_type_"+ config.effectType), config.effectVal / 10.0f);
		if(nextConfig == null)
		{
			nextLab.text = string.Empty;
			// With no config for level + 1, the cost display is hidden and needValue keeps
			// whatever text it had.
			costObj.SetActive(false);
		}
		else
		{
			nextLab.text = string.Format(LanguageManager.GetInstance().GetText("g_b_next_leve_p"), nextConfig.effectVal / 10.0f);
			needValue.text = nextConfig.costVal.ToString();
		}
		// onClick is assigned, not added to, so calling RefreshConfig again after each upgrade
		// still leaves a single handler.
		UIEventListener.Get(button).onClick = OnPremote;
	}

	void OnPremote(GameObject go)
	{
		GuildDuty duty = GuildManager.GetInstance().GetPlayerGuildDuty();
		// Only the master and the vice president may upgrade; every other duty gets a tip.
		if((duty == GuildDuty.GUILD_DUTY_MASTER) || (duty == GuildDuty.GUILD_DUTY_VICEPRESIDENT))
		{
			GuildBattleBuffConfig nextConfig = GuildManager.GetInstance().GetGuildBuff(config.effectType, config.level+1);
			if(nextConfig == null)
			{
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9803"),true);
				return;
			}
			// Equal amounts pass, e.g. a cost of 100 with 100 material on hand.
			if(nextConfig.costVal <= GuildManager.GetInstance().GetGuildBattleActMaterial())
			{
				Premote(go);
			}
			else
			{
				WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9804"),true);
			}
		}
		else
		{
			WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_buff_tip"),true);
		}
	}


	void Premote(GameObject go)
	{
		SocketNetCommand command = new SocketNetCommand(this, 30204, Success, Fail);
		command.AddField("effectType",config.effectType);
		SocketManager.GetInstance().Send(command);
	}

	void Success(JsonValue json)
	{
		GuildBattleBuffConfig nextConfig = GuildManager.GetInstance().GetGuildBuff(config.effectType, config.level+1);
		// The next config is fetched again here because config still holds the old level until
		// RefreshConfig runs below.
		parentCtr.mainCtr.buffLevel[config.effectType] = nextConfig.level;
		GuildManager.GetInstance().SetGuildBattleActMaterial(
			GuildManager.GetInstance().GetGuildBattleActMaterial() - nextConfig.costVal);
		parentCtr.RefreshValue();
		RefreshConfig(nextConfig);
	}

	void Fail(JsonValue json)
	{
		int sc = json.Get("sc").GetInt();
		if(sc == 9803)
		{
			WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9803"),true);
		}
		else if(sc == 9804)
		{
			WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9804"),true);
		}
		// After any failure, rank data is requested again and the panel is redrawn, so the shown
		// material and level can catch up.
		parentCtr.mainCtr.RequestActRank();
		parentCtr.RefreshValue();

	}

}
