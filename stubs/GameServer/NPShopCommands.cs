// The stand-in server's newcomer (NP) shop (NPShopItemCtrl) over "npShop" of the state
// (data/npshop.json): the rows of the client's GameConfigNewPlayerShop, the full shop's discount
// (the client's newPlayerShopDiscount) and the buys so far by id.
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    private const int NP_SHOP_SOLD_OUT = 2721;    // chosen: the client reads no code, only sc != 0

    // NPShopItemCtrl.OnBuy (its NewPlayerShopBuyCmd): one buy of good "id" within its limit. The
    // full shop (type 1) charges its first cost at the discount, rounded up as the client shows it;
    // the half-month shop exchanges its whole cost list.
    [Command(22509)]
    private JObject NpShopBuy(JObject fields)
    {
        JObject shop = (JObject)state_["npShop"];
        JObject profile = Profile(fields);
        JToken good = shop["goods"].FirstOrDefault(g => (int)g["id"] == ((int?)fields["id"] ?? -1));
        if (profile == null || good == null)
        {
            return Status(BAD_FIELDS);
        }
        string id = (string)good["id"];
        JObject bought = (JObject)shop["bought"];
        if (((int?)bought[id] ?? 0) >= (int)good["limitCount"])
        {
            return Status(NP_SHOP_SOLD_OUT);
        }
        JToken cost = good["costInfo"];
        if ((int)good["type"] == 1)
        {
            cost = Items((int)cost[0]["type"], (int)System.Math.Ceiling((int)cost[0]["num"] * (double)shop["discount"]));
        }
        JObject answer = Pay(profile, new JObject { { "rewardInfo", good["rewardInfo"] }, { "costInfo", cost } }, () => bought[id] = ((int?)bought[id] ?? 0) + 1);
        if (answer["sc"] == null)
        {
            answer["shopInfo"] = new JArray { new JObject { { "id", good["id"] }, { "count", bought[id] } } };
        }
        return answer;
    }
}
