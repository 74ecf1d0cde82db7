using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The first commit's test scripts, each a component on an object as the engine runs it.
public class MiscTests
{
    [Fact]
    public void TestScriptsRunOnTheFrameLoop()
    {
        World.Fresh();
        GameObject roles = new GameObject("Roles");
        Animator first = new GameObject("A").AddComponent<Animator>();
        first.transform.parent = roles.transform;
        new GameObject("B").AddComponent<Animator>().transform.parent = roles.transform;
        GameObject stone = new GameObject("Stone");
        stone.SetActive(false);
        TestCamera camera = new GameObject("Camera").AddComponent<TestCamera>();
        camera.roles = roles;
        camera.stone = stone;
        camera.anims = new List<Animator>();
        camera.isPosGo = true;

        GameObject player = new GameObject("Player");
        Animator playerAnim = new GameObject("Model").AddComponent<Animator>();
        playerAnim.transform.parent = player.transform;
        TestPlayer runner = player.AddComponent<TestPlayer>();

        Animator jumperAnim = new GameObject("Jumper").AddComponent<Animator>();
        jumperAnim.gameObject.AddComponent<TestRotation>();

        World.Frames(10);
        Assert.Equal(new[] { first, roles.transform.GetChild(1).GetComponent<Animator>() }, camera.anims);
        Assert.Equal(10 * camera.speed, camera.transform.localPosition.x, 3);
        Assert.False(stone.activeSelf);
        Assert.True(playerAnim.GetBool("run"));
        Assert.Equal(10 * runner.speed, player.transform.localPosition.z, 3);
        Assert.False(jumperAnim.GetBool("run"));

        // Jump comes waiTime (3 s) after Start, the stand trigger runtime (1.2 s) after it.
        World.Frames(55);
        Assert.True(jumperAnim.GetBool("run"));
        Assert.False(jumperAnim.GetBool("stand"));
        World.Frames(30);
        Assert.True(jumperAnim.GetBool("stand"));
        Assert.Equal(new Vector3(23.986f, -0.313f, -4.619f), jumperAnim.transform.localPosition);

        new GameObject("Hex").AddComponent<hextest>().SendMessage("OnDrawGizmos");
        Assert.Equal(Color.blue, Gizmos.color);
    }
}
