/*
 * Reads extra battle modifiers from JSON and formats battle values for display. Init copies a
 * fixed set of rate fields into private ints for the getters, keeps the JSON, and then fills a
 * name-to-string map from every key that names a BattlePropEnum member. InitProp can add more
 * entries afterwards. The static JudgeRate overloads decide per property whether a value is shown
 * as a percentage through ConverseRate or as the raw number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleExtraProp
{
	public const float BattleRate = 1000f;

	public const float BattlePermillage = 1000f;

	private Dictionary<string, string> mPropMap = new Dictionary<string, string>();

	private JsonValue mDataJson;

	private int attackRate_;

	private int armorRate_;

	private int hpRate_;

	private int magicAttackRate_;

	private int magicArmorRate_;

	private int attackSpeedRate_;

	private int dodgeRate_;

	private int critRate_;

	private int blockHurtRate_;

	private int mainPropRate;

	private int allPropRate_;

	public void Init(JsonValue json)
	{
		// InitPropMap reads this stored JSON, so Init must run before it.
		this.mDataJson = json;
		this.attackRate_ = json.Get("attackRate").GetInt();
		this.armorRate_ = json.Get("armorRate").GetInt();
		this.hpRate_ = json.Get("hpRate").GetInt();
		this.magicAttackRate_ = json.Get("magicAttackRate").GetInt();
		this.magicArmorRate_ = json.Get("magicArmorRate").GetInt();
		this.attackSpeedRate_ = json.Get("attackSpeedRate").GetInt();
		this.dodgeRate_ = json.Get("dodgeRate").GetInt();
		this.critRate_ = json.Get("critRate").GetInt();
		this.blockHurtRate_ = json.Get("blockHurtRate").GetInt();
		this.mainPropRate = json.Get("mainPropRate").GetInt();
		this.allPropRate_ = json.Get("allPropRate").GetInt();
		this.InitPropMap();
	}

	public void InitPropMap()
	{
		for (int i = 0; i < this.mDataJson.GetKeys().Length; i++)
		{
			// Only keys that match a BattlePropEnum member name are copied, stored as the string
			// of their int value, e.g. a member key holding 150 becomes "150".
			if (Enum.IsDefined(typeof(BattlePropEnum), this.mDataJson.GetKeys()[i]))
			{
				int value = this.mDataJson.Get(this.mDataJson.GetKeys()[i]).GetInt();
				this.mPropMap[this.mDataJson.GetKeys()[i]] = value.ToString();
			}
		}
	}

	public void InitProp(JsonValue json, string typeKey, string valKey)
	{
		// Enum.GetName gives null for a number that is not a member, and then the map is left
		// unchanged.
		string name = Enum.GetName(typeof(BattlePropEnum), json.Get(typeKey).GetInt());
		if (name == string.Empty || name == null)
		{
			return;
		}
		this.mPropMap[name] = json.Get(valKey).GetString();
	}

	public Dictionary<string, string> GetPropMap()
	{
		return this.mPropMap;
	}

	public int GetAttackRate()
	{
		return this.attackRate_;
	}

	public int GetArmorRate()
	{
		return this.armorRate_;
	}

	public int GetHpRate()
	{
		return this.hpRate_;
	}

	public int GetmagicAttackRate()
	{
		return this.magicAttackRate_;
	}

	public int GetmagicArmorRate()
	{
		return this.magicArmorRate_;
	}

	public int GetAttackSpeedRate()
	{
		return this.attackSpeedRate_;
	}

	public int GetDodgeRate()
	{
		return this.dodgeRate_;
	}

	public int GetCritRate()
	{
		return this.critRate_;
	}

	public int GetBlockHurtRate()
	{
		return this.blockHurtRate_;
	}

	public int GetMainPropRate()
	{
		return this.mainPropRate;
	}

	public int GetAllPropRate()
	{
		return this.allPropRate_;
	}

	public static string JudgeRate(string val, string name)
	{
		return BattleExtraProp.JudgeRate(val, name, BattlePermillage);
	}

	public static string JudgeRate(string val, string name, float parm)
	{
		string result = string.Empty;
		// Enum.Parse throws when name is not a member name, so callers must pass a valid one; in
		// the rate case val must also parse as a float.
		if (BattleProp.IsShowRate((BattlePropEnum)Enum.Parse(typeof(BattlePropEnum), name)))
		{
			result = BattleExtraProp.ConverseRate(float.Parse(val), parm);
		}
		else
		{
			result = val;
		}
		return result;
	}

	public static string JudgeRate(int val, string name)
	{
		string result = string.Empty;
		if (BattleProp.IsShowRate((BattlePropEnum)Enum.Parse(typeof(BattlePropEnum), name)))
		{
			result = BattleExtraProp.ConverseRate(val, BattlePermillage);
		}
		else
		{
			result = val.ToString();
		}
		return result;
	}

	public static string JudgeRate(string val, int index)
	{
		string result = string.Empty;
		// The index is cast straight to the enum with no membership check.
		if (BattleProp.IsShowRate((BattlePropEnum)index))
		{
			result = BattleExtraProp.ConverseRate(float.Parse(val), BattlePermillage);
		}
		else
		{
			result = val;
		}
		return result;
	}

	public static string ConverseRate(float rate, float parm)
	{
		// Divides by parm, turns the fraction into a percentage rounded to two places, and the G
		// format drops trailing zeros: 125 over 1000 gives 12.5%, and 50 over 1000 gives 5%.
		double value = Math.Round((double)(rate / parm) * 100.0, 2);
		string text = value.ToString("G");
		return text + "%";
	}
}
