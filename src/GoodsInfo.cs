/*
 * Holds one shop goods entry that Init fills from JSON, with getters for each value. Setters exist
 * for the gift amount, the remaining days and the bought id list, and Init never sets the last
 * two. Create it with the empty constructor and then call Init; until then the fields keep their
 * defaults.
 */
using System.Collections.Generic;
using LitJson;
using SimpleFramework;

public class GoodsInfo
{
    public GoodsInfo()
    { }

    /// <summary>
    /// itemName, rmbPrice and thPrice are read only when their key is not null; otherwise the field
    /// keeps its current value, which is null or 0 on a fresh object. Every other key is read
    /// without that check.
    /// </summary>
    public void Init(JsonValue jsonData)
    {
        this.id_ = jsonData.Get("id").GetInt();
        this.name_ = jsonData.Get("name").GetString();
        if(!jsonData.Get("itemName").IsNull())
        {
            this.itemName_ = jsonData.Get("itemName").GetString();
        }
        this.desc_ = jsonData.Get("desc").GetString();
        this.price_ = jsonData.Get("price").GetFloat();
        if(!jsonData.Get("rmbPrice").IsNull())
        {
            this.rmbPrice_ = jsonData.Get("rmbPrice").GetFloat();
        }

        if (!jsonData.Get("thPrice").IsNull())
        {
            this.thPrice_ = jsonData.Get("thPrice").GetFloat();
        }

        this.normalPrice = jsonData.Get("normalPrice").GetInt();
        this.buyTimes = jsonData.Get("buyTimes").GetInt();
        this.money_ = jsonData.Get("money").GetInt();
        this.moneyGift_ = jsonData.Get("moneyGift").GetInt();
        this.type_ = jsonData.Get("type").GetInt();
        this.icon_ = jsonData.Get("icon").GetInt();
        this.iapId_ = jsonData.Get("iapId").GetString();
        this.localIap_ = jsonData.Get("localIap").GetString();
        
    }

    public int GetID()
    {
        return this.id_;
    }

    public string GetName()
    {
        return this.name_;
    }

    public string GetItemName()
    {
        return this.itemName_;
    }

    public string GetDesc()
    {
        return this.desc_;
    }

    public float GetPrice()
    {
        return this.price_;
    }

    public float GetRMBPrice()
    {
        return this.rmbPrice_;
    }

    public float GetTHPrice()
    {
        return this.thPrice_;
    }

    public int GetMoney()
    {
        return this.money_;
    }

    public int GetMoneyGift()
    {
        return this.moneyGift_;
    }

    public void SetMoneyGift(int moneyGift)
    {
        this.moneyGift_ = moneyGift;
    }

    /// <summary>
    /// This hides object.GetType(), so through a GoodsInfo-typed reference GetType() returns the
    /// int goods type rather than a System.Type.
    /// </summary>
    public int GetType()
    {
        return this.type_;
    }

    public int GetIcon()
    {
        return this.icon_;
    }

    public string GetIapId()
    {
        return this.iapId_;
    }

    public void SetRemainDay(int day)
    {
        this.remainDay_ = day;
    }

    public int GetRemainDay()
    {
        return this.remainDay_;
    }

    public int GetBuyTimes()
    {
        return this.buyTimes;
    }

    public int GetNormalPrice()
    {
        return this.normalPrice;
    }

    public string GetLocalIap()
    {
        return this.localIap_;
    }

    /// <summary>
    /// Stores the caller's list reference instead of copying or appending to it, so later changes
    /// to that list show here, and passing null makes GetBoughtGoodIds return null.
    /// </summary>
    public void SetBoughtGoodIds(List<int> bought)
    {
        this.boughtGoodIds_ = bought;
    }

    public List<int> GetBoughtGoodIds()
    {
        return this.boughtGoodIds_;
    }

    private int id_;
    private string name_;
    private string itemName_;
    private string desc_;
    private float price_;
    private float rmbPrice_;
    private float thPrice_;
    private int money_;
    private int moneyGift_;
    private int type_;
    private int icon_;
    private string iapId_;
    private int remainDay_;
    private string localIap_;
    private int normalPrice;
    private int buyTimes;

    // 调用SetBoughtGoodIds往该宝箱列表里添加已经购买的宝箱id
    // 调用GetBoughtGoodIds获取已经购买宝箱id的列表
    private List<int> boughtGoodIds_ = new List<int>();
}
