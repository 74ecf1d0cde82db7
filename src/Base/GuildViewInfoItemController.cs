/*
 * Fills one guild function entry with its localized name and icon, and locks it with a level label
 * and a mask unless its id is in the open list. Create clones the template, and Init does the
 * rest.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace Base
{
    public class GuildViewInfoItemController
    {
        private const string GUILD_ICON_GRAY = "player_icons_gray_atlas";
        private const string GUILD_ICON = "player_icons_atlas";

        protected LSharpBehavior mBehavior;
        protected UILabel functionNameLabel;
        protected UISprite functionIcon;
        protected UILabel limitLevelLabel;
        protected GameObject mask;
        /// <summary>
        /// Offset added to the function id to form the icon sprite name.
        /// </summary>
        protected const int SPRITE_COUNT = 200;

        public GuildViewInfoItemController(LSharpBehavior behaviour)
        {
            mBehavior = behaviour;
            functionNameLabel = mBehavior.GetLabel("guild_function_name_label");
            functionIcon = mBehavior.GetSprite("guild_function_item_icon");
            limitLevelLabel = mBehavior.GetLabel("guild_function_level_label");
            mask = mBehavior.GetCtrl("mask");
        }

        public static GuildViewInfoItemController Create(GameObject parentObj, GameObject preItem, int id, int level, int[] oppenArray)
        {
            // The template is activated only for cloning, so the clone starts active while the
            // template stays hidden.
            preItem.SetActive(true);
            GameObject obj = NGUITools.AddChild(parentObj, preItem);
            preItem.SetActive(false);
            GuildViewInfoItemController controller = obj.GetControllerObj<GuildViewInfoItemController>();
            controller.Init(id, level, oppenArray);
            return controller;
        }

        void Init(int id, int level, int[] oppenArray)
        {
            bool isOppen = false;
            // With no open list Init returns early, and neither the name nor the icon is set.
            if(oppenArray == null)
            {
                return;
            }
            for (int i = 0; i < oppenArray.Length; i++)
            {
                if (oppenArray[i] == id)
                {
                    isOppen = true;
                }
            }

            // Open entries hide the level label. If the label widget is missing, nothing is shown
            // or masked, even for locked ids.
            if (isOppen || (limitLevelLabel == null))
            {
                if (limitLevelLabel != null)
                {
                    limitLevelLabel.gameObject.SetActive(false);
                }
            }
            else
            {
                limitLevelLabel.gameObject.SetActive(true);
                // A locked entry at level 15 shows "LV15" with the mask over it.
                limitLevelLabel.text = "LV" + level;
                mask.SetActive(true);
            }

            string functionName = string.Format("guild_function_{0}_text",id);
            functionNameLabel.text = LanguageManager.GetInstance().GetText(functionName);

            // For id 3 the sprite is "203".
            functionIcon.spriteName = (SPRITE_COUNT + id).ToString();
        }
    }
}
