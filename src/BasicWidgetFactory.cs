/*
 * Gives callers one shared object through which dialogs, tips and effect panels are created. Each
 * method passes its arguments unchanged to a static Create method of the matching controller and
 * returns the GameObject it gets back. CreateBattleBrokenScreenPanel is the exception and returns
 * nothing. The factory keeps no state besides the shared instance, so how each widget is built and
 * shown is decided in those controllers.
 */
using UnityEngine;
using Base;
using BattleUI;

/// <summary>
/// 基本控件工厂
/// </summary>
public class BasicWidgetFactory 
{
    #region 内部模块
    private const string confirmDlgModuleName_ = "InnerCode.ConfirmDlg"; // 确认对话框：提示和确认对话框
    private const string lightTipModuleName_ = "Base.LightTipController"; // 轻提示：
    private const string weakTipModuleName_ = "Base.WeakTipController"; // 弱提示：
    private const string knapsackTipModuleName_ = "Base.KnapsackTipController"; // 背包物品提示：
    private const string playerInfoModuleName_ = "Base.PlayerInfoController"; // 角色信息：
    private const string heroPropModeleName_ = "Base.HeroPropWeakTipController"; // 角色属性弱提示：
    private const string rewardInfoModelName_ = "Base.RewardTipController"; 
	private const string robRewardTipController = "Base.RobRewardTipController"; 

    private const string eidolonExpTipModelName_ = "Base.EidolonExpTipController"; // 始祖精灵经验tip
    private const string battleValTipModelName_ = "Base.BattleValTipController"; // 战力提示
	private const string eidolonLotHintModelName_ = "Base.EidolonLotHintController";// 召唤精灵提示框
	private const string eidolonLevelUpModelName_ = "Base.EidolonLvEffectController";// 精灵升级效果
	private const string eidolonStepEffectName_ = "Base.EidolonStepEffectController";// 精灵眷属效果
	private const string eidolonStepMoveEffectName_ = "Base.EidolonStepMoveEffectController";// 精灵眷属移动效果
	private const string eidolonInfoName_ = "Base.EidolonInfoController";// 精灵信息详细显示
	private const string battleBrokenScreenPanel_ = "BattleUI.BattleBrokenScreenPanelController"; // 战斗破碎界面
    #endregion


    #region 构造方法
    /// <summary>
    /// The private constructor leaves GetInstance as the only way to obtain a factory.
    /// </summary>
    private BasicWidgetFactory(){ }
    #endregion


    #region 对外接口
    /// <summary>
    /// 获取控件工厂
    /// </summary>
    /// <returns>控件工厂</returns>
    public static BasicWidgetFactory GetInstance()
    { 
        // Created on the first call and reused afterwards; nothing in the class resets instance_.
        if (instance_==null)
        {
            instance_ = new BasicWidgetFactory();
        }
        return instance_;
    }

    /// <summary>
    /// 创建信息对话框
    /// </summary>
    /// <param name="text">text</param>
    /// <returns>对话框</returns>
    public GameObject CreateInfoDlg(string text)
    {
        // Three ConfirmDlg entry points: info with text only, info with a close callback, and
        // confirm with both a confirm and a close callback.
        return ConfirmDlg.CreateInfo(text);
    }

    public GameObject CreateInfoDlg(UIEventListener.VoidDelegate closeFun, string text)
    {
        return ConfirmDlg.CreateInfo(closeFun, text);
    }

    public GameObject CreateConfirmDlg(UIEventListener.VoidDelegate confirmFun, UIEventListener.VoidDelegate closeFun, string text)
    {
        return ConfirmDlg.CreateConfirm(confirmFun, closeFun, text);
    }

    /// <summary>
    /// 创建轻提示
    /// </summary>
    /// <param name="text">文本</param>
    /// <param name="point">位置</param>
    /// <returns>轻提示</returns>
    public GameObject CreateLightTip(string text, Vector3 point, int fontSize = 35)
    {
        // Only this overload takes a position, and fontSize is 35 when omitted; a call with just
        // the text binds to the one-argument overload below instead.
        return LightTipController.Create(text, point, fontSize);
    }
    /// <summary>
    /// 轻提示
    /// </summary>
    public GameObject CreateLightTip(string text)
    {
        return LightTipController.Create(text);
    }
    /// <summary>
    /// 创建弱提示
    /// </summary>
    public GameObject CreateWeakTip(string text, bool isShowImmediately = true)
    {
        // A call with only the text binds here, with isShowImmediately true, since no other
        // overload accepts a single string.
        return WeakTipController.Create(text, isShowImmediately);
    }
    /// <summary>
    /// 创建弱提示
    /// </summary>
    public GameObject CreateWeakTip(string text, Color colorVal)
    {
        // Color is a struct, so a null second argument cannot bind here and resolves to the
        // callback overload below.
        return WeakTipController.Create(text, colorVal);
    }

