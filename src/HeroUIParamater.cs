using UnityEngine;

/// <summary>
/// 装备界面的一些参数
/// </summary>
public class HeroUIParamater
{
    /// <summary>
    /// 装备栏边界最小间隔
    /// </summary>
    public const int min_equipment_border = 40;

    /// <summary>
    /// 一行显示的装备个数
    /// </summary>
    public const int equipment_one_line_num = 4;

    /// <summary>
    /// 装备栏最小列数
    /// </summary>
    public const int min_equipment_colCount = 10;
}
