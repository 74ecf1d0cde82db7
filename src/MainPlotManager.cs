/*
 * A lazily created singleton that loads every plot row once and indexes the rows by their unique
 * key. GetPlot returns a plot only after SetShowPlot(true). Until then it always returns null, so
 * battles show no dialog.
 */
using UnityEngine;
using System.Collections.Generic;


public class MainPlotManager {

	public const string GAMEPLOTCONFIG = "GamePlotConfig";
	
	protected static MainPlotManager sInstance = null;
	protected bool mShow = false;
	protected Dictionary<int, MainPlotConfig> mAllPlots = new Dictionary<int, MainPlotConfig>();
	
	
	protected MainPlotManager() {
		JsonValue config = BJUtility.LoadJsonConfig(GAMEPLOTCONFIG).Get("root");
		for (int i = 0; i < config.GetLength(); i++) {
			MainPlotConfig plot = new MainPlotConfig(config.Get(i));
			// If two rows have the same key, the later row replaces the earlier one.
			mAllPlots[plot.GetUniqueKey()] = plot;
		}
	}

	public static MainPlotManager GetInstance()
	{
		if(sInstance==null)
			sInstance = new MainPlotManager();
		
		return sInstance;
	}

	public void SetShowPlot(bool show) {
		mShow = show;
	}
	public bool IsShow() {
		return mShow;
	}

	public MainPlotConfig GetPlot(int sceneType, int storyId, int level) {
		if (mShow) {
			int key = MainPlotConfig.GetUniqueKey(sceneType, storyId, level);
			if (mAllPlots.ContainsKey(key)) {
				return mAllPlots[key];
			}
		}
		// A null result means there is no plot. This happens when showing is off or the key is
		// unknown.
		return null;
	}
}
