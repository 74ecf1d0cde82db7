/*
 * Reads how much of a currency the player holds from KnapsackManager, and shows a weak tip when a
 * currency falls short.
 */
using UnityEngine;
 
namespace Base
{
	public class Currency
	{ 
		public Currency(){ }
		
		//得到货币的当前数量
        public static int GetCurCurrencyNumFromType(int type)
        {
            return KnapsackManager.GetInstance().GetItemNum(type);
        }
        
        public static void CreateNoEnoughCurrencyTip(int type)
        {
        	bool isLinkJump = true;
        	// ITEM_TYPE_XX and ITEM_TYPE_DUIHUAN ask for a tip without a link jump, and every
        	// other type asks for one with a link jump.
        	switch(type)
        	{
        		case ItemDefine.ITEM_TYPE_XX:
        		case ItemDefine.ITEM_TYPE_DUIHUAN:
        			isLinkJump = false;
        			break;
        		default:
        			isLinkJump = true;
        			break;
        	}
			GuildCommonFunc.CreateWeakTipFromKey(GlobalConfig.GetKnapsackNotEnoughTip(type, isLinkJump));
        }
	} 
}
