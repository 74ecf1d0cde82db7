/*
 * Works out what recycling a fashion returns: the level-up costs paid to reach its current level,
 * plus the fashion itself as one item.
 */
using System.Collections.Generic;

namespace Base{ public class FashionRecycleRewardInfo
{
    private FashionConfig mConfig;
    private FashionData mData;

    private List<KnapsackItem> mReward = new List<KnapsackItem>();

    public FashionRecycleRewardInfo() { }

    public List<KnapsackItem> GetFashionRecycleReward(int fashionId) {
        mData = new FashionData ();
        mData.RefreshData (fashionId);
        mConfig = FashionManager.GetInstance ().GetFashionConfig (fashionId);
        CountFashionLevelReward ();
        return mReward;
    }

    private void CountFashionLevelReward(){
        int curLv = mData.GetFashionLv ();
        // Adds the costs of levels 2 through curLv, leaving out items of type 1002. At level 3
        // that is the costs of levels 2 and 3; at level 1 the loop adds nothing.
        for(int i=1;i<curLv;i++){
            FashionLevelConfig lvConfig = FashionManager.GetInstance().GetLvConfig(mConfig.GetType(),mConfig.GetQuality(),i+1);
            List<KnapsackItem> items = lvConfig.GetCostInfo();
            foreach(KnapsackItem item in items){
                if (item.GetItemType() != 1002) {
                    mReward.Add(item);
                }
            }
        }

        // The fashion itself is appended last as a single item with count 1.
        KnapsackItem currentItem = KnapsackItem.Create (mConfig.GetId (), 1, 1);
        mReward.Add (currentItem);
    }
}} 
