using UnityEngine;

namespace Base
{
    /// <summary>
    /// The build panel of the base's bottom plane: a row for each building type, with how many the
    /// player has of it and how many the level allows. Choosing a type that the level still allows
    /// puts a new unit of it on the first free node of the lands, to be placed from the move panel.
    /// </summary>
    public class SelBulidController
    {
        // The id of a unit that the server has not built yet (UnitController.GetUnitType).
        private const string TEMP_UNIT_ID = "tempId";

        private LSharpBehavior mBehavior;

        public SelBulidController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            GameObject grid = mBehavior.GetCtrl("sel_build_grid");
            GameObject item = mBehavior.GetCtrl("sel_build_item");
            foreach (UnitConfig config in UnitManager.GetInstance().GetUnitConfigs())
            {
                GameObject go = NGUITools.AddChild(grid, item);
                go.name = config.GetUnitType();
                go.SetActive(true);
                FindObjBJUtility.FindChild(go, "Name").GetComponent<UILabel>().text = LanguageManager.GetInstance().GetText(config.GetName());
                FindObjBJUtility.FindChild(go, "Num").GetComponent<UILabel>().text = GetBuiltNum(config.GetUnitType()) + "/" + GetAllowedNum(config);
                UIEventListener.Get(go).onClick = OnSelect;
            }
            grid.GetComponent<UIGrid>().Reposition();
        }

        private static int GetBuiltNum(string unitType)
        {
            int num = 0;
            foreach (UnitInfo info in UnitManager.GetInstance().GetUnitInfos().Values)
            {
                if (info.GetUnitType() == unitType)
                {
                    num++;
                }
            }
            return num;
        }

        private static int GetAllowedNum(UnitConfig config)
        {
            return config.GetNumByLv(HeroManager.GetInstance().GetHeroInfo().GetLevel());
        }

        private void OnSelect(GameObject go)
        {
            UnitConfig config = UnitManager.GetInstance().GetUnitConfig(go.name);
            if (GetBuiltNum(go.name) >= GetAllowedNum(config))
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("build_num_limit_tip"));
                return;
            }
            foreach (LandController land in UnitViewManager.GetInstance().lands)
            {
                for (int node = 0; node < land.GetNodeCount(); node++)
                {
                    if (UnitViewManager.GetInstance().IsNodeFree(land.landType, node, null))
                    {
                        PutNewUnit(go.name, land, node);
                        return;
                    }
                }
            }
            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("build_no_free_node_tip"));
        }

        /// <summary>
        /// The panel closes and the bottom plane can add again.
        /// </summary>
        private void PutNewUnit(string unitType, LandController land, int node)
        {
            JsonValue json = new JsonValue();
            json.Add("id", TEMP_UNIT_ID);
            json.Add("buildingId", unitType);
            json.Add("landId", land.landType);
            json.Add("nodeId", node);
            UnitController.CreateRayInLand(land.GetNode(node), new UnitInfo(json));
            BottomPlaneController plane = BasePanelController.GetInstance().GetComponentInChildren<BottomPlaneController>();
            plane.SetPreAddBulidActive(true);
            plane.SetPreCancelSelActive(false);
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
