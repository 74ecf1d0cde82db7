using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The base's buildings: "player" logs in with two buildings in the profile's buildingInfo (b1, a
/// great hall with one function, on node 0 of land 1; b2, a forge, on node 1), and the main screen
/// puts them on their lands.
/// </summary>
internal static class UnitWorld
{
    public const string LANDS = "DragonMainScene/Container/MainLands/";

    public static UnitController LogIn(string unitId)
    {
        Player.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown(LANDS + unitId)));
        return GameObject.Find(LANDS + unitId).GetComponent<UnitController>();
    }
}

public class UnitTests
{
    // The hall (4 columns by 3 rows) is built from its view and config on its node; a click selects
    // it and, as it has one (open) function only, plays the click animation and opens that function.
    [Fact]
    public void APlacedUnitShowsItsBoxAndNameAndAClickEntersItsOnlyFunction()
    {
        UnitController hall = UnitWorld.LogIn("b1");
        Assert.Equal(GameObject.Find(UnitWorld.LANDS + "Land1/Node0").transform.position, hall.transform.position);
        BoxCollider box = hall.GetComponent<BoxCollider>();
        Assert.Equal(new Vector3(4, 1, 3), box.size);
        // Even columns shift by half a cell less: 4/2 - 0.5 across, 3/2 = 1 deep.
        Assert.Equal(new Vector3(1.5f, 0, 1), box.center);
        Assert.Equal(new Vector3(1, 1, 0), hall.GetComponent<UnityEngine.AI.NavMeshObstacle>().size);
        Assert.Equal(new Vector3(1.5f, 0, 1), hall.transform.Find("Box").localPosition);
        Renderer plate = hall.transform.Find("Box/Down").GetComponent<Renderer>();
        Assert.Equal(new Vector3(4, 0.1f, 3), plate.transform.localScale);
        Assert.Same(UnitViewManager.GetInstance().canPutTexture, plate.material.mainTexture);
        Assert.Equal("Great Hall", Player.Text(UnitWorld.LANDS + "b1/nameSite/unit_infoView_obj/view_lab"));
        Assert.False(Player.Shown(UnitWorld.LANDS + "b1/nameSite/unit_infoView_obj/view_lock"));
        Assert.False(hall.transform.Find("Flash").gameObject.activeSelf);

        // The select sound lasts no longer than its (empty) clip: looked at before the next frame.
        hall.SendMessage("OnClick");
        Assert.Equal(2f, box.size.y);
        Assert.True(hall.transform.Find("Flash").gameObject.activeSelf);
        Assert.Contains(AudioManager.GetInstance().GetComponents<AudioSource>(), s => s.clip != null && s.clip.name == "hall_select");
        Assert.True(World.FramesUntil(() => Player.Shown("UIRoot/Camera2D/Anchor/VipPanel")));
        Assert.NotNull(hall.GetComponent<Animation>()["click"]);

        hall.UnSelected();
        Assert.Equal(1f, box.size.y);
        Assert.False(hall.transform.Find("Flash").gameObject.activeSelf);
        Assert.False(plate.gameObject.activeSelf);
    }

    // A click on the forge hides the main screen's default bottom panel for the forge's own, named
    // after its type, which waits for guides until shown; a reset brings the default one back.
    [Fact]
    public void AUnitsBottomPanelTakesTheDefaultOnesPlace()
    {
        UnitWorld.LogIn("b2");
        const string BOTTOM = "DragonMainScene/Container/BasePanel/BottomContainer/";
        Assert.True(Player.Shown(BOTTOM + "BottomBasePanel"));
        Player.Click(UnitWorld.LANDS + "b2");
        Assert.False(Player.Shown(BOTTOM + "BottomBasePanel"));
        UnitUIModel panel = GameObject.Find(BOTTOM + "bottom_panel_building_forge").GetComponent<UnitUIModel>();
        Assert.Equal("building_forge", panel.GetUnitType());
        Assert.NotNull(panel.GetComponent<GuidePause>());

        BasePanelController.GetInstance().ResetBottomPanel();
        World.Frames(1);
        Assert.True(Player.Shown(BOTTOM + "BottomBasePanel"));
        Assert.False(Player.Shown(BOTTOM + "bottom_panel_building_forge"));
    }

