/*
 * Exercises the turn-based battle in two ways. Two flows go from a new login or the friend chat
 * through a server-supplied battle to its win panel and back to the main screen. The other tests
 * build a field by hand with OpenBattle and AddFighter, then drive skill players, the battle
 * camera, drops, props, effects and the scene director on the frame loop. Results are read through
 * EventNotificationCenter listeners, Animator parameters and transforms. A destroyed Unity object
 * is checked with == null, which Unity's overloaded equality makes true after destruction.
 */
using System.Collections.Generic;
using TBBattle.Skill;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// The main screen's base panel; seeing it shown marks the return from a battle.
    /// </summary>
    private const string MAIN = "DragonMainScene/Container/BasePanel";

    /// <summary>
    /// Parses JSON text with the game's JsonUtility into the JsonValue that the battle classes
    /// take.
    /// </summary>
    private static JsonValue Json(string text)
    {
        return JsonUtility.ToObjectFromJS(text);
    }

    // The program started, a battle's data in the battle context, and its field built from the battle
    // view, with no battle playing on it.
    private static TBDPlayerModel OpenBattle(string battleData)
    {
        World.Fresh();
        new GameObject("GameManager").AddComponent<GameManager>();
        TBBattleContext.GetInstance().Init(Json(battleData));
        return AssetBundleLoad.Instance.CreateGameObject("BattleField").GetComponent<TBDPlayerModel>();
    }

    private static TBDViewAgent AddFighter(TBDPlayerModel field, string agent)
    {
        // Each fighter gets its own hero model instance; the agent JSON gives id, side (isAttack),
        // slot (pos) and hp, and the field positions the fighter from them.
        PlayerModel hero = AssetBundleLoad.Instance.CreateGameObject("Battle/Hero").GetComponent<PlayerModel>();
        return field.CreateViewAgent(new AgentProxy(Json(agent)), hero);
    }

    private static TBDSkillPlayer Skill(string name)
    {
        // Loads a skill prefab from Battle/ and returns its TBDSkillPlayer component for DoAttack.
        return AssetBundleLoad.Instance.LoadObject<GameObject>("Battle/" + name, ".prefab").GetComponent<TBDSkillPlayer>();
    }

    /// <summary>
    /// Static, so the argument-less End coroutine can report that it ran; tests check it after
    /// handing End to the field.
    /// </summary>
    private static bool ended_;

    /// <summary>
    /// Sets the flag on its first step and finishes at once; it serves both as a finish handler and
    /// as a start-battle handler's coroutine.
    /// </summary>
    private static System.Collections.IEnumerator End()
    {
        ended_ = true;
        yield break;
    }

    // A new role's first entry tells the story; its skip plays the guide battle (the data's rounds:
    // fighters, each skill event to its hit, the fallen) to the scene handler's win panel, whose
    // confirm goes back to the main screen, where the story does not start again.
    [Fact]
    public void ANewRolesFirstEntryTellsTheStoryThenPlaysTheGuideBattleAndComesBack()
    {
        LoginScreen.Start();
        // Registering abcdef and then creating the role Hero makes the following entry this role's
        // first.
        LoginTests.Register("abcdef");
        LoginScreen.Click(LoginScreen.PANELS + "LoginPanel/Account/StartBtn");
        LoginScreen.Input(LoginScreen.PANELS + "ProfileCreatePanel/NameInput", "Hero");
        LoginScreen.Click(LoginScreen.PANELS + "ProfileCreatePanel/CreateBtn");
        // The story panel is awaited before its text is checked, and skip is clicked only after
        // the first line shows.
        Assert.True(World.FramesUntil(() => Player.Shown("GuideStoryBlackPanel/skipBtn")));
        Assert.True(World.FramesUntil(() => Player.Text("GuideStoryBlackPanel/content_Label") == "Long ago, dragons and people shared the land in peace."));
        Player.Click("GuideStoryBlackPanel/skipBtn");
        // The main screen is still hidden right after skipping, because the guide battle runs
        // first.
        Assert.False(Player.Shown(MAIN));
        // Waiting for agent 12 ensures the fighters from the guide data exist before they are
        // read.
        Assert.True(World.FramesUntil(() => TBDPlayerModel.GetInstance().GetViewAgent(12) != null));
        TBDPlayerModel field = TBDPlayerModel.GetInstance();
        // Mid-battle values from the guide data's rounds: agent 1 at 460 hp, and agent 11 already
        // dead with its die flag set.
        Assert.Equal(460, field.GetViewAgent(1).GetAgentInfo().GetHp());
        Assert.True(field.GetViewAgent(11).GetAgentInfo().IsDead());
        Assert.True(field.GetViewAgent(11).GetAnimAgent().GetAnimator().GetBool("die"));

        Assert.True(World.FramesUntil(() => Player.Shown("HeroStoryWinPanel")));
        // By the time the win panel shows, agent 2 is at 710 hp and agent 12 has fallen as well.
        Assert.Equal(710, field.GetViewAgent(2).GetAgentInfo().GetHp());
        Assert.True(field.GetViewAgent(12).GetAgentInfo().IsDead());
        Player.Click("HeroStoryWinPanel/confirm_btn");
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN)));
        // The field is destroyed on the way back, so Unity's equality reads it as null.
        Assert.True(field == null);
        // Five more frames confirm that the story does not start again once the main screen is up.
        World.Frames(5);
        Assert.False(Player.Shown("GuideStoryBlackPanel"));
    }

    // A friend's fight button in the chat pane: the server fights the player's team against the
    // friend's, the battle plays to the win panel, and its confirm goes back to the main screen with
    // the chat panel open again on its friend page.
    [Fact]
    public void AFriendBattlePlaysTheServersFightAndReopensTheChat()
    {
        Player.LogIn();
        Player.ClickMain("RightList/List/RightTable/10006");
        const string PAGE = "FriendChatPanel/content_pos/friendChatPanel_friend/";
        Assert.True(World.FramesUntil(() => Player.Shown(PAGE + "left_part/contact_grid/10002")));
        Player.Click(PAGE + "left_part/contact_grid/10002");
        Assert.Equal("Fight", Player.Text(PAGE + "right_part/hasContacts/fightBtn/fightBtnLabel"));
        Player.Click(PAGE + "right_part/hasContacts/fightBtn");
        // The field instance may not exist yet when the wait starts, so it is null-checked before
        // agent 11 is asked for.
        Assert.True(World.FramesUntil(() => TBDPlayerModel.GetInstance() != null && TBDPlayerModel.GetInstance().GetViewAgent(11) != null));
        Assert.False(Player.Shown("FriendChatPanel"));
        TBDPlayerModel field = TBDPlayerModel.GetInstance();
        // The context records this battle as a friend battle.
        Assert.Equal(TBBattleType.friendsPlayBattle, TBBattleContext.GetInstance().GetBattleType());
        Assert.True(World.FramesUntil(() => Player.Shown("HeroStoryWinPanel")));
        Assert.True(field.GetViewAgent(11).GetAgentInfo().IsDead());
        // Agent 11 falls and agent 1 ends at 20 hp, as the server's fight decided.
        Assert.Equal(20, field.GetViewAgent(1).GetAgentInfo().GetHp());
        Player.Click("HeroStoryWinPanel/confirm_btn");
        // After confirm, both the main screen and the chat panel must be shown, and the contact
        // list must fill again.
        Assert.True(World.FramesUntil(() => Player.Shown(MAIN) && Player.Shown("FriendChatPanel")));
        Assert.True(World.FramesUntil(() => Player.Shown(PAGE + "left_part/contact_grid/10002")));
    }

    [Fact]
    public void ASkillRunsToItsTargetHitsItAndRunsBackOnTheFrameLoop()
    {
        TBDPlayerModel field = OpenBattle("{\"battleType\": 1, \"speedRate\": 2, \"battleInfo\": {\"round\": 1}}");
        Assert.Equal(2f, TBBattleContext.GetInstance().GetSpeedRate());
        TBDViewAgent hero = AddFighter(field, "{\"id\": 1, \"isAttack\": true, \"pos\": 0, \"hp\": 100}");
        TBDViewAgent foe = AddFighter(field, "{\"id\": 2, \"isAttack\": false, \"pos\": 0, \"hp\": 50}");
        // Slot 0 of the attacking side stands at z -5, and the defender's attack point is at z 4.
        Assert.Equal(new Vector3(0, 0, -5), hero.moveObj.transform.position);
        Assert.Equal(new Vector3(0, 0, 4), foe.GetAttackPoint());

        List<TBEventInfo> hits = new List<TBEventInfo>();
        // Hits come in through the UI cast event, while the hurt event and the completion callback
        // are captured separately, so the test can check that the same skill event passes through
        // all three.
        EventNotificationCenter.GetInstance().AddListener<TBSkillEvent, TBEventInfo>("SKILL_CAST_UI_EVENT", (e, info) => hits.Add(info));
        TBSkillEvent hurt = null;
        EventNotificationCenter.GetInstance().AddListener<TBSkillEvent>("HURT_SKILL_EVENT", e => hurt = e);
        TBSkillEvent done = null;
        TBSkillEvent skillEvent = TBSkillEvent.GetSkillEventByJson(Json("{\"target\": 2, \"hpOffset\": -30, \"isCrit\": true}"));
        // DoAttack starts the skill player on the hero; the callback added next receives the skill
        // event when the player ends.
        TBDSkillPlayer player = hero.DoAttack(skillEvent, Skill("SkillRunHit"));
        player.AddCompleteCallBack(e => done = e);

        // It runs to one unit before the target's attacked point, then the hit lands.
        Assert.True(World.FramesUntil(() => hits.Count == 1));
        // Worked position: the attack point at z 4, less one unit, gives z 3.
        Assert.Equal(new Vector3(0, 0, 3), hero.moveObj.transform.position);
        Assert.True(hero.GetAnimAgent().GetAnimator().GetBool("run"));
        Assert.Equal(-30, hits[0].hpOffset);
        Assert.Equal(2, hits[0].target);
        Assert.Same(skillEvent, hurt);
        // The whole -30 offset has been applied, so nothing is left to apply.
        Assert.Equal(0, player.GetRemainHpOffset());
        Assert.Equal("HitEffect", foe.GetMountEffectObj("hit").transform.GetChild(0).name);
        // The animator stays at speed 1 on unscaled time, while the context's speed rate is 2.
        Assert.Equal(1f, hero.GetAnimAgent().GetAnimator().speed);
        Assert.Equal(AnimatorUpdateMode.UnscaledTime, hero.GetAnimAgent().GetAnimator().updateMode);

        // Then it runs back, faces its team again and the player ends itself.
        Assert.True(World.FramesUntil(() => done != null));
        Assert.Same(skillEvent, done);
        Assert.Equal(new Vector3(0, 0, -5), hero.moveObj.transform.position);
        Assert.True(hero.GetAnimAgent().GetAnimator().GetBool("stand"));
        World.Frames(1);
        // One frame after completion the player object has been destroyed.
        Assert.True(player == null);
        // With no skill player left the battle's end handlers run.
        field.AddFinishGameDel(End);
        // StartCoroutine runs FinishGame up to its first yield at once, so ended_ can be asserted
        // right away.
        field.StartCoroutine(field.FinishGame());
        Assert.True(ended_);
    }

    [Fact]
    public void AComboSkillPlaysOneItemPerComboCallbackAfterItsStepsAndEndsAfterTheLast()
    {
        // Even with empty battle data, the field still builds and places fighters.
        TBDPlayerModel field = OpenBattle("{}");
        TBDViewAgent hero = AddFighter(field, "{\"id\": 1, \"isAttack\": true, \"pos\": 4, \"hp\": 100}");
        AddFighter(field, "{\"id\": 2, \"isAttack\": false, \"pos\": 0, \"hp\": 50}");
        // Slot 4 is column 1 of the back row: 3.5 across and 4 back from the anchor at z -5.
        Vector3 home = new Vector3(3.5f, 0, -1);
        Assert.Equal(home, hero.moveObj.transform.position);
        List<int> hits = new List<int>();
        EventNotificationCenter.GetInstance().AddListener<TBSkillEvent, TBEventInfo>("SKILL_CAST_UI_EVENT", (e, info) => hits.Add(info.hpOffset));
        // comboCount 2 with extra entries "0" and "1": the listener sees -10 and then -20, one per
        // combo callback, and never the top-level -30.
        TBSkillEvent skillEvent = TBSkillEvent.GetSkillEventByJson(Json("{\"target\": 2, \"hpOffset\": -30, \"comboCount\": 2, " +
            "\"extra\": {\"0\": {\"target\": 2, \"hpOffset\": -10}, \"1\": {\"target\": 2, \"hpOffset\": -20}}}"));
        TBDSkillPlayer player = hero.DoAttack(skillEvent, Skill("SkillCombo"));
        // The combo player adds its condition parameter to the hero's animator.
        Assert.Contains(hero.GetAnimAgent().GetAnimator().parameters, p => p.name == TBDComboSkillPlayer.COMBO_CONDITION);

        // It runs to its team's anchor, then holds the delayed effect until the model revives.
        World.Frames(6);
        // After six frames the hero stands at its team anchor, not at its home slot.
        Assert.Equal(new Vector3(0, 0, -5), hero.moveObj.transform.position);
        Transform mount = hero.GetMountEffectObj("hit").transform;
        // No effect is mounted until ReviveShow is called on the model; two frames after that call
        // the hit effect is present.
        Assert.Equal(0, mount.childCount);
        hero.GetModel().ReviveShow();
        World.Frames(2);
        Assert.Equal("HitEffect", mount.GetChild(0).name);
        // The flicker swaps the 3D camera for the flicker camera, then gives it back.
        Assert.True(World.FramesUntil(() => CameraManager.GetInstance().flickerCamera.enabled));
        Assert.False(CameraManager.GetInstance().camera3D.enabled);
        // Eight frames later the two cameras are back to their first state.
        World.Frames(8);
        Assert.False(CameraManager.GetInstance().flickerCamera.enabled);
        Assert.True(CameraManager.GetInstance().camera3D.enabled);

        // Each combo callback plays its item; the last one ends the skill, which runs back home.
        hero.GetModel().OnComboAttack(1);
        // Callback 1 plays only extra entry "0".
        World.Frames(1);
        Assert.Equal(new[] { -10 }, hits);
        hero.GetModel().OnComboAttack(2);
        // Callback 2 is the last of two, so it plays entry "1" and ends the player; the wait lasts
        // until the player is destroyed.
        Assert.True(World.FramesUntil(() => player == null));
        Assert.Equal(new[] { -10, -20 }, hits);
        Assert.Equal(Vector3.one * 1.5f, hero.GetPlayerObj().transform.localScale);
        Assert.Equal(home, hero.moveObj.transform.position);
        // A third callback after the end adds no hit.
        hero.GetModel().OnComboAttack(3);
        Assert.Equal(2, hits.Count);
    }

    [Fact]
    public void TheBattleFieldPreloadsItsSceneAndCameraTheCameraDragsAndTheAnimAgentDies()
    {
        // The UI camera's drag handlers are static: drop those of earlier tests' worlds.
        UICamera.onDrag = null;
        TBDPlayerModel field = OpenBattle("{}");
        GameObject env = AssetBundleLoad.Instance.GetSpecialObj("BattleEnv");
        Assert.Same(field.transform.Find("Scene"), env.transform.parent);
        BattleCameraController camera = field.transform.Find("Cameras/Main").GetComponent<BattleCameraController>();
        // The main camera gets its move path M0 to M2, a two-point look path and a Target object
        // to look at.
        Assert.Equal(new[] { "M0", "M1", "M2" }, System.Array.ConvertAll(camera.movePath, t => t.name));
        Assert.Equal(2, camera.lookPath.Length);
        Assert.Equal("Target", camera.lookTarget.name);

        int dragged = 0;
        EventNotificationCenter.GetInstance().AddListener("drag_battle_camera", () => dragged++);
        UICamera.onDrag(null, new Vector2(50, 0));
        // Worked drag: 50 px across gives a percentage of 0.05, so 1000 px spans the whole path,
        // and 2000 px clamps it at 1.
        Assert.Equal(0.05f, camera.percentage, 4);
        Assert.Equal(0, dragged);
        UICamera.onDrag(null, new Vector2(2000, 0));
        Assert.Equal(1f, camera.percentage);
        camera.SetDragEnabled(false);
        UICamera.onDrag(null, new Vector2(-500, 0));
        // With dragging disabled, the -500 px drag leaves the percentage at 1.
        Assert.Equal(1f, camera.percentage);
        // Over the three drags the listener fired twice, and not on the first 50 px drag.
        Assert.Equal(2, dragged);

        BattleAnimAgent anim = AddFighter(field, "{\"id\": 1, \"isAttack\": true, \"pos\": 0, \"hp\": 100}").GetAnimAgent();
        anim.EnableDeadSkill(true);
        anim.Triggle(TBBattleAnimTrigger.die.ToString());
        // Enabling the dead skill and triggering die set both animator bools.
        Assert.True(anim.GetAnimator().GetBool(BattleAnimAgent.ENABLE_DEAD_SKILL));
        Assert.True(anim.GetAnimator().GetBool("die"));
        // SetDieState jumps to the end of the die state, which reads as state die at normalized
        // time 1.
        anim.SetDieState();
        Assert.True(anim.GetAnimator().GetCurrentAnimatorStateInfo(0).IsName("die"));
        Assert.Equal(1f, anim.GetAnimator().GetCurrentAnimatorStateInfo(0).normalizedTime);

        // Leaving for another battle keeps the scene aside, hidden; leaving for the main scene drops it.
        HTSceneManager.GetInstance().LoadScene(new HTScene("ArenaScene"));
        // Loading ArenaScene detaches the environment and hides it, but keeps the object.
        Assert.Null(env.transform.parent);
        Assert.False(env.activeSelf);
        HTSceneManager.GetInstance().LoadScene(new HTScene("MainScene"));
        World.Frames(1);
        // Loading MainScene destroys the environment by the next frame.
        Assert.True(env == null);
    }

    [Fact]
    public void DropsAreServedPerRoundAndPropsShowRatesInPerMille()
    {
        // agentDropInfo is indexed by battle count: at count 0 only 70001 drops,
        // UpdateBattleCount(1) switches to 70002, and count 5 lies past both entries and finds
        // nothing.
        BattleDropManager drops = new BattleDropManager(Json("{\"agentDropInfo\": [{\"70001\": {\"itemId\": 1}}, {\"70002\": {\"itemId\": 2}}]}"));
        Assert.NotNull(drops.GetBattleDrop(70001));
        Assert.Null(drops.GetBattleDrop(70002));
        drops.UpdateBattleCount(1);
        Assert.Null(drops.GetBattleDrop(70001));
        Assert.NotNull(drops.GetBattleDrop(70002));
        // SetIsDrop(false) hides a drop even when the current round has one.
        drops.SetIsDrop(false);
        Assert.Null(drops.GetBattleDrop(70002));
        drops.SetIsDrop(true);
        drops.UpdateBattleCount(5);
        Assert.Null(drops.GetBattleDrop(70002));

        BattleProp prop = new BattleProp();
        prop.Init(Json("{\"attack\": 300, \"hp\": 0, \"crit\": 125, \"defyCrit\": 0, \"armor\": 0, \"hit\": 0, \"magicArmor\": 0, " +
            "\"dodge\": 0, \"speed\": 9, \"castHurtRate\": 0, \"hurtRate\": 0, \"PVPCastHurtRate\": 0, \"PVPHurtRate\": 0, \"level\": 3}"));
        // Only nonzero stats enter the prop map, in the JSON's order; level stays outside the map,
        // yet GetPropByKey still returns 3 for it.
        Assert.Equal(new[] { "attack", "crit", "speed" }, new List<string>(prop.GetPropMap().Keys).ToArray());
        // Rates are in per mille: crit 125 shows as 12.5%, while attack stays a plain 300.
        Assert.Equal("12.5%", BattleExtraProp.JudgeRate(prop.GetPropByEnum(BattlePropEnum.crit), "crit"));
        Assert.Equal("300", BattleExtraProp.JudgeRate(prop.GetPropByEnum(BattlePropEnum.attack), "attack"));
        Assert.Equal(3, prop.GetPropByKey("level"));
        BattleExtraProp extra = new BattleExtraProp();
        extra.InitProp(Json("{\"propType\": 5, \"propVal\": \"40\"}"), "propType", "propVal");
        extra.InitProp(Json("{\"propType\": 999, \"propVal\": \"1\"}"), "propType", "propVal");
        // propType 5 lands under crit with its string value "40", and type 999 adds nothing, which
        // leaves a single entry.
        Assert.Equal("40", extra.GetPropMap()["crit"]);
        Assert.Single(extra.GetPropMap());
    }

    [Fact]
    public void EffectsFadeDeadFightersFadeSpecialModelsAndEndSpentParticles()
    {
        World.Fresh();
        GameObject fighter = new GameObject("fighter");
        Renderer body = new GameObject("body").AddComponent<Renderer>();
        body.transform.parent = fighter.transform;
        // A shaderless material with a white _Color gives the fade a known alpha of 1 to start
        // from.
        body.sharedMaterial = new Material((Shader)null);
        body.sharedMaterial.SetColor("_Color", Color.white);
        AgentMaterialController fade = fighter.AddComponent<AgentMaterialController>();
        fade.Dead();
        World.Frames(10);
        // Ten frames after Dead() the renderer's alpha is at 0.5.
        Assert.Equal(0.5f, body.materials[0].color.a, 3);
        World.Frames(11);
        Assert.False(fighter.activeSelf);
        // By frame 21 the fighter is deactivated and its alpha is restored to 1.
        Assert.Equal(1f, body.materials[0].color.a);

        GameObject special = new GameObject("player70057");
        special.transform.parent = new GameObject("Agent").transform;
        new GameObject("Dummy007").transform.parent = special.transform;
        SpecialModelAlphaAnim alpha = special.AddComponent<SpecialModelAlphaAnim>();
        alpha.animator = special.AddComponent<Animator>();
        alpha.renderers = new[] { body };
        alpha.animator.Play("70057_anim_attack", 0, 0.7f);
        World.Frames(1);
        // Playing the attack state at 0.7 normalized time gives alpha 0.6 one frame later; after
        // the switch to stand, twelve frames bring it back to 1.
        Assert.Equal(0.6f, body.material.color.a, 3);
        alpha.animator.Play("stand");
        World.Frames(12);
        Assert.Equal(1f, body.material.color.a, 3);

        GameObject spent = new GameObject("spent");
        spent.AddComponent<ParticleSystem>();
        spent.AddComponent<WFX_AutoDestructShuriken>().OnlyDeactivate = true;
        GameObject burning = new GameObject("burning");
        burning.AddComponent<ParticleSystem>().Play();
        burning.AddComponent<WFX_AutoDestructShuriken>();
        GameObject gone = new GameObject("gone");
        gone.AddComponent<ParticleSystem>();
        gone.AddComponent<WFX_AutoDestructShuriken>();
        World.Frames(3);
        // Within three frames, the stopped system with OnlyDeactivate is deactivated, the playing
        // one stays, and the stopped one without the flag is destroyed.
        Assert.False(spent.activeSelf);
        Assert.True(burning.activeSelf);
        Assert.True(gone == null);
    }

    [Fact]
    public void TheSceneDirectorPlaysEachRoundsEntranceClipAndTrailsStartOnTheFrameLoop()
    {
        // animIndex 1 in the data selects the clip played at round 0.
        TBDPlayerModel field = OpenBattle("{\"battleType\": 1, \"battleInfo\": {\"animIndex\": 1}}");
        GameObject director = new GameObject("Director");
        // The director is built inactive and only activated after its clips and controller are
        // added, so the controller wakes with all three clips in place.
        director.SetActive(false);
        Animation clips = director.AddComponent<Animation>();
        foreach (string name in new[] { "c0", "c1", "c2" })
            clips.AddClip(new AnimationClip { length = 0.5f }, name);
        director.AddComponent<TBNormalSceneAnimationCtrl>();
        director.SetActive(true);
        World.Frames(1);

        // Round 0 plays the clip at the battle's "animIndex"; the round start waits for it to end.
        bool started = false;
        field.AddStartBattleDel(i => { started = true; return End(); });
        // StartBattle returns before the clip ends, so started stays false until frames pass.
        field.StartCoroutine(field.StartBattle(0));
        Assert.True(clips.IsPlaying("c1"));
        Assert.False(started);
        Assert.True(World.FramesUntil(() => started));
        // An entrance event plays the clip it names.
        EventNotificationCenter.GetInstance().Broadcast<string>("ENTRANCE_ANI_EVENT", "c2");
        Assert.True(clips.IsPlaying("c2"));

        // The trail starts running to its time and the spinner resets its rotation each enable.
        GameObject sword = new GameObject("sword");
        sword.AddComponent<WeaponTrail>();
        sword.AddComponent<WeaponTrailCtrl>().timeToTweenTo = 0.3f;
        // Rotation is set to 45° before HotweenRotate is added, so its reset on enable can be
        // seen.
        sword.transform.localEulerAngles = new Vector3(0, 0, 45);
        sword.AddComponent<HotweenRotate>();
        World.Frames(3);
        Assert.Equal(0.3f, sword.GetComponent<WeaponTrail>().time);
        Assert.True(sword.GetComponent<WeaponTrailCtrl>().startTime > 0);
        // IEEERemainder maps both 0 and 360 to 0, so either reading of the angle passes.
        Assert.Equal(0, System.Math.IEEERemainder(sword.transform.localEulerAngles.z, 360), 2);
    }
}
