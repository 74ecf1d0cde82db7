/*
 * Drives the character-creation screen. The constructor resolves its widgets and Init builds one
 * icon per hero, previews role mCurChoseRoleId and wires the buttons. Clicking an icon calls
 * RefreshRoleInfo through a delegate, which rebuilds the 3D model with that role's starting
 * fashions from GlobalConfig. The create button validates the name and sends request 20003;
 * success records the creation time, broadcasts the profile and loads the main scene. A failure
 * with sc 1104 opens a dialog whose confirm sends login request 20002, and a response whose exist
 * field is 1 goes down the same success path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    public class ProfileCreateController
    {
        private const string HERO_CONFIG = "GameConfigHero";

        private const string GUI_PATH = "ProfileCreatePanel";
        private const string GUI_PATH_COPY = "ProfileCreatePanelCopy";
        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private UIInput nameUIInput;
        private UIGrid choseContainer;
        private UILabel choseRoleTitle;
        private GameObject preRoleIconItem;
        private UILabel createRoleText;

        private UILabel roleDescTitle;
        private UILabel roleDesc;

        private GameObject modelParent;

        private GameObject closeBtn;
        private GameObject randomBtn;
        private GameObject createRoleBtn;

        /// <summary>
        /// Starts at 1 so that Init previews role 1. It is also sent as both icon and heroId when
        /// the role is created.
        /// </summary>
        private int mCurChoseRoleId = 1;
        /// <summary>
        /// ShowLight fills this list.
        /// </summary>
        private List<Renderer> shaderList = new List<Renderer>();

        /// <summary>
        /// Every control is resolved before Init runs, because Init uses them all.
        /// </summary>
        public ProfileCreateController(LSharpBehavior behaviour)
        {
            mBehavior = behaviour;
            mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
            nameUIInput = mBehavior.GetUIInput("name_input");
            choseContainer = mBehavior.GetGrid("role_grid");
            choseRoleTitle = mBehavior.GetLabel("role_chose_label");
            preRoleIconItem = mBehavior.GetCtrl("role_job_icon_item");
            createRoleText = mBehavior.GetLabel("create_role_btn_label");

            roleDescTitle = mBehavior.GetLabel("role_introduce_title");
            roleDesc = mBehavior.GetLabel("role_introduce_desc");

            modelParent = mBehavior.GetCtrl("model_parent");

            closeBtn = mBehavior.GetCtrl("close_btn");
            randomBtn = mBehavior.GetCtrl("random_btn");
            createRoleBtn = mBehavior.GetCtrl("create_role_btn");
            Init();
        }

        /// <summary>
        /// Records the create-role stat before loading. The copy prefab is used instead when
        /// IsCopyAndQa is true.
        /// </summary>
        public static ProfileCreateController Create()
        {
            StatManager.GetInstance().OnNetStat(DotNetType.CreateRole);
            string path =GUI_PATH;
            if (SessionManager.GetInstance().IsCopyAndQa())
                path = GUI_PATH_COPY;
            GameObject creRoleObject = AssetBundleLoad.Instance.CreateGameObject(path);
            return BaseBehavior.GetControllerObj<ProfileCreateController>(creRoleObject);
        }

        public void Init()
        {
            UIManager.GetInstance().currentZ_ = -2000;
            // Writes the localized nickname title into the input's label.
            nameUIInput.label.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.title_nick_name.ToString());
            preRoleIconItem.SetActive(false);
            RefreshText();
            LoadHeroConfig();
            RefreshRoleInfo(mCurChoseRoleId);
            UIEventListener.Get(closeBtn).onClick = OnClose;
            UIEventListener.Get(randomBtn).onClick = OnClickRandomName;
            UIEventListener.Get(createRoleBtn).onClick = OnCreate;
            // Registers OnResume under a key made from this GameObject's instance id.
            mRoot.AddEventListener("OnResume", OnResume, mBehavior.gameObject.GetInstanceID().ToString());
            StatManager.GetInstance().OnSDKEvent("enter_create_user");
        }

        /// <summary>
        /// Re-enables the BoxCollider of every icon in the grid when the screen resumes; children
        /// without one are skipped.
        /// </summary>
        void OnResume(GameObject go)
        {
            for (int i = 0; i < choseContainer.transform.childCount; i++)
            {
                BoxCollider box_Collider_item = choseContainer.transform.GetChild(i).GetComponent<BoxCollider>();
                if (box_Collider_item)
                {
                    box_Collider_item.enabled = true;
                }
            }
        }

        private void OnClickRandomName(GameObject go)
        {
            nameUIInput.value = LanguageManager.GetInstance().GetRandomName();
        }

        public void RefreshText()
        {
            choseRoleTitle.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.title_role_chose.ToString());
            createRoleText.text = LanguageManager.GetInstance().GetText("create_create_role");
            roleDescTitle.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.title_role_desc.ToString());
        }

        /// <summary>
        /// Creates one icon per entry of the hero map and gives each its hero key and
        /// RefreshRoleInfo as the click delegate. The clones are activated explicitly because Init
        /// has already hidden the template.
        /// </summary>
        void LoadHeroConfig()
        {
            foreach (KeyValuePair<int, HeroConfig> kv in HeroManager.GetInstance().GetHeroMap())
            {
                GameObject roleIconObj = NGUITools.AddChild(choseContainer.gameObject, preRoleIconItem);
                roleIconObj.SetActive(true);

                RoleChangeItemController ct = BaseBehavior.GetControllerObj<RoleChangeItemController>(roleIconObj);
                ct.Init(kv.Key);
                ct.SetRefreshDel(RefreshRoleInfo);
            }
            choseContainer.Reposition();
        }

        /// <summary>
        /// Role 1 uses a scale of 270; every other role uses 260.
        /// </summary>
        public void RefreshRoleInfo(int roleId)
        {
            if (roleId == 1)
            { modelParent.transform.localScale = new Vector3(270, 270, 270); }
            else
            { modelParent.transform.localScale = new Vector3(260, 260, 260); }

            // Scans every config entry and collects the fashion ids for character ids 1 and 2.
            // Several entries with the same id append to one list.
            JsonValue json = GlobalConfig.GetInstance().GetCreateCharaterEquipsSuitId();
            List<int> jianShi = new List<int>();
            List<int> faShi = new List<int>();
            for (int i = 0; i < json.GetLength(); i++)
            {
                if (json.Get(i).Get("charactorId").GetInt() == 1)
                {
                    JsonValue suitJson = json.Get(i).Get("fashions");
                    for (int j = 0; j < suitJson.GetLength(); j++)
                    {
                        BJDebug.LogCG("---------------------" + suitJson.Get(j).GetInt());
                        jianShi.Add(suitJson.Get(j).GetInt());
                    }
                }
                else if (json.Get(i).Get("charactorId").GetInt() == 2)
                {
                    JsonValue suitJson2 = json.Get(i).Get("fashions");
                    for (int j = 0; j < suitJson2.GetLength(); j++)
                    {
                        BJDebug.LogCG("---------------------" + suitJson2.Get(j).GetInt());
                        faShi.Add(suitJson2.Get(j).GetInt());
                    }
                }
            }


            mCurChoseRoleId = roleId;
            string desc = HeroManager.GetInstance().GetHeroConfigById(roleId).GetDesc();
            roleDesc.text = LanguageManager.GetInstance().GetText(desc);
            // Removes the previous model before loading the new one.
            modelParent.PurgeChildren(false);
            List<int> suitList = new  List<int>();
            // A role other than 1 or 2 is loaded with an empty suit list.
            if (mCurChoseRoleId == 1)
            {
               suitList  = jianShi ;
            }
            else if (mCurChoseRoleId == 2)
            {
                suitList = faShi;              
            }
            GameObject model = CharactorFactory.GetInstance().LoadHero(mCurChoseRoleId, suitList, modelParent).gameObject;
            CharactorFactory.GetInstance().AdaptToUIShowOnlyAnim(model, true, TBBattleAnimTrigger.victory);

            // Swaps the materials on the loaded model, using the "player/player in battle" shader
            // together with the new_profile_charactor material.
            Shader replaceShader = Shader.Find("player/player in battle");
            Material createProfileMat = AssetBundleLoad.Instance.LoadObject<Material>("new_profile_charactor", ".mat");
            MaterialReplaceByShader.CreateMatToReplaced(model, replaceShader, createProfileMat);
            // Only role 2 gets an extra 5-degree tilt on x.
            if(roleId==2)
                model.transform.localRotation=Quaternion.Euler(5,0,0);
        }

        /// <summary>
        /// A role id of 0 shows an error tip. An empty name shows the nick_name_null tip, and
        /// otherwise the name is checked for '#' before sending.
        /// </summary>
        private void OnCreate(GameObject go)
        {
            if (mCurChoseRoleId == 0)
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("net_unknow_error"), true);
                return;
            }

            if (!string.IsNullOrEmpty(nameUIInput.value))
            {
                // Only the -1 result matters here; any other value lets creation proceed.
                int cout = CheckStringAndGetLength(nameUIInput.value);
                if (cout == -1)
                {
                    BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("player_name_format_tip"), true);
                    return;
                }
                OnProfileCreated();
            }
            else
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(string.Format(LanguageManager.GetInstance().GetText("nick_name_null")), true);
            }
        }

        /// <summary>
        /// The name is escaped before it is sent. UnAddGID is called on the command before the
        /// login, account and server fields are added.
        /// </summary>
        public void OnProfileCreated()
        {
            SocketNetCommand command = new SocketNetCommand((short)20003, OnCreatedSuccess, OnCreatedFail);
            command.AddField("name", GetEscapeName(nameUIInput.value));
            command.UnAddGID();
            command.AddField("loginId", SessionManager.GetInstance().GetLoginId());
            command.AddField("accountType", SessionManager.GetInstance().GetAccountType());
            command.AddField("areaId", SessionManager.GetInstance().GetCurrentServerId());
            command.AddField("icon", mCurChoseRoleId);
            command.AddField("heroId", mCurChoseRoleId);
            // On the Indonesia UC platform, the default channel is replaced with an explicit
            // "Indonesia_uc" channel field.
            if (PlatformMetaData.Instance.isIndonesiaUC)
            {
                command.UnAddChannel();
                command.AddField("channel", "Indonesia_uc");
            }
            SocketManager.GetInstance().Send(command);        
        }

        /// <summary>
        /// Stores createdAt in both the session and the player info, broadcasts gameProfile to the
        /// player-info and task listeners, and passes the whole response to the first-pay listener.
        /// It then loads the main scene.
        /// </summary>
        public void OnCreatedSuccess(JsonValue json)
        {
            StatManager.GetInstance().OnNetStat(DotNetType.CreateRoleSuccess);
            GuideManager.Instance.isJumpGuideBattle = false;
            GuideManager.Instance.SetIsGuiding(false);
            SessionManager.GetInstance().SetCreateTime(json.Get("createdAt").GetLong());
            PlayerInfo.GetInstance().SetCreateTime(json.Get("createdAt").GetLong());
            EventNotificationCenter.GetInstance().Broadcast<JsonValue>("fetch_player_info", json.Get("gameProfile"));
            EventNotificationCenter.GetInstance().Broadcast<JsonValue>("Activity_Manager_First_pay", json);
            EventNotificationCenter.GetInstance().Broadcast<JsonValue>("main_task_value_update", json.Get("gameProfile"));
            StatManager.GetInstance().OnStat(StatType.LoginServer);
            StatManager.GetInstance().OnStat(StatType.LoginGame);
            StatManager.GetInstance().OnStat(StatType.CreateRole);
            MainScene mainScene = new MainScene(true);
            mainScene.Init();
            HTSceneManager.GetInstance().LoadScene(mainScene);
            SessionManager.GetInstance().SendCreateRoleToServer();
            StatManager.GetInstance().OnStat(StatType.RoleLevelUp);
        }

        /// <summary>
        /// Any code other than 1104 is shown as the localized text of "global_error_" plus the
        /// code; for example, sc 1201 looks up "global_error_1201".
        /// </summary>
        public void OnCreatedFail(JsonValue json)
        {
            if (json.Get("sc").GetInt() == 1104)
            {
                BasicWidgetFactory.GetInstance().CreateInfoDlg(OnConfirmDlg, LanguageManager.GetInstance().GetText("have_registered_successfully"));
            }
            else
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("global_error_" + json.Get("sc").GetString()), true);
            }
        }


        /// <summary>
        /// Sends login request 20002 with isUpdateMac set to 1; the response goes to LoginOver.
        /// </summary>
        private void OnConfirmDlg(GameObject go)
        {

            SocketNetCommand command = new SocketNetCommand((short)20002, LoginOver);
            command.UnAddGID();
            command.AddField("accountType", SessionManager.GetInstance().GetAccountType());
            command.AddField("loginId", SessionManager.GetInstance().GetLoginId());
            command.AddField("areaId", SessionManager.GetInstance().GetCurrentServerId());
            command.AddField("isUpdateMac", 1);
            SocketManager.GetInstance().Send(command);
        }

        /// <summary>
        /// Only exist equal to 1 continues, treating the login response as a creation success; any
        /// other value does nothing.
        /// </summary>
        private void LoginOver(JsonValue jsonData)
        {
            int exist = jsonData.Get("exist").GetInt();
            if (exist == 1)
            {
                OnCreatedSuccess(jsonData);
            }
        }

        private string GetEscapeName(string name)
        {
            return name.EscapeSpecialString();
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }

        /// <summary>
        /// Returns -1 at the first '#' and otherwise the character count. For example, "ab#c" gives
        /// -1 and "abc" gives 3.
        /// </summary>
        private int CheckStringAndGetLength(string value)
        {
            char[] chAry = value.ToCharArray();
            for (int i = 0; i < chAry.Length; i++)
            {
                if (chAry[i] == '#')
                {
                    return -1;
                }
            }
            return chAry.Length;
        }

        /// <summary>
        /// True only for characters from U+4E00 to U+9FBB inclusive.
        /// </summary>
        private bool IsChineseCharactor(char c)
        {
            if (c <= '\u9fbb' && c >= '\u4e00')
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Acts only when the input has at least 7 characters. Characters in the U+4E00–U+9FBB
        /// range count 2 and all others count 1, and the value is cut before the first character
        /// that pushes the total past characterLimit. For example, with a limit of 12 and seven
        /// such characters, the running total reaches 12 at the sixth, so the value is cut to six
        /// characters.
        /// </summary>
        public void SetCharacterLimit()
        {
            int count = 0;
            string str = string.Empty;
            if (nameUIInput.value.Length >= 7)
            {
                char c;
                foreach (char ch in nameUIInput.value)
                {
                    c = ch;
                    if (c <= '\u9fbb' && c >= '\u4e00')
                    {
                        count += 2;
                    }
                    else
                    {
                        count++;
                    }
                    if (count <= nameUIInput.characterLimit)
                    {
                        str += c;
                    }
                    else
                    {
                        nameUIInput.value = str;
                        return;
                    }
                }
                return;
            }
            return;
        }

        /// <summary>
        /// Recursively appends every Renderer in the subtree to shaderList without clearing it
        /// first, so calling it again adds duplicates.
        /// </summary>
        private void ShowLight(Transform obj)
        {

            if (obj.GetComponent<Renderer>() != null)
            {
                shaderList.Add(obj.GetComponent<Renderer>());
            }
            for (int j = 0; j < obj.childCount; j++)
            {
                ShowLight(obj.GetChild(j));
            }

        }
    }
}
