using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The first commit's test scripts are components of an editor test scene, not of the program: each
// is put on an object as that scene holds it, and the keys are pressed through the Input stand-in,
// as the host's key command presses them.
public class MiscTests
{
    [Fact]
    public void TheTestScriptsRunOnTheFrameLoopAndAnswerTheirKeys()
    {
        World.Fresh();
        GameObject roles = new GameObject("Roles");
        Animator first = new GameObject("A").AddComponent<Animator>();
        first.transform.parent = roles.transform;
        new GameObject("B").AddComponent<Animator>().transform.parent = roles.transform;
        Animator stone = new GameObject("Stone").AddComponent<Animator>();
        stone.gameObject.SetActive(false);
        TestCamera camera = new GameObject("Camera").AddComponent<TestCamera>();
        camera.roles = roles;
        camera.stone = stone.gameObject;
        camera.anims = new List<Animator>();

        GameObject player = new GameObject("Player");
        Animator playerAnim = new GameObject("Model").AddComponent<Animator>();
        playerAnim.transform.parent = player.transform;
        TestPlayer runner = player.AddComponent<TestPlayer>();
        Animator jumper = new GameObject("Jumper").AddComponent<Animator>();
        jumper.gameObject.AddComponent<TestRotation>();

        World.Frames(10);
        Assert.Equal(2, camera.anims.Count);
        Assert.True(playerAnim.GetBool("run"));
        Assert.Equal(10 * runner.speed, player.transform.localPosition.z, 3);
        Assert.False(first.GetBool("victory"));
        EngineHost.PressKey(KeyCode.A);
        EngineHost.PressKey(KeyCode.Q);
        World.Frames(1);
        Assert.True(first.GetBool("victory"));
        Assert.True(stone.GetBool("skill1"));
        Assert.False(stone.GetBool("skill2"));
        EngineHost.PressKey(KeyCode.W);
        EngineHost.PressKey(KeyCode.E);
        World.Frames(1);
        Assert.True(stone.GetBool("skill2"));
        // E tweens the camera to its final place in time seconds.
        World.Frames(50);
        Assert.Equal(camera.finalPos, camera.transform.localPosition);

        // Jump comes waiTime (3 s) after Start, the stand trigger runtime (1.2 s) after it.
        Assert.True(jumper.GetBool("run"));
        World.Frames(30);
        Assert.True(jumper.GetBool("stand"));
        Assert.Equal(new Vector3(23.986f, -0.313f, -4.619f), jumper.transform.localPosition);

        new GameObject("Hex").AddComponent<hextest>().SendMessage("OnDrawGizmos");
        Assert.Equal(Color.blue, Gizmos.color);
    }
}
