/*
 * Wraps a UIEndlessList so that each scrolled entry can hold several items. With fewer than two
 * items per row it forwards straight to the list. Otherwise the list scrolls row objects cloned
 * from a template UIGrid, and OnBuildInObjInit fills each row with item children and maps each
 * child to a flat item index for the caller's delegate. When every entry fits in the list's build
 * count, Refresh walks fewContainer directly instead of asking the list to update. Init must run
 * before Refresh does anything, and RefreshTotalCount recomputes the entry count after the data
 * size changes.
 */
using UnityEngine;


namespace Base
{
    //多列EndlessList
    public class UIMultiEndlessList
    {
        private LSharpBehavior mBehavior;
        private UIEndlessList mEndlessList;
        private UIGrid mMultiEndlessPreGrid;
        private int mSubItemCount; //每个buildin预设接收多少个item的数量
        /// <summary>
        /// The number of entries the UIEndlessList scrolls: the item count in the single-item path,
        /// the row count otherwise.
        /// </summary>
        private int mTotalBuildinCount;
        private int mTotalCount;

        private SystemDelegate.InitItemDelegate mInitSingleItem;
        private GameObject mPreItem;
        private GameObject mTempGo;
        private bool mIsEndlessListInited;

        //初始化变量
        private Vector2 mStartClipOffset;
        private Vector3 mStartPos;
        /// <summary>
        /// True when all entries fit within buildCount. Refresh then reinitialises fewContainer's
        /// children instead of calling UpdateItem.
        /// </summary>
        private bool mIsUseGrid;


        public UIMultiEndlessList(UIEndlessList list, UIGrid rowGrid, int rowCount = 1)
        {
            mIsEndlessListInited = false;
            mIsUseGrid = false;
            mEndlessList = list;
            mMultiEndlessPreGrid = rowGrid;
            // The template row is hidden; the endless list clones it for each row.
            mMultiEndlessPreGrid.gameObject.SetActive(false);
            mSubItemCount = rowCount;
        }

        public UIMultiEndlessList(LSharpBehavior behavior, int rowCount = 1, string key = "common_standitem")
        {
            mBehavior = behavior;
            mIsEndlessListInited = false;
            mIsUseGrid = false;
            // The list's control name is built from the key, so a different key selects another
            // list in the same behavior; the row template's name is fixed.
            mEndlessList = mBehavior.GetCtrl(key + "_multiendlesslist").GetComponent<UIEndlessList>();
            mMultiEndlessPreGrid = mBehavior.GetGrid("common_standpremultiitem_grid");
            mMultiEndlessPreGrid.gameObject.SetActive(false);
            mSubItemCount = rowCount;
        }

        public void Init(SystemDelegate.InitItemDelegate onInitItem, int totalCount, GameObject preBuildObj)
        {
            mInitSingleItem = onInitItem;
            // A rowCount of 0 or 1 takes the single-item path, where the caller's delegate and
            // template go to the list unchanged.
            if (mSubItemCount < 2)
            {
                mEndlessList.Init(onInitItem, totalCount, preBuildObj);
                mTotalCount = totalCount;
                mTotalBuildinCount = totalCount;
                if (totalCount <= mEndlessList.buildCount)
                {
                    mIsUseGrid = true;
                }
                if (mEndlessList.scrollView.movement == UIScrollView.Movement.Horizontal)
                {
                    // The container used for few items lines up along the scroll direction.
                    mEndlessList.fewContainer.arrangement = UIGrid.Arrangement.Horizontal;
                }
                
                else if (mEndlessList.scrollView.movement == UIScrollView.Movement.Vertical)
                {
                    mEndlessList.fewContainer.arrangement = UIGrid.Arrangement.Vertical;
                }
            }
            else
            {

                mTotalBuildinCount = GetNeedRowCount(mSubItemCount, totalCount);
                mPreItem = preBuildObj;
                mTotalCount = totalCount;
                // A row's grid is laid out across the scroll direction: vertical scrolling gives
                // horizontal rows, and horizontal scrolling gives vertical columns.
                if (mEndlessList.scrollView.movement == UIScrollView.Movement.Horizontal)
                {
                    mMultiEndlessPreGrid.arrangement = UIGrid.Arrangement.Vertical;
                }
                else if (mEndlessList.scrollView.movement == UIScrollView.Movement.Vertical)
                {
                    mMultiEndlessPreGrid.arrangement = UIGrid.Arrangement.Horizontal;
                }
                mEndlessList.Init(OnBuildInObjInit, mTotalBuildinCount, mMultiEndlessPreGrid.gameObject);
                if (mTotalBuildinCount <= mEndlessList.buildCount)
                {
                    mIsUseGrid = true;
                }
            }

            // The clip offset and scroll position are captured after the list has been
            // initialised.
            mStartClipOffset = mEndlessList.scrollView.panel.clipOffset;
            mStartPos = mEndlessList.scrollView.gameObject.transform.localPosition;

            mIsEndlessListInited = true;
        }