    // A model loaded by the character factory finds its mounts, plays its death sound from its die
    // effect, fades out and revives once.
    [Fact]
    public void AModelFindsItsMountsPlaysItsDeathSoundFadesAndRevives()
    {
        World.Fresh();
        new GameObject("GameManager").AddComponent<GameManager>();
        World.Frames(1);
        GameObject parent = new GameObject("Field");
        parent.transform.position = new Vector3(0, 2, 0);
        PlayerModel model = CharactorFactory.GetInstance().LoadCharactor(2, parent).GetComponent<PlayerModel>();
        Assert.Same(model.gameObject, model.GetMountObj("self"));
        Assert.Equal("Hit", model.GetMountObj("hit").name);
        Assert.Null(model.GetMountObj("back"));
        // Aimed at the model's own height.
        Assert.Equal(new Vector3(0, 2, 1), model.GetAttackPoint());
        Assert.Equal(1f, model.GetApDisToAgent());

        model.GetActivePair("die").SetActive(true);
        Assert.Contains(AudioManager.GetInstance().GetComponents<AudioSource>(), s => s.clip != null && s.clip.name == "common_death");
        model.CloseAllActiveObj();
        Assert.False(model.GetActivePair("die").activeSelf);

        model.DeadFade(true);
        Assert.False(model.gameObject.activeSelf);
        model.ReviveShow();
        Assert.True(model.gameObject.activeSelf);
        Assert.True(model.IsTriggerRevive());
        Assert.False(model.IsTriggerRevive());
    }

    // The state callback hears changes only; extra info is stored and announced; the built callback
    // runs a frame after the unit is made.
    [Fact]
    public void AUnitsCallbacksFireOnChanges()
    {
        UnitController hall = UnitWorld.LogIn("b1");
        List<int> states = new List<int>();
        int built = 0, extras = 0;
        hall.AddStateChangeDele(s => states.Add(s));
        hall.AddBuildingDele(() => built++);
        hall.AddChangeUnitExtraDele(() => extras++);
        World.Frames(2);
        Assert.Equal(1, built);
        hall.SetRewardState(RewardState.empty);
        hall.SetRewardState((RewardState)1);
        hall.SetRewardState((RewardState)1);
        Assert.Equal(new[] { 1 }, states);
        Assert.Equal((RewardState)1, hall.GetRewardState());
        hall.SetUnitExtraInfo(JsonUtility.ToObjectFromJS("{\"name\": \"Home\"}"));
        Assert.Equal(1, extras);
        Assert.Equal("Home", hall.GetUnitInfo().GetExtraName());
    }

    // A building's map rows are read bottom-up: the free cells of the last row come first, numbered
    // row by row with the config's column count as the stride; without a level limit the first unlock
    // level opens it.
    [Fact]
    public void ABuildingConfigReadsItsMapBottomUpAndItsUnlockLevels()
    {
        Player.LogIn();
        UnitConfig hall = UnitManager.GetInstance().GetUnitConfig("building_hall");
        Assert.Equal(new[] { 0, 1, 1 }, hall.GetMap()[0]);
        Assert.Equal(new[] { 1, 2, 4, 5 }, hall.GetCanPutList());
        Assert.Equal(1, hall.GetInitUnLockLevel());
        Assert.Equal(1, hall.GetNumByLv(1));
        Assert.Equal(0, hall.GetNumByLv(2));
        UnitConfig forge = UnitManager.GetInstance().GetUnitConfig("building_forge");
        Assert.Equal(new[] { 1, 2 }, forge.GetFunctionInfo());
        Assert.True(forge.GetIsOpen());
        Assert.Null(UnitManager.GetInstance().GetUnitConfig("building_none"));
    }

    // The camera fade darkens over 0.8 s and clears again; without its fade texture it is black.
    [Fact]
    public void TheCameraFadeDarkensAndClears()
    {
        World.Fresh();
        new GameObject("GameManager").AddComponent<GameManager>();
        World.Frames(1);
        UnitCameraFade fade = UnitCameraFade.Create();
        fade.Init("none");
        World.Frames(8);
        Assert.Equal(0.5f, Alpha(fade), 3);
        World.Frames(10);
        Assert.Equal(1f, Alpha(fade));
        fade.fadeOut();
        World.Frames(20);
        Assert.Equal(0f, Alpha(fade));
        fade.DestroyMe();
        World.Frames(1);
        Assert.True(fade == null);
    }

    // The engine's GUI pass draws the fade in its colour.
    private static float Alpha(UnitCameraFade fade)
    {
        fade.SendMessage("OnGUI");
        return GUI.color.a;
    }
}