    /// <summary>
    /// 创建弱提示
    /// </summary>
    public GameObject CreateWeakTip(string text, SystemDelegate.GoDelegate callback)
    {

        return WeakTipController.Create(text, callback);
    }
    public GameObject CreateWeakTip(string text, SystemDelegate.GoDelegate callback , Color colorVal , bool isShowImmediately = true)
    {
        // The full form; leaving out the last argument shows the tip immediately, matching the
        // one-argument overload.
        return WeakTipController.Create(text, callback,colorVal, isShowImmediately);
    }
    /// <summary>
    /// 背包物品工具提示
    /// </summary>
    /// <param name="knapsackItem">物品</param>
    /// <param name="isCost">是否消耗</param>
    /// <returns>物品信息</returns>
    public GameObject CreateKnapsackTip(KnapsackItem knapsackItem, bool isCost = false, bool isShowImmediately = false)
    {
        // Unlike the weak tip overloads, isShowImmediately defaults to false here, and isCost is
        // false too.
        return KnapsackTipController.Create(knapsackItem, isCost, isShowImmediately);
    }

    /// <summary>
    /// 奖励提示框
    /// </summary>
    public GameObject CreateRewardTip(RewardInfo reward)
    {
        return RewardTipController.Create(reward);
    }

	/// <summary>
	/// 掠夺奖励提示框
	/// </summary>
	public GameObject CreateRobRewardTip(RewardInfo reward)
	{
		return RobRewardTipController.Create(reward);
	}

    /// <summary>
    /// 创建始祖精灵经验变化提示框
    /// </summary>
    /// <param name="expVal">始祖精灵经验值</param>
    /// <returns>始祖精灵经验变化弱提示</returns>
    public GameObject CreateEidolonExpTip(int expVal, int eidolonId, bool isShowImmediately = false)
    {
        // isShowImmediately defaults to false, as for the knapsack tip.
        return EidolonExpTipController.Create(expVal, eidolonId, isShowImmediately);
    }

    /// <summary>
    /// 创建角色属性弱提示
    /// </summary>
    /// <returns>角色属性弱提示</returns>
    public GameObject CreateHeroPropTip(string content, Transform parentTh = null, bool isIncrease = true)
    {
        // parentTh defaults to null and isIncrease to true; both reach HeroPropWeakTipController
        // unchanged.
        return HeroPropWeakTipController.Create(content, parentTh, isIncrease);
    }
   
    /// <summary>
    /// 战力提示
    /// </summary>
    public GameObject CreateBattleValTip(int oldVal, int newVal)
    {
        // Both the old and the new value are passed through as given.
        return BattleValTipController.Create(oldVal, newVal);
    }

	public GameObject CreateEidolonLotHintTip(JsonValue json)
    {
        // Takes the raw JsonValue and leaves reading it to EidolonLotHintController.
        return EidolonLotHintController.Create(json);
    }

    public GameObject CreateEisolonLeveUpTip(int level)
    {
        return EidolonLvEffectController.Create(level);
    }

	public GameObject CreateEidolonStepEffect(GameObject parent)
	{
		return EidolonStepEffectController.Create(parent);
	}

	public GameObject CreateEidolonStepMoveEffect(Transform from, Transform to)
	{
		// The two transforms are passed on in the same from, to order.
		return EidolonStepMoveEffectController.Create(from, to);
	}

	/// <summary>
	/// 创建精灵详细信息panel且visible为false
	/// </summary>
	public GameObject CreateEidolonInfoTip(int eidolonId, bool isTransition = false)
	{
		// isTransition defaults to false.
		return EidolonInfoController.Create(eidolonId, isTransition);
	}

   /// <summary>
    /// 创建战斗破碎界面
    /// </summary>
    /// <param name="name"></param>
    public void CreateBattleBrokenScreenPanel(string name)
    {
       // Returns nothing, unlike every other create method here, so the caller gets no handle to
       // the panel.
       BattleBrokenScreenPanelController.Create(name);
    }
	#endregion


	#region 成员变量
    /// <summary>
    /// Static, so every caller of GetInstance shares this one object.
    /// </summary>
    private static BasicWidgetFactory instance_ = null;				// 自身实例引用
	#endregion
}
