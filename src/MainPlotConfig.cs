/*
 * One plot entry parsed from a JSON row, keyed by scene type, story id and level.
 */
using UnityEngine;


public class MainPlotConfig {
	public const int NORMAL_DUNGEON = 1; //普通关卡战斗
	public const string SCENE_TYPE_KEY = "sceneType";
	public const string STORY_ID_KEY = "storyId";
	public const string LEVEL_KEY = "level";
	public const string ISSKIP_KEY = "isSkip";
	public const string DIALOGS_KEY = "dialogueIds";
	protected bool mCanSkip;
	protected int mSceneType;
	protected int mStoryId;
	protected int mLevel;
	protected string mDialogs;
	public MainPlotConfig (JsonValue data) {
		mSceneType = data.Get(SCENE_TYPE_KEY).GetInt();
		mStoryId = data.Get(STORY_ID_KEY).GetInt();
		mLevel = data.Get(LEVEL_KEY).GetInt();
		// An isSkip value of 0 means the plot can be skipped. Any other value means it cannot.
		mCanSkip = data.Get(ISSKIP_KEY).GetInt() == 0;
		// Holds the dialogue ids as text. BattlePlotDialogController parses this text as JSON
		// later.
		mDialogs = data.Get(DIALOGS_KEY).GetString();
	}

	public int GetSceneType() {
		return mSceneType;
	}

	public int GetStoryId() {
		return mStoryId;
	}

	public int GetLevel() {
		return mLevel;
	}

	public string GetDialogs() {
		return mDialogs;
	}

	public bool CanSkip()
	{
		return mCanSkip;
	}
	public int GetUniqueKey() {
		return GetUniqueKey(mSceneType, mStoryId, mLevel);
	}
	public static int GetUniqueKey(int sceneType, int storyId, int level) {
		// For scene type 1, story 5 and level 3 the key is 1000053. Keys stay distinct only while
		// the level is 0–9 and storyId × 10 + level is below 1000000.
		return sceneType * 1000000 + storyId * 10 + level;
	}
}
