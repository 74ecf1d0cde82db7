using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// What raising one awake attribute ("type": 1 attack, 2 armor, 3 hp, 4 magic attack, 5 magic
    /// armor) to a level costs ("costInfo").
    /// </summary>
    public class AwakeConfig
    {
        public int level;
        public int type;
        private List<KnapsackItem> costInfo_ = new List<KnapsackItem>();

        public AwakeConfig(JsonValue json)
        {
            level = JsonUtility.GetInt(json, "level", 0);
            type = JsonUtility.GetInt(json, "type", 0);
            JsonValue costs = json.Get("costInfo");
            for (int i = 0; i < costs.GetLength(); i++)
            {
                KnapsackItem item = new KnapsackItem();
                item.Init(costs.Get(i));
                costInfo_.Add(item);
            }
        }

        public List<KnapsackItem> GetCostJson()
        {
            return costInfo_;
        }
    }
}
