using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The base's buildings: "player" logged in with two buildings in the profile's buildingInfo (b1, a
/// great hall with one function; b2, a forge), and the base scene's UnitViewManager with its plate
/// textures.
/// </summary>
internal static class UnitWorld
{
    public static UnitViewManager LogIn()
    {
        // The unit manager hears the profile's buildings as the player logs in.
        UnitManager.GetInstance();
        Player.LogIn();
        Assert.True(World.FramesUntil(() => UnitManager.GetInstance().GetUnitInfo("b2") != null));
        UnitViewManager units = new GameObject("Home").AddComponent<UnitViewManager>();
        units.canPutTexture = new Texture2D(1, 1);
        units.canNotPutTexture = new Texture2D(1, 1);
        return units;
    }

    public static UnitController Hall(out GameObject node)
    {
        node = new GameObject("node");
        node.transform.position = new Vector3(2, 0, 6);
        return UnitController.Create("b1", node);
    }
}

public class UnitTests
{
    // The hall (4 columns by 3 rows) is built from its view and config; a click selects it and, as
    // it has one function only, plays the click animation and navigates to that function.
    [Fact]
    public void APlacedUnitShowsItsBoxAndNameAndAClickEntersItsOnlyFunction()
    {
        UnitViewManager units = UnitWorld.LogIn();
        GameObject node;
        UnitController hall = UnitWorld.Hall(out node);
        Assert.Equal("b1", hall.name);
        Assert.Equal(node.transform.position, hall.transform.position);
        BoxCollider box = hall.GetComponent<BoxCollider>();
        Assert.Equal(new Vector3(4, 1, 3), box.size);
        // Even columns shift by half a cell less: 4/2 - 0.5 across, 3/2 = 1 deep.
        Assert.Equal(new Vector3(1.5f, 0, 1), box.center);
        Assert.Equal(new Vector3(1, 1, 0), hall.GetComponent<UnityEngine.AI.NavMeshObstacle>().size);
        Assert.Equal(new Vector3(1.5f, 0, 1), hall.transform.Find("Box").localPosition);
        Renderer plate = hall.transform.Find("Box/Down").GetComponent<Renderer>();
        Assert.Equal(new Vector3(4, 0.1f, 3), plate.transform.localScale);
        Assert.Same(units.canPutTexture, plate.material.mainTexture);
        Assert.Equal("Great Hall", Player.Text("b1/nameSite/unit_infoView_obj/view_lab"));
        Assert.False(hall.transform.Find("Flash").gameObject.activeSelf);

        int entered = 0;
        EventNotificationCenter.GetInstance().AddListener<int>("NavigationDataEvent", id => entered = id);
        hall.GetViewAction().OnSelect(hall);
        Assert.Equal(2f, box.size.y);
        Assert.True(hall.transform.Find("Flash").gameObject.activeSelf);
        Assert.Contains(AudioManager.GetInstance().GetComponents<AudioSource>(), s => s.clip != null && s.clip.name == "hall_select");
        Assert.True(World.FramesUntil(() => entered != 0));
        Assert.Equal(10003, entered);
        Assert.NotNull(hall.GetComponent<Animation>()["click"]);

        hall.UnSelected();
        Assert.Equal(1f, box.size.y);
        Assert.False(hall.transform.Find("Flash").gameObject.activeSelf);
        Assert.False(plate.gameObject.activeSelf);
    }

    // The forge's bottom panel is made under the main screen's bottom container, named after its
    // type, and waits for guides until shown.
    [Fact]
    public void AUnitsBottomPanelIsMadeOnTheMainScreen()
    {
        UnitWorld.LogIn();
        Assert.True(World.FramesUntil(() => Player.Shown("DragonMainScene/Container/BasePanel")));
        UnitUIModel panel = UnitUIModel.Create("b2");
        Assert.Same(BasePanelController.GetInstance().GetBottomContainer().transform, panel.transform.parent);
        Assert.Equal("bottom_panel_building_forge", panel.name);
        Assert.Equal("building_forge", panel.GetUnitType());
        Assert.NotNull(panel.GetComponent<GuidePause>());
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
    // runs a frame after the unit is made; the lock follows the navigation's answer, asked again on
    // an upgrade.
    [Fact]
    public void AUnitsCallbacksFireOnChangesAndItsLockFollowsTheAnswer()
    {
        UnitWorld.LogIn();
        bool open = false;
        EventNotificationCenter.GetInstance().AddListener<int, bool, SystemDelegate.BoolDelegate>("NavigationDataStoryEnoughEvent",
            (id, show, answer) => { if (id == 10003) answer(open); });
        GameObject node;
        UnitController hall = UnitWorld.Hall(out node);
        GameObject lockObj = GameObject.Find("b1/nameSite/unit_infoView_obj/view_lock");
        Assert.True(lockObj.activeSelf);
        open = true;
        EventNotificationCenter.GetInstance().Broadcast("upgrade_level");
        Assert.False(lockObj.activeSelf);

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
    // row by row with the config's row count as the stride; without a level limit the first unlock
    // level opens it.
    [Fact]
    public void ABuildingConfigReadsItsMapBottomUpAndItsUnlockLevels()
    {
        UnitWorld.LogIn();
        UnitConfig hall = UnitManager.GetInstance().GetUnitConfig("building_hall");
        Assert.Equal(new[] { 0, 1, 1 }, hall.GetMap()[0]);
        Assert.Equal(new[] { 1, 2, 3, 4 }, hall.GetCanPutList());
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
