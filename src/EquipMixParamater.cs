using UnityEngine;

/// <summary>
/// 装备界面的一些参数
/// </summary>
public class EquipMixParamater
{
    /// <summary>
    /// 装备栏边界最小间隔
    /// </summary>
    public const int min_equipment_border = 32;

    /// <summary>
    /// 一行显示的装备个数
    /// </summary>
    public const int equipment_one_line_num = 4;
}
