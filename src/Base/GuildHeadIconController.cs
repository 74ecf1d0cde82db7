/*
 * Creates the guild avatar widget from its prefab, parents it under a given UI object and shows
 * the avatar by setting the sprite name to the icon id. Create does the loading, parenting and
 * controller lookup, then Init calls Refresh; Refresh can be called again later to switch the
 * avatar.
 */
using UnityEngine;

namespace Base
{
    public class GuildHeadIconController
    {
        //公会头像组控件预制体资源路径
        const string GUI_PATH = "GuildHeadIcon";

        private UISprite mIcon;

        public GuildHeadIconController(LSharpBehavior behavior)
        {
            // Reads the avatar sprite from the behaviour bound to the instantiated prefab.
            mIcon = behavior.GetSprite("guild_head_icon_sprite");
        }

        /// <summary>
        /// 生成公会头像组控件
        /// </summary>
        public static GuildHeadIconController Create(GameObject parent, int iconId)
        {
            //第一步：生成游戏物体
            GameObject headIcon = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);

            // Returns null when the prefab cannot be created, so callers must check before use.
            if (null == headIcon)
            {
                return null;
            }

            //第二步：设置公会头像组控件为UI根节点的子物体
            NGUIUtility.SetParentToIdentity(headIcon, parent);

            //第三步：获取操作类，并进行初始化设置
            GuildHeadIconController controller = BaseBehavior.GetControllerObj<GuildHeadIconController>(headIcon);
            // The controller attached to the new object gets the icon only after it has been
            // parented.
            controller.Init(iconId);

            return controller;
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        void Init(int iconId)
        {
            //刷新公会头像组控件的显示
            Refresh(iconId);
        }


        /// <summary>
        /// 刷新公会头像
        /// iconId：是0~5的数值，用于和后端保持统一
        /// </summary>
        public void Refresh(int iconId)
        {
            // The sprite name is the id's decimal text; e.g. id 3 selects sprite "3".
            mIcon.spriteName = iconId.ToString();
        }
    }

}
