/*
 * Throttles repeated guild actions, keyed by the delegate passed in. A singleton map stores, for
 * each delegate, the time it last ran; Call runs the action when it is new or when the interval
 * has passed, and otherwise shows a "too often" tip. Remove forgets one action, and Discard clears
 * the map and drops the singleton so the next GetInstance starts empty.
 */
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// 用于公会操作的limit,相同的操作规定在可操作时间间隔内只能执行一遍，需要传入操作间隔时间
    /// 构建这个单利类的原因在于，处理的这个操作必须是相同的存在对象才被视为相同的操作，比如将解散公会转移到公会增员上
    /// </summary>
    public class GuildOperatorLimit
    {
        private static GuildOperatorLimit mInstance = null;

        /// <summary>
        /// Keys are compared with delegate equality (same target and method), so two delegates made
        /// from the same method on the same object count as one action.
        /// </summary>
        Dictionary<SystemDelegate.VoidDelegate, long> mActMap;


        private GuildOperatorLimit()
        {
            mActMap = new Dictionary<SystemDelegate.VoidDelegate, long>();
        }
        public static GuildOperatorLimit GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new GuildOperatorLimit();
            }
            return mInstance;
        }
        /// <summary>
        /// 公会操作单利类
        /// </summary>
        /// <param name="actTodo">需要传入一个具体行为</param>
        /// <param name="intervalTime">可操作时间间隔</param>
        public void Call(SystemDelegate.VoidDelegate actTodo, long intervalTime)
        {
            // The first call runs at once and stores the current time.
            if (!mActMap.ContainsKey(actTodo))
            {
                mActMap.Add(actTodo, GameManager.GetInstance().GetCurrentTime());
                actTodo();
            }
            else
            {
                // Times use GetCurrentTime's units; e.g. interval 5 with a last run at 100 shows
                // the tip at 103 and runs again at 105.
                if (GameManager.GetInstance().GetCurrentTime() - mActMap[actTodo] >= intervalTime)
                {
                    // The timestamp is updated before the action runs, so the interval counts from
                    // when the action started.
                    mActMap[actTodo] = GameManager.GetInstance().GetCurrentTime();
                    actTodo();
                }
                else
                {
                    GuildCommonFunc.CreateWeakTipFromKey(GuildLanguageString.GetInstance().tip_operator_to_ofter);
                }
            }
        }

        /// <summary>
        /// 移除具体行为
        /// </summary>
        public void Remove(SystemDelegate.VoidDelegate actTodo)
        {
            if (!mActMap.ContainsKey(actTodo))
            {
                return;
            }
            mActMap.Remove(actTodo);
        }

        public void Discard()
        {
            mActMap.Clear();
            // Clearing the static reference means a later GetInstance creates a new, empty
            // limiter.
            mInstance = null;
        }
    }
}
