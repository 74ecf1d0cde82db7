namespace Base
{
    public class ProtocalDefine
    {
        // 301 and 302 are the goods list and store order requests the shop panels send; the
        // offers gift numbers are chosen here (the first commit names them only).
        public enum PROTOCOL
        {
            REQUEST_Get_Goods = 301,
            REQUEST_STORE_ORDER = 302,
            GET_OFFERS_GIFT_INFO = 22510,
            BUY_OFFERS_GIFT = 22511,
        }
    }
}
