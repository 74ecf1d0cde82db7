/*
 * Data for one ranking or reward row; equal start and end ranks mean a single rank.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConsumptionRankInfo
{
    public int startRank;
    public int endRank;
    public int vip;
    public int consumptionDiamon;
    public string name;
    public List<KnapsackItem> Items;
}
