/*
 * Shows a star count in a label from the "guildStar" prefab. Create returns null when the prefab
 * object is not created, so callers must check for it. Otherwise it parents the object and sets
 * the text from GetStarString and the font size. SetNum changes only the text.
 */
using UnityEngine;
 
namespace Base
{
	public class GuildStarController
	{
		private const string GUI_PATH = "guildStar";
		
		private LSharpBehavior mBehavior;
		private UILabel mStarLabel;
		public GuildStarController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mStarLabel = mBehavior.GetLabel("guild_star_label");
		}
		
		public static GuildStarController Create(GameObject parent, int num, int size)
		{
			GameObject obj = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			if(null == obj)
			{
				return null;
			}
			
			NGUIUtility.SetParentToIdentity(obj, parent);
			GuildStarController result = BaseBehavior.GetControllerObj<GuildStarController>(obj);
			result.Init(num, size);
			return result;
		}
		
		private void Init(int num, int size)
		{
			mStarLabel.text = GuildCommonFunc.GetStarString(num, 0);
			mStarLabel.fontSize = size;
		}
		
		public void SetNum(int num)
		{
			mStarLabel.text = GuildCommonFunc.GetStarString(num, 0);
		}
	}
}
