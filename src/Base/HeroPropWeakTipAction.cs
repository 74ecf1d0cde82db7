using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	/// <summary>
	/// Plays the property changes between two battle-prop objects as a run of floating tips
	/// ("attack +10") above the given object, one after another, then removes itself.
	/// </summary>
	public class HeroPropWeakTipAction : MonoBehaviour
	{
		private const float TIP_INTERVAL = 0.3f;

		private List<KeyValuePair<string, bool>> mTips = new List<KeyValuePair<string, bool>>();

		public static HeroPropWeakTipAction Create(JsonValue before, JsonValue after, GameObject parent)
		{
			HeroPropWeakTipAction action = parent.AddComponent<HeroPropWeakTipAction>();
			action.Init(before, after);
			action.StartCoroutine(action.Play());
			return action;
		}

		/// <summary>
		/// Only keys that name a BattlePropEnum member and whose value changed make a tip; a key
		/// missing on one side counts as 0.
		/// </summary>
		private void Init(JsonValue before, JsonValue after)
		{
			string[] keys = after.GetKeys();
			for (int i = 0; i < keys.Length; i++)
			{
				string key = keys[i];
				if (!Enum.IsDefined(typeof(BattlePropEnum), key))
				{
					continue;
				}
				int oldVal = before.HasKey(key) ? before.Get(key).GetInt() : 0;
				int change = after.Get(key).GetInt() - oldVal;
				if (change == 0)
				{
					continue;
				}
				string text = BattleProp.GetPropName(key) + (change > 0 ? "+" : string.Empty) + BattleExtraProp.JudgeRate(change, key);
				mTips.Add(new KeyValuePair<string, bool>(text, change > 0));
			}
		}

		private IEnumerator Play()
		{
			for (int i = 0; i < mTips.Count; i++)
			{
				HeroPropWeakTipController.Create(mTips[i].Key, transform, mTips[i].Value);
				yield return new WaitForSeconds(TIP_INTERVAL);
			}
			Destroy(this);
		}
	}
}
