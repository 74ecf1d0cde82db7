/*
 * Shows one past match record from a JSON object: a round label, a win or lose marker, and the
 * opponent's icon, name, combat and server, with a button that replays the match. Create
 * instantiates the prefab and calls the private Init. The JSON is kept in json_ so the round label
 * and the replay handlers can read it later.
 */
using UnityEngine;
using SystemDelegate;

namespace Base
{
    public class BattleOfHonorRecordItem
    {
        public LSharpBehavior mBehavior;
        private JsonValue json_;

        private UILabel worldPvpTypeLab;
        private UILabel preWorldPvpTypeLab;
        private GameObject resultWin;
        private GameObject resultLose;
        private KnapsackIconView icon;
        private UILabel name;
        private UILabel battleCombat;
        private UILabel server;
        private GameObject playRecoedBtn;


        bool isAttack;
        /// <summary>
        /// Chooses which of the two round labels is visible and which text-key prefix is used.
        /// </summary>
        bool isPre_;

        public BattleOfHonorRecordItem(LSharpBehavior behavior)
        {
            this.mBehavior = behavior;
            this.worldPvpTypeLab = mBehavior.GetLabel("BattleTypeLab");
            this.preWorldPvpTypeLab = mBehavior.GetLabel("PreBattleTypeLab");
            this.resultWin = mBehavior.GetCtrl("Win");
            this.resultLose = mBehavior.GetCtrl("Lose");
            this.icon = mBehavior.GetCtrl("IconSpr").GetComponent<KnapsackIconView>();
            this.name = mBehavior.GetLabel("Name");
            this.battleCombat = mBehavior.GetLabel("BattleCombat");
            this.server = mBehavior.GetLabel("Server");
            this.playRecoedBtn = mBehavior.GetCtrl("PlayRecordBtn");

            UIEventListener.Get(this.playRecoedBtn).onClick = this.OnPalyRecord;
        }

        public static BattleOfHonorRecordItem Create(GameObject prefab, GameObject parent, JsonValue json ,bool isPre = false)
        {
            GameObject obj = Object.Instantiate(prefab) as GameObject;
            NGUIUtility.SetParent(obj, parent);
            obj.SetActive(true);
            BattleOfHonorRecordItem controller = BaseBehavior.GetControllerObj<BattleOfHonorRecordItem>(obj);
            controller.Init(json,isPre);
            return controller;
        }

        private void Init(JsonValue json, bool isPre = false)
        {
            json_ = json;
            isPre_ = isPre;

            // Runs after json_ and isPre_ are set, since it reads both.
            SetWorldPvpType();

            // Any positive isAttack counts as true; zero or negative gives false.
            isAttack = json.Get("isAttack").GetInt() > 0 ? true : false;

            // Only exactly 1 shows the win marker; 0 or any other value shows the loss marker.
            if (json.Get("isWin").GetInt() == 1)
            {
                resultLose.SetActive(false);
                resultWin.SetActive(true);
            }
            else
            {
                resultLose.SetActive(true);
                resultWin.SetActive(false);
            }

            JsonValue enemy = json.Get("enemy");

            icon.Refresh(enemy.Get("icon").GetInt(),0,true);
            name.text = enemy.Get("name").GetString();
            battleCombat.text = string.Format(LanguageManager.GetInstance().GetText("fight_value"), enemy.Get("battleCombat").GetInt());
            // The enemy's area id is prefixed with S, e.g. "7" becomes "S7".
            server.text = "S" + enemy.Get("areaId").GetString();
        }


        /// <summary>
        /// The five known worldGvgType values pass through unchanged; any other string keeps
        /// "qualifier". With isPre_ true and "8Into4", the key is "pre_8Into4" on the pre label;
        /// with isPre_ false it is "cur_8Into4" on the other label. Only one label is visible.
        /// </summary>
        private void SetWorldPvpType()
        {
            string worldGvgType = json_.Get("worldGvgType").GetString();
            string type = "qualifier";
            switch (worldGvgType)
            {
                case "qualifier":
                    type = "qualifier";
                    break;
                case "2Into1":
                    type = "2Into1";
                    break;
                case "4Into2":
                    type = "4Into2";
                    break;
                case "8Into4":
                    type = "8Into4";
                    break;
                case "16Into8":
                    type = "16Into8";
                    break;

            }
            if (isPre_)
            {
                preWorldPvpTypeLab.gameObject.SetActive(true);
                worldPvpTypeLab.gameObject.SetActive(false);
                preWorldPvpTypeLab.text = LanguageManager.GetInstance().GetText("pre_" + type);
            }
            else
            {
                preWorldPvpTypeLab.gameObject.SetActive(false);
                worldPvpTypeLab.gameObject.SetActive(true);
                worldPvpTypeLab.text = LanguageManager.GetInstance().GetText("cur_" + type);
            }
        }


        /// <summary>
        /// The stored record's "log" field serves as the logId of the replay request.
        /// </summary>
        private void OnPalyRecord(GameObject go)
        {
            SocketNetCommand command = new SocketNetCommand((short)30005, new NetDelegate(this.CallBattleOver));
            command.AddField("logId", json_.Get("log").GetLong());
            SocketManager.GetInstance().Send(command);
        }

        /// <summary>
        /// Builds and loads the playback scene in the same order as the bet row's replay: Init,
        /// back UI state, last scene set to the current one, then LoadScene.
        /// </summary>
        void CallBattleOver(JsonValue json)
        {
            JsonValue battleParam = json.Get("battleParam");
            battleParam.Add("isVideo", 1);

            // The result is 1 whenever this record is a win, whether attacking or defending.
            int robberSceneResult = json_.Get("isWin").GetInt() > 0 ? 1 : 0;       //直接用这个来记录胜负好了
            PlayerBattlePlaySceneHandler.Wrap(battleParam, robberSceneResult);//1代表赢了，0代表输了
            string sceneName = BattleSceneFactory.GetSceneName(TBBattleType.battleOfHonor, battleParam);
            
            BattlePlayerScene scene = new BattlePlayerScene(battleParam, sceneName);

            scene.Init();
            scene.SetBackUIState(SceneBackUIState.storeContent);
            scene.SetLastScene(HTSceneManager.GetInstance().GetCurrentScene());
            HTSceneManager.GetInstance().LoadScene(scene);

        }
    }
}