        public void RefreshTotalCount(int newValue)
        {
            mTotalCount = newValue;
            // The two paths count entries differently, so the entry count is recomputed before the
            // list repositions.
            mTotalBuildinCount = mSubItemCount < 2 ? mTotalCount : GetNeedRowCount(mSubItemCount, mTotalCount);
            mEndlessList.Reposition(mTotalBuildinCount);
        }



        private void OnBuildInObjInit(GameObject go, int realIndex)
        {
            // Rows before the last are full and the last row gets the remainder. With 10 items and
            // 3 per row there are 4 rows, and row 3 holds 10 % 3 = 1 item.
            int curRowChildCount = realIndex < mTotalBuildinCount - 1 ? mSubItemCount : mTotalCount % mSubItemCount;
            int objChildCount = go.transform.childCount;
            go.name = go.name.Replace("(Clone)", string.Empty);
            for (int i = 0; i < curRowChildCount; i++)
            {

                // Missing children are cloned from the item template and existing ones are reused,
                // so a row object keeps its children between scrolls.
                if (objChildCount - 1 < i)
                {
                    GameObject childCtrl = NGUITools.AddChild(go, mPreItem);
                    childCtrl.name = mPreItem.gameObject.name + realIndex;
                    childCtrl.SetActive(true);
                    mInitSingleItem(childCtrl, GetRealCount(i, realIndex));
                }
                else
                {
                    GameObject childCtrl = go.transform.GetChild(i).gameObject;
                    childCtrl.SetActive(true);
                    go.name = mPreItem.gameObject.name + realIndex;
                    mInitSingleItem(childCtrl, GetRealCount(i, realIndex));
                }
            }

            // Children beyond this row's count are kept but hidden; for example, the two spare
            // cells of a last row that holds one item.
            for (int i = curRowChildCount; i < objChildCount; i++)
            {
                go.transform.GetChild(i).gameObject.SetActive(false);
            }

            var curGrid = go.GetComponent<UIGrid>();
            if (curGrid != null)
            {
                curGrid.Reposition();
            }
        }

        private int GetNeedRowCount(int subCount, int totalCount)
        {
            // Integer division plus one, so 10 items at 3 per row gives 3 + 1 = 4 rows.
            return totalCount / subCount + 1;
        }

        private int GetRealCount(int buildinIndex, int row)
        {
            // Gives the flat item index from row and column. Row 2, column 1 at 3 per row gives 2
            // × 3 + 1 = 7.
            return row * mSubItemCount + buildinIndex;
        }


        public UIEndlessList endlessList
        {
            get
            {
                return mEndlessList;
            }
        }

        public UIGrid subItemGrid
        {
            get
            {
                return mMultiEndlessPreGrid;
            }
        }

        public GameObject gameObject
        {
            get
            {
                return mEndlessList.gameObject;
            }
        }

        public bool isInited
        {
            get
            {
                return mIsEndlessListInited;
            }
        }

        public void Refresh(bool isTurnToStartPos = false)
        {
            if (mIsEndlessListInited)
            {
                // Returning to the start position only goes through the endless list; in grid mode
                // the call falls through to the per-child refresh below.
                if (isTurnToStartPos && !mIsUseGrid)
                {
                    mEndlessList.Reposition(mTotalBuildinCount);
                    return;
                }

                if (!mIsUseGrid)
                {
                    mEndlessList.UpdateItem();
                }
                else
                {
                    // Each child's index comes from the list. Multi-item rows go back through
                    // OnBuildInObjInit to refill their children.
                    foreach (Transform tf in mEndlessList.fewContainer.transform) {
                        var realIndex = mEndlessList.GetItemIndex(tf);
                        if (mSubItemCount < 2)
                        {
                            mInitSingleItem(tf.gameObject, realIndex);
                        }
                        else
                        {
                            OnBuildInObjInit(tf.gameObject, realIndex);
                        }
                    }
                }
            }
        }
    }
}
