/*
 * Fills one row of the guild ranking list from a GuildBattleRankInfo. Given null, it hides the
 * detail block and shows a "none" label instead, so the list can draw placeholder rows past the
 * end of the data.
 */
using UnityEngine;

using Base;


public class GuildBattleRankItem : MonoBehaviour {
	public GameObject deta;
	public UILabel noneLab;
	public UILabel rankLab;
	public UILabel guildName;
	public UILabel pointLab;
	public UILabel actLab;
	public UILabel pointName;
	public UILabel presidentName;
	public UILabel president;
	public UILabel value;
	public UISprite logo;

	public void Init(GuildBattleRankInfo info)
	{
		if (info == null) {
			deta.SetActive (false);
			noneLab.gameObject.SetActive (true);
			noneLab.text = LanguageManager.GetInstance ().GetText ("g_b_none");
			return;
		}
		deta.SetActive (true);
		noneLab.gameObject.SetActive (false);
		rankLab.text = info.rank.ToString ();
		guildName.text = info.name;
		actLab.text = LanguageManager.GetInstance ().GetText ("g_b_act_lab");
		pointLab.text = LanguageManager.GetInstance ().GetText ("g_b_space_lab");
		// The allocated space name is looked up from the row's rank, so the shown allocation
		// follows the guild's position.
		pointName.text = LanguageManager.GetInstance ().GetText (GuildManager.GetInstance ().GetGuildBattleSpaceName (info.rank));
		president.text = LanguageManager.GetInstance ().GetText ("guild_president_tip");
		presidentName.text = info.president;
		value.text = info.activeScore.ToString ();
		// The logo is an int id used directly as the sprite name, so logo 12 selects sprite "12".
		logo.spriteName=info.logo.ToString();
	}
}
