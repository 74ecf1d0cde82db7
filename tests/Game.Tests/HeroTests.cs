using UnityEngine;
using Xunit;

/// <summary>
/// The program started as the host starts it, and "player" logged into area 1 through the login
/// screen: the game profile reaches the managers through "fetch_player_info".
/// </summary>
internal static class HeroWorld
{
    public static void LogIn()
    {
        Player.LogIn();
        // The managers load their configs a few frames each before the profile reaches them.
        Assert.True(World.FramesUntil(() => HeroManager.GetInstance().GetHeroInfo() != null, 2000));
    }
}

public class HeroTests
{
    [Fact]
    public void HeroDataComesFromTheServer()
    {
        HeroWorld.LogIn();
        HeroManager heroes = HeroManager.GetInstance();
        HeroInfo hero = heroes.GetHeroInfo();
        Assert.Equal(1, hero.GetLevel());
        Assert.Equal(100, heroes.GetHeroLevelExp(1, 2));

        // The worn weapon (suit slot 1) with its step, suit and fusion configs.
        HeroEquipmentInfo weapon = heroes.GetEquipmentInfoById(hero.GetCharactorId())[1];
        Assert.Equal(3, weapon.GetUpgradeLevel());
        Assert.Equal(30, weapon.GetEquipmentStepConfig().propVal);
        Assert.Equal(5, weapon.GetSuitConfig().GetMaxStar());
        Assert.Equal(60, heroes.GetEquipmentStepByKey(101, 2).propVal);
        Assert.Null(heroes.GetFusionConfig(101, 1));
        Assert.Equal(50, heroes.GetFusionConfig(101, 2).GetFunsionCostInfo().GetCostItems()[0].GetNum());
    }
}
