/*
 * Shows the name plate above a character: name, VIP level, an honor badge, and a society line that
 * holds either the guild name with duty or a spouse line. Refresh sets everything from explicit
 * values and caches hero, guild, duty, title type and spouse; the event handlers later update
 * single parts from those caches. The society line follows the cached title type: 0 shows the
 * guild, 1 the spouse, anything else nothing. Whenever that line has text the honor site moves up
 * to y 285; otherwise it sits at 255.
 */
using UnityEngine;
using Elvevex;

public class PlayerHeadTip : MonoBehaviour {
    private const string GUI_PATH = "HeadTip";
    public UILabel selfNameLab;
    public UILabel otherNameLab;
    public UILabel societyLab;
    public UILabel v;
    public UILabel viplab;
    public UITable table;
    /// <summary>
    /// Id of the badge currently shown; 0 means none.
    /// </summary>
    private int mHonorId = 0;
    public GameObject honorSite;
    private int titleType_ = 0;
    private int duty_ = 0;
    /// <summary>
    /// Chooses the spouse text key: hero 1 uses coupleName_1, any other id uses coupleName_2.
    /// </summary>
    private int heroId_ = 1;
    private string coupleName_ = string.Empty;//配偶的名字
    private string guildName_ = string.Empty;//公会的名字

    public static PlayerHeadTip Create(GameObject parent) {
        GameObject gui = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
        NGUIUtility.SetParent(gui, parent);
        return gui.GetComponent<PlayerHeadTip>();
    }

    public void RefreshHonor(int honorId) {
        // Repeated ids return early, so the badge is rebuilt only on change.
        if (honorId == mHonorId) {
            return;
        }
        // The id is recorded before the lookup. When no config is found the previous badge stays,
        // and a later call with the same id returns early.
        mHonorId = honorId;
        if (honorId == 0) {
            BJUtility.PurgeChildren(this.honorSite, false, false);
        } else {
            HeroHonorConfig honorConfig = HeroManager.GetInstance().GetHonorConfigById(honorId);
            if (honorConfig != null) {
                BJUtility.PurgeChildren(this.honorSite, false, false);
                // The badge prefab is named by the honor config's name key and moved, with its
                // children, to the Default layer.
                GameObject obj = AssetBundleLoad.Instance.CreateGameObject(honorConfig.GetNameKey());
                if (obj) {
                    NGUIUtility.SetParent(obj, this.honorSite);
                    obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    BJUtility.ChangeLayer(obj, "Default", true);
                } else {
                    BJDebug.LogCG("" + honorConfig.GetNameKey());
                }
            }
        }
    }
    /// <summary>
    /// Subscribes the tip to six global events; only tips that call this follow those events, and
    /// OnDestroy unsubscribes all six.
    /// </summary>
    public void AddListener() {
        EventNotificationCenter.GetInstance().AddListener<int>("hero_honor_id_change", RefreshHonor);
        EventNotificationCenter.GetInstance().AddListener<string>("guild_name", RefreshGuildName);
        EventNotificationCenter.GetInstance().AddListener<string>("set_couple_name", SetCoupleName);
        EventNotificationCenter.GetInstance().AddListener<int>("set_title_type", SetTitleType);
        EventNotificationCenter.GetInstance().AddListener<string>("modify_player_name", RefreshPlayerName);
        EventNotificationCenter.GetInstance().AddListener<int>("vip_lv_upgrade", RefreshVipLV);

    }
    void OnDestroy() {
        EventNotificationCenter.GetInstance().RemoveListener<int>("hero_honor_id_change", RefreshHonor);
        EventNotificationCenter.GetInstance().RemoveListener<string>("guild_name", RefreshGuildName);
        EventNotificationCenter.GetInstance().RemoveListener<string>("set_couple_name", SetCoupleName);
        EventNotificationCenter.GetInstance().RemoveListener<string>("modify_player_name", RefreshPlayerName);
        EventNotificationCenter.GetInstance().RemoveListener<int>("set_title_type", SetTitleType);
        EventNotificationCenter.GetInstance().RemoveListener<int>("vip_lv_upgrade", RefreshVipLV);
    }
    /// <summary>
    /// 刷新配偶名字
    /// </summary>
    /// <param name="obj"></param>
    void SetCoupleName(string obj) {
        // The spouse name is cached in every mode, so switching to title type 1 later can show it.
        coupleName_ = obj;
        if (titleType_ != 1) {
            return;
        }
        societyLab.text = string.Empty;
        if (string.IsNullOrEmpty(obj)) {
            honorSite.transform.localPosition = new Vector3(honorSite.transform.localPosition.x, 255, honorSite.transform.localPosition.z);
        }else{
            honorSite.transform.localPosition = new Vector3(honorSite.transform.localPosition.x, 285, honorSite.transform.localPosition.z);
            if (heroId_ == 1)
            {
                // The localized format receives the spouse name as its argument.
                societyLab.text = string.Format( LanguageManager.GetInstance().GetText("coupleName_1"), coupleName_);
            }
            else {
                societyLab.text = string.Format(LanguageManager.GetInstance().GetText("coupleName_2"), coupleName_);
            }
        }
    }
    /// <summary>
    /// 切换称号类型
    /// </summary>
    void SetTitleType(int arg1) {
        titleType_ = arg1;
        // Redraws the society line from the cached hero, guild, duty and spouse values.
        SetGuildName(heroId_, guildName_, duty_, titleType_, coupleName_);
    }
    
