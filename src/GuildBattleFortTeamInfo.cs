/*
 * Plain data holder for a fort's position, id, lord society, occupy time and int-keyed defender
 * lists.
 */
using System.Collections.Generic;

public class GuildBattleFortTeamInfo
{
    public int X{get;set;}
    public int Y{get;set;}
    public int FortId{get;set;}
    public string LordSocietyId{get;set;}
    public int OccupyTime{get;set;}

    public Dictionary<int, List<int>> Defends = new Dictionary<int, List<int>>();
}
