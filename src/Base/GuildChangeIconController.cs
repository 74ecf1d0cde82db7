/*
 * Lets the player pick a guild logo from a grid and submits the choice to the server. Create
 * instantiates the panel under the parent controller's panel object, stores that controller and
 * calls Init, which builds one item per sprite in the template's atlas and preselects the current
 * logo. curCheckIconId holds the selection as items are clicked. Confirm sends it with command
 * 23315 and, on success, pushes it to the parent controller and the cached guild info. Both
 * confirm success and cancel invoke the optional close callback with null and then destroy the
 * panel object.
 */
using UnityEngine;

namespace Base
{
    public class GuildChangeIconController
    {
        private const string GUI_PATH = "GuildChangeIconPanel";
        /// <summary>
        /// Selected logo id; it stays 0 if no sprite name matches the id passed to Create and
        /// nothing is clicked, and whatever it holds is what confirm sends.
        /// </summary>
        private int curCheckIconId;

        protected LSharpBehavior mBehaviour;

        protected BJLanguageTextPair guildChangeIconTitle;
        protected BJLanguageTextPair cancerText;
        protected BJLanguageTextPair confirmText;

        protected GameObject cancerBtn;
        protected GameObject comfirmBtn;

        protected GameObject parentObj;
        protected GameObject preItem;
        /// <summary>
        /// Set by Create after construction, so the constructor cannot use it.
        /// </summary>
        protected GuildInfoInfoController parentC_;

        protected SystemDelegate.GoDelegate closeCallback;

        public GuildChangeIconController(LSharpBehavior behaviour)
        {
            mBehaviour = behaviour;

            guildChangeIconTitle = mBehaviour.GetTextPair("guild_change_icon_title_label");
            cancerText = mBehaviour.GetTextPair("guild_change_cancel_label");
            confirmText = mBehaviour.GetTextPair("guild_change_confirm_label");
            cancerBtn = mBehaviour.GetCtrl("guild_change_cancel_btn");
            comfirmBtn = mBehaviour.GetCtrl("guild_change_confirm_btn");
            parentObj = mBehaviour.GetCtrl("guild_change_icon_grid");
            preItem = mBehaviour.GetCtrl("guild_change_icon_item");

            UIEventListener.Get(comfirmBtn).onClick = OnConfirm;
            UIEventListener.Get(cancerBtn).onClick = OnExit;
        }

        public static GuildChangeIconController Create(int currentId, GuildInfoInfoController parentC)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            // Parenting and then resetting local position and scale puts the panel at the parent's
            // origin at unit scale, whatever the prefab's own transform was.
            go.transform.SetParent(parentC.GetPanelObj().transform);
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localScale = Vector3.one;
            GuildChangeIconController controller = BaseBehavior.GetControllerObj<GuildChangeIconController>(go);
            // Assigned here because the constructor only receives the behaviour; ChangeSuccess
            // needs it to refresh the parent's logo.
            controller.parentC_ = parentC;
            controller.Init(currentId);
            return controller;
        }

        public void SetCloseCallback(SystemDelegate.GoDelegate callback)
        {
            closeCallback = callback;
        }


        private void Init(int currentId)
        {
            Transform temp = preItem.transform.Find("guild_item_logo_icon");
            UISprite atlasTemp = temp.gameObject.GetComponent<UISprite>();

            // The atlas of the template's logo sprite defines the selectable logos. Each sprite
            // name must be an integer string, since int.Parse throws FormatException on any other
            // name; for example, a sprite named 12 yields an item with icon id 12.
            BetterList<string> nameSpriteList = atlasTemp.atlas.GetListOfSprites();
            string[] nameSprite = nameSpriteList.ToArray();
            for (int i = 0; i < nameSprite.Length; ++i)
            {
                GuildIconItemController item = GuildIconItemController.Create(parentObj, preItem,
                    int.Parse(nameSprite[i]));
                // The item matching the current logo starts toggled on and seeds curCheckIconId,
                // so confirming without a click sends the current logo.
                if (currentId == int.Parse(nameSprite[i]))
                {
                    curCheckIconId = currentId;
                    item.SetStartSelectToggle();
                }

                item.SetClickCallBack(OnClickItem);
            }
        }

        protected void OnClickItem(GameObject obj)
        {
            if (obj != null)
            {
                GuildIconItemController itemController = BaseBehavior.GetControllerObj<GuildIconItemController>(obj);
                if (itemController != null)
                {
                    // Only the clicked item's id is recorded here; this handler touches no other
                    // item.
                    curCheckIconId = itemController.iconId;
                }
            }
        }

        protected void OnExit(GameObject go)
        {
            if (closeCallback != null)
            {
                // The callback receives null rather than the clicked button.
                closeCallback(null);
            }

            closePanel();
        }

        protected void OnConfirm(GameObject go)
        {
            // The reply arrives in ChangeSuccess, and nothing local changes until that success
            // handler runs.
            SocketNetCommand comand = new SocketNetCommand(23315, ChangeSuccess);
            comand.AddField("logo", curCheckIconId);
            SocketManager.GetInstance().Send(comand);
        }

        private void ChangeSuccess(JsonValue json)
        {
            parentC_.RefreshLogo(curCheckIconId);
            GuildManager.GetInstance().GetGuildInfo().SetGuildLogoId(curCheckIconId);
            if (closeCallback != null)
            {
                closeCallback(null);
            }

            closePanel();
        }

        private void closePanel()
        {
            // Destroys the whole panel object this controller's behaviour sits on.
            GameObject.Destroy(mBehaviour.gameObject);
        }
    }
}
