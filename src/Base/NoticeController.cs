/*
 * NoticeInfo holds one notice record, and NoticeTabItem holds a tab's labels, type sprite and
 * record. Create instantiates the notice panel prefab under the shared panel parent. Init then
 * builds one tab per notice, names each tab object after the notice's order, and shows the first
 * tab at once. Clicking a tab fills the title and content labels, and the confirm button destroys
 * the whole panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoticeInfo
{
    public string name { get; set; }
    public string title { get; set; }
    public string content { get; set; }
    public int type { get; set; }
    public Int64 updateAt { get; set; }
    public int order { get; set; }
}

public class NoticeTabItem : MonoBehaviour
{
    public UILabel typeLabel;
    public UILabel selectLab;
    public UILabel unSelectLab;
    public NoticeInfo info_;
    public UISprite typeSprite;
}

namespace Base
{
    public class NoticeController : MonoBehaviour
    {
        private const string NOTICE_PANEL = "NoticePanel";
        public UILabel contentLabel;
        public BJLanguageTextPair noticeTitle;
        public GameObject confirmBtn;
        public BJLanguageTextPair confirmText;
        public GameObject tabItem;
        public GameObject tabGrid;
        public UILabel title;
        public UIScrollView view;
        public UIScrollView contentView;
        public void Awake()
        {
            UIEventListener.Get(confirmBtn).onClick = ExitPanel;
        }

        /// <summary>
        /// Returns null without creating anything when the list is null or empty.
        /// </summary>
        public static NoticeController Create(List<NoticeInfo> infos)
        {
            if (infos == null || infos.Count == 0)
                return null;
            GameObject noticeObj = AssetBundleLoad.Instance.CreateGameObject(NOTICE_PANEL);
            FindObjBJUtility.SetObjParent(noticeObj, FindObjBJUtility.panelParent);
            NoticeController nt = noticeObj.GetComponent<NoticeController>();
            nt.Init(infos);

            return nt;
        }

        /// <summary>
        /// A type of 0 gets the "notice_nor" text and the "gg_gg" sprite; every other type gets
        /// "notice_act" and "gg_hd".
        /// </summary>
        void Init(List<NoticeInfo> infos)
        {
            noticeTitle.Refresh();
            confirmText.Refresh();
            bool showFirstTab = true;
            foreach (NoticeInfo item in infos)
            {
                GameObject itemObj = NGUITools.AddChild(tabGrid.gameObject, tabItem);
                // The tab is named after the integer order, so the int.Parse in OnClickTab always
                // succeeds on it.
                itemObj.name = item.order.ToString();
                NoticeTabItem nt = itemObj.GetComponent<NoticeTabItem>();
                var name = item.name;

                nt.selectLab.text = nt.unSelectLab.text = name;

                // An empty name falls back to the type text for both the selected and unselected
                // labels.
                if (string.IsNullOrEmpty(item.name))
                {
                    var tempLabel = nt.unSelectLab;
                    name = item.type == 0 ? LanguageManager.GetInstance().GetText("notice_nor") : LanguageManager.GetInstance().GetText("notice_act");
                    nt.selectLab.text = tempLabel.text = name;
                }
                nt.typeLabel.text = item.type == 0 ? LanguageManager.GetInstance().GetText("notice_nor") : LanguageManager.GetInstance().GetText("notice_act");
                nt.typeSprite.spriteName = item.type == 0 ? "gg_gg" : "gg_hd";
                nt.info_ = item;
                // The first tab is displayed and its toggle turned on directly, because its click
                // handler is attached only after this block runs.
                if (showFirstTab)
                {
                    showFirstTab= false;
                    OnClickTab(itemObj);
                    itemObj.GetComponent<UIToggle>().value = true;
                }
                UIEventListener.Get(itemObj).onClick = OnClickTab;
            }
            // Hides the template only after all the clones are made, so it does not appear as an
            // extra tab.
            tabItem.SetActive(false);
            view.ResetPosition();
            StartCoroutine(ReSetP());
        }

        /// <summary>
        /// Waits two frames before springing the content view to the same fixed target that
        /// OnClickTab uses.
        /// </summary>
        IEnumerator ReSetP()
        {
            yield return 0;
            yield return 0;
            SpringPanel spring = contentView.gameObject.AddComponentIfNull<SpringPanel>();
            spring.target = new Vector3(79, -486, 0);
            spring.enabled = true;
        }

        void OnClickTab(GameObject go)
        {
            if (go == null)
                return;

            int idx = int.Parse(go.name);
            var nt = go.GetComponent<NoticeTabItem>();
            var info = nt.info_;
            if (info == null)
                return;
            title.text = info.title;
            contentLabel.text = info.content;
            // Springs the content view back to a fixed position, so each notice's text starts from
            // the same offset.
            SpringPanel spring = contentView.gameObject.AddComponentIfNull<SpringPanel>();
            spring.target = new Vector3(79, -486, 0);
            spring.enabled = true;
        }

        /// <summary>
        /// Destroys the panel's own GameObject, which removes the tabs and content with it.
        /// </summary>
        private void ExitPanel(GameObject go)
        {
            if (base.gameObject != null)
            {
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }
    }
}