    /// <summary>
    /// 刷新名
    /// </summary>
    /// <param name="name"></param>
    void RefreshPlayerName(string name) {
        selfNameLab.text = name;
        table.Reposition();
    }

    void RefreshGuildName(string gName) {

        // The cache comes from the session rather than the argument, while the label shows the
        // argument without a duty suffix.
        guildName_ = SessionManager.GetInstance().GuildName;
        duty_ = SessionManager.GetInstance().GuildDuty;
        if (titleType_ != 0) {
            return;
        }
        societyLab.text = gName;
        if (gName == string.Empty) {
            honorSite.transform.localPosition = new Vector3(honorSite.transform.localPosition.x, 255, honorSite.transform.localPosition.z);
        } else {
            honorSite.transform.localPosition = new Vector3(honorSite.transform.localPosition.x, 285, honorSite.transform.localPosition.z);
        }
    }

    public void Refresh(int heroId, string name, string society, int duty, int vip, int honorId = 0, bool isSelf = false, int titleType = 0, string coupleName = "") {
        titleType_ = titleType;
        heroId_ = heroId;
        duty_ = duty;
        guildName_ = society;
        coupleName_ = coupleName;

        // Exactly one of the two name labels is active, depending on isSelf.
        selfNameLab.gameObject.SetActive(isSelf);
        otherNameLab.gameObject.SetActive(!isSelf);
        selfNameLab.text = name;
        otherNameLab.text = name;

        viplab.text = "" + vip;
        SetGuildName(heroId, society, duty, titleType, coupleName);
        // The table is repositioned after the texts change so its layout matches the new label
        // sizes.
        table.Reposition();
        RefreshHonor(honorId);
    }

    void SetGuildName(int heroId, string society, int duty, int titleType, string coupleName) {
        this.societyLab.text = string.Empty;
        switch (titleType) {
            case 0:
                this.societyLab.text = society;
                if (society == string.Empty) {
                    honorSite.transform.localPosition = new Vector3(honorSite.transform.localPosition.x, 255, honorSite.transform.localPosition.z);
                } else {
                    // Duty is appended as a localized suffix, so duty 2 reads the key guildDuty_2.
                    // An empty guild gets no suffix.
                    this.societyLab.text += LanguageManager.GetInstance().GetText("guildDuty_" + duty);
                    honorSite.transform.localPosition = new Vector3(honorSite.transform.localPosition.x, 285, honorSite.transform.localPosition.z);
                }
                break;
            case 1:
                if (coupleName != string.Empty) {
                    honorSite.transform.localPosition = new Vector3(honorSite.transform.localPosition.x, 285, honorSite.transform.localPosition.z);
                    if (heroId == 1) {
                        this.societyLab.text = string.Format(LanguageManager.GetInstance().GetText("coupleName_1"), coupleName);
                    } else {
                        this.societyLab.text = string.Format(LanguageManager.GetInstance().GetText("coupleName_2"), coupleName);
                    }
                } else {
                    honorSite.transform.localPosition = new Vector3(honorSite.transform.localPosition.x, 255, honorSite.transform.localPosition.z);
                }
                break;
            default:
                this.societyLab.text = string.Empty;
                honorSite.transform.localPosition = new Vector3(honorSite.transform.localPosition.x, 255, honorSite.transform.localPosition.z);
                break;
        }
    }
    /// <summary>
    /// 刷新vip等级
    /// </summary>
    /// <param name="vip"></param>
    public void RefreshVipLV(int vip) {
        this.viplab.text = "" + vip;
    }
}
