using UnityEngine;

namespace Base
{
	/// <summary>
	/// One guild badge in a badge picker: the badge sprite (its name is the icon id) and the
	/// toggle that marks it chosen.
	/// </summary>
	public class GuildIconItemController
	{
		protected LSharpBehavior mBehavior;
		protected UISprite mIcon;
		protected UIToggle mToggle;
		protected SystemDelegate.GoDelegate mClickCallBack;

		public int iconId;

		public GuildIconItemController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mIcon = mBehavior.transform.Find("guild_item_logo_icon").GetComponent<UISprite>();
			mToggle = mBehavior.GetComponent<UIToggle>();
			UIEventListener.Get(mBehavior.gameObject).onClick = OnClick;
		}

		public static GuildIconItemController Create(GameObject parent, GameObject preItem, int iconId)
		{
			GameObject go = NGUITools.AddChild(parent, preItem);
			go.SetActive(true);
			GuildIconItemController controller = BaseBehavior.GetControllerObj<GuildIconItemController>(go);
			controller.Init(iconId);
			return controller;
		}

		private void Init(int id)
		{
			iconId = id;
			mIcon.spriteName = id.ToString();
		}

		public void SetClickCallBack(SystemDelegate.GoDelegate callBack)
		{
			mClickCallBack = callBack;
		}

		public void SetCheck(bool isCheck)
		{
			mToggle.value = isCheck;
		}

		/// <summary>
		/// The item starts as the chosen one of its toggle group.
		/// </summary>
		public void SetStartSelectToggle()
		{
			mToggle.startsActive = true;
			mToggle.value = true;
		}

		protected void OnClick(GameObject go)
		{
			if (mClickCallBack != null)
			{
				mClickCallBack(go);
			}
		}
	}
}
