/*
 * Fills one ranking entry from a JSON object: server, name and combat labels, plus a hero model
 * built from heroId and the equipmentIds array. A null JSON leaves the entry as it was.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Base
{
    public class BattleOfHonorRankItem
    {
        public LSharpBehavior mBehavior;
        private UILabel ServerLab;
        private UILabel NameLab;
        private UILabel BattleCombat;
        private UILabel BattleCombatVal;
        private GameObject ModelPoint;

        public BattleOfHonorRankItem(LSharpBehavior behavior)
        {
            this.mBehavior = behavior;
            this.ServerLab = mBehavior.GetLabel("Server");
            this.NameLab = mBehavior.GetLabel("Name");
            this.BattleCombat = mBehavior.GetLabel("BattleCombat");
            this.BattleCombatVal = mBehavior.GetLabel("BattleCombatVal");
            this.ModelPoint = mBehavior.GetCtrl("ModelPoint");
        }

        public void Init(JsonValue Json)
        {
            if (Json.IsNull() == false)
            {
                this.ServerLab.text = "S" + Json.Get("areaId").GetString();
                this.NameLab.text = Json.Get("name").GetString();
                this.BattleCombat.text = LanguageManager.GetInstance().GetText("arena_main_combatpower");
                this.BattleCombatVal.text = Json.Get("battleCombat").GetString();

                List<int> equipmentIds = new List<int>();
                JsonValue equipmentIdsJson = Json.Get("equipmentIds");
                for (int i = 0; i < equipmentIdsJson.GetLength(); i++)
                {
                    equipmentIds.Add(equipmentIdsJson.Get(i).GetInt());
                }

                // The model is created only while ModelPoint has no children, so calling Init
                // again updates the labels but keeps the first model.
                if (this.ModelPoint.transform.childCount <= 0)
                {
                    GameObject hero = CharactorFactory.GetInstance().LoadHero(Json.Get("heroId").GetInt(), equipmentIds, ModelPoint).gameObject;

                    // Sets layer 8 on the model point's children, then turns the point 180 degrees
                    // about Y.
                    NGUITools.SetChildLayer(ModelPoint.transform, 8);

                    this.ModelPoint.transform.localRotation = Quaternion.Euler(0, 180, 0);
                }
            }   
        }
    }
}
