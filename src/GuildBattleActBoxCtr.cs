/*
 * Places one reward box along a guild battle score track and lets the player either preview its
 * rewards or claim it. Create clones the prefab and calls Init, which shows the target score on
 * the box and moves it to x = target × per-point distance. RefreshState must then be called to
 * read the guild score and claimed list from GuildManager and pick one of three looks. A click
 * checks mCanGain: when false it opens the reward preview, and when true it sends claim command
 * 30203, whose success marks the box claimed and refreshes it.
 */
using UnityEngine;
using Base;

public class GuildBattleActBoxCtr : MonoBehaviour 
{
	public GameObject effectObject;

	public UISprite mBoxBtn;
	public UILabel mScoreLab;

	int targetVal;

	/// <summary>
	/// Only RefreshState sets this to true, when the score has reached targetVal and the box is
	/// unclaimed; Init clears it, so a new box shows the preview until it is refreshed.
	/// </summary>
	bool mCanGain;

	public static GuildBattleActBoxCtr Create(GameObject parent, GameObject item, int target, float unitDes)
	{
		GameObject gui = NGUITools.AddChild(parent,item);
		GuildBattleActBoxCtr ctr = gui.GetComponent<GuildBattleActBoxCtr>();
		ctr.Init(target,unitDes);
		return ctr;
	}

	void Init(int target, float unitDes)
	{
		mCanGain = false;
		targetVal = target;
		mScoreLab.text = targetVal.ToString();
		// Example: target 30 with unitDes 2.55 gives 76.5, and the cast truncates it to x = 76.
		float posx = unitDes * targetVal;

		transform.localPosition = new Vector3((int)posx, transform.localPosition.y, transform.localPosition.z);
		UIEventListener.Get(mBoxBtn.gameObject).onClick = OnShowBox;
	}

	void OnShowBox(GameObject go)
	{
		if(!mCanGain)
		{
			// The reward table is indexed by the target score itself, so it needs an entry keyed
			// by targetVal.
			DailyTaskActiveUIController.Create( GuildManager.GetInstance().GetGuildBattleBoxReward()[targetVal].rewardInfo, 
			                                   string.Format(LanguageManager.GetInstance().GetText("guild_donate_box_target_lab"), targetVal),null);
		}
		else 
		{
			SocketNetCommand command = new SocketNetCommand(30203, GainSuccess, GainFail);
			command.AddField("targetVal", targetVal);
			SocketManager.GetInstance().Send(command);
		}
	}

	void GainFail(JsonValue json)
	{
		// Only codes 9801 and 9802 show a tip; any other failure code shows nothing.
		int sc = json.Get("sc").GetInt();
		if(sc == 9801)
		{
			WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9801"), true);
		}
		else if(sc == 9802)
		{
			WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_error_9802"), true);
		}
	}

	void GainSuccess(JsonValue json)
	{
		// The box is marked claimed locally before RefreshState, so the refresh takes the opened
		// branch; the reply is then passed to RewardManager.
		GuildManager.GetInstance().SetGuildBattleBoxRecived(targetVal);
		RefreshState();
		RewardManager.GetInstance().ProcessCurrency(json,true,false);
	}

	public void RefreshState()
	{
		int val = GuildManager.GetInstance().GetGuildBattleBoxScore();
		// This branch is checked first, so a box below its target stays closed and idle whatever
		// the claimed list holds.
		if(val < targetVal)
		{
			mBoxBtn.spriteName = "box_close";
			mBoxBtn.gameObject.GetComponent<Animation>().enabled = false;
			mCanGain = false;
		}
		else if(GuildManager.GetInstance().GetGuildBattleBoxRecived().Contains(targetVal))
		{
			mBoxBtn.spriteName = "box_open";
			mBoxBtn.gameObject.GetComponent<Animation>().enabled = false;
			mBoxBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
			mCanGain = false;
			if(effectObject)
			{
				effectObject.SetActive(false);
			}
		}
		else
		{
			mBoxBtn.spriteName = "box_close";
			mBoxBtn.gameObject.GetComponent<Animation>().enabled = true;
			mCanGain = true;
			if(effectObject)
			{
				effectObject.SetActive(true);
			}
		}
	}
}
