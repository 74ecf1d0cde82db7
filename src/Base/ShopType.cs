namespace Base
{
    /// <summary>
    /// The shops of EStoneController, sent to the server as "shopType".
    /// </summary>
    public enum ShopType
    {
        SHOP_EQSTONE = 1,
        SHOP_ARTIFACT = 2,
    }
}
