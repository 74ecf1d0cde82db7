using UnityEngine;

namespace Base
{
	/// <summary>
	/// A stat row: the stat's name, its value now and its value at the next level (hidden at the
	/// top level, where the next value is empty).
	/// </summary>
	public class ShowPropItemNext
	{
		private LSharpBehavior mBehavior;
		private UILabel mNameLabel;
		private UILabel mValueLabel;
		private UILabel mNextValueLabel;
		private GameObject mNextObj;
		private string mKey;

		public ShowPropItemNext(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mNameLabel = mBehavior.GetLabel("prop_name_label");
			mValueLabel = mBehavior.GetLabel("prop_value_label");
			mNextValueLabel = mBehavior.GetLabel("prop_next_value_label");
			mNextObj = mBehavior.GetCtrl("prop_next_obj");
		}

		public static ShowPropItemNext Create(GameObject prefab, GameObject parent, string key, string value, string nextValue)
		{
			GameObject go = NGUITools.AddChild(parent, prefab);
			go.SetActive(true);
			ShowPropItemNext item = BaseBehavior.GetControllerObj<ShowPropItemNext>(go);
			item.Init(key, value, nextValue);
			return item;
		}

		public void Init(string key, string value, string nextValue)
		{
			mKey = key;
			mValueLabel.text = value;
			mNextValueLabel.text = nextValue;
			mNextObj.SetActive(!string.IsNullOrEmpty(nextValue));
		}

		public void SetName()
		{
			mNameLabel.text = BattleProp.GetPropName(mKey);
		}
	}
}
