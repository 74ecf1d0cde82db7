/*
 * Derives NGUI atlas and sprite names for story chapter, skill and talent icons from numeric ids.
 * It checks that the atlas prefab loads through AssetBundleLoad and then applies it with
 * NGUIUtility.SetAtlas.
 */
using UnityEngine;

public class IconUtility
{
    protected const string CHAPTER_TEXT = "story_chapter_{0}";
    protected const string CHAPTER_ALTAS = "story_chapter_altas_{0}";

    protected const string SKILL_ICON_ATLAS = "skill_icon{0}_atlas";
    protected const string SKILL_GRAY_ICON_ATLAS = "skill_icon{0}_gray_atlas";
    protected const string TALENT_ICON_ATLAS = "eidolon_talent_icons_atlas";
    protected const string TALENT_GRAY_ICON_ATLAS = "eidolon_talent_icons_gray_atlas";

    /// <summary>
    /// Upper bounds that split skill ids across atlases: an id below the i-th bound uses atlas
    /// index i.
    /// </summary>
    protected static int[] SKILLS_SPLITE = new int[] { 700152, 700319, 700541 };
    protected static int MAX_CHANGESHAPE_SKILL = 1606;

    protected static int MIN_CHANGESHAPE_SKILL = 1501;

    /// <summary>
    /// 战役: 章节背景Icon
    /// </summary>
    public static void SetStoryChapterIcons(GameObject chapterImage, int chapterId)
    {
        // Two chapters share one atlas by integer division: chapters 1 and 2 map to atlas 1, and
        // chapters 3 and 4 map to atlas 2.
        int altasId = (chapterId + 1) / 2;
        string altas = string.Format(CHAPTER_ALTAS, altasId);
        string text = string.Format(CHAPTER_TEXT, chapterId);
        var atlasObject = AssetBundleLoad.Instance.LoadObject<GameObject>(altas, ".prefab");
        if (atlasObject != null)
        {
            NGUIUtility.SetAtlas(altas, chapterImage.transform, text);
        }
        else
        {
            // A missing chapter atlas falls back to the first chapter's atlas and sprite.
            NGUIUtility.SetAtlas("story_chapter_altas_1", chapterImage.transform, "story_chapter_1");
        }

    }

    //技能Icon
    public static void SetSkillIcons(GameObject skillImage, int skillId, bool isGray = false)
    {
        // Index 3 covers ids at or above the last bound and every id in the changeshape range. For
        // example, 700200 gives index 1, while 1550 gives 3 even though it is below 700152.
        int index = 3;
        for (int i = 0; i < SKILLS_SPLITE.Length; i++)
        {
            if (skillId < SKILLS_SPLITE[i] && IsNotChangeShapeSkill(skillId))
            {
                index = i;
                break;
            }
        }
        string altas = string.Format(isGray ? SKILL_GRAY_ICON_ATLAS : SKILL_ICON_ATLAS, index);
        var atlasObject = AssetBundleLoad.Instance.LoadObject<GameObject>(altas, ".prefab");

        if (atlasObject != null)
        {
            // The sprite name is the skill id itself. Nothing is set when the atlas fails to load.
            NGUIUtility.SetAtlas(altas, skillImage.transform, skillId.ToString());
        }

    }

    //天赋icon
    public static void SetTalentIcons(GameObject talenImage, int giftType, bool isGray = false)
    {
        string atlas = isGray ? TALENT_GRAY_ICON_ATLAS : TALENT_ICON_ATLAS;

        var atlasObject = AssetBundleLoad.Instance.LoadObject<GameObject>(atlas, ".prefab");

        if (atlasObject != null)
        {
            NGUIUtility.SetAtlas(atlas, talenImage.transform, giftType.ToString());
        }
    }

    // 判断技能的ID是否会在变身技能表中
    public static bool IsNotChangeShapeSkill(int skillId)
    {
        // True outside the inclusive range 1501..1606.
        return skillId > MAX_CHANGESHAPE_SKILL || skillId < MIN_CHANGESHAPE_SKILL;
    }
}
