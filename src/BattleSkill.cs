/// <summary>
/// Wraps one skill: its id, star and level, plus the SkillConfig that SkillManager returns for the
/// id, refreshed whenever the id is set. IsMain and IsAttached pass through to that config, so both
/// need a config to exist for the id.
/// </summary>
public class BattleSkill
{
	private const string SKILL_ICON_PR = "skill_icon0_atlas";
	private const string SKILL_GRAY_ICON_PR = "skill_icon0_gray_atlas";
	const int ICON_PIC_NUM_COUNT = 36;
	private int skillId_ = -1;
	private int star_;
	private int level_;
	private SkillConfig skillConfig_;

	public BattleSkill ()
	{
	}

	public BattleSkill (int skillid)
	{
		SkillConfig config = SkillManager.GetInstance().GetSkillMapByID(skillid);
		skillId_ = skillid;
		level_ = 0;
		star_ = -1;
		skillConfig_ = SkillManager.GetInstance ().GetSkillMapByID (skillId_);
	}

	public void Init (JsonValue skillJson)
	{
		skillId_ = skillJson.Get ("skillId").GetInt ();
		level_ = skillJson.Get ("level").GetInt ();
		skillConfig_ = SkillManager.GetInstance ().GetSkillMapByID (skillId_);
	}

	public void Init (int skillId, int star, int level = 0)
	{
		skillId_ = skillId;
		star_ = star;
		// A level of 0 keeps the previous level_, so EidolonConfig's call with 0 leaves a new
		// skill unlearned.
		if (level != 0) {
			level_ = level;
		}
		skillConfig_ = SkillManager.GetInstance ().GetSkillMapByID (skillId_);
	}

	public int GetSkillID ()
	{
		return skillId_;
	}

	public SkillConfig GetSkillConfig ()
	{
		return skillConfig_;
	}

	// 判断是否为主动技能
	public bool IsMain ()
	{
		return skillConfig_.IsMain ();
	}

	//判断是否为附加技能主动
	public bool IsAttached ()
	{
		return skillConfig_.IsAttached ();
	}
	//判断是否已经学习
	public bool IsLearn ()
	{
		// A level of 0 or below, including the default, counts as not learned.
		if (level_ <= 0) {  
			return false;
		}
		return true;
	}

	public string GetKeyFormat ()
	{
		// The key is the id, an underscore and the star; id 101 at star 3 gives "101_3".
		return skillId_ + "_" + star_;
	}

	public int GetStar ()
	{
		return star_;
	}

	public int GetLevel ()
	{
		return level_;
	}

	public static string GetAtlas (bool isGray)
	{
		return isGray ? SKILL_GRAY_ICON_PR : SKILL_ICON_PR;
	}
}
