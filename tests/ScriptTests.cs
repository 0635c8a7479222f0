using System.Reflection;
using UnityEngine;
using Xunit;

public class ScriptTests
{
    /// <summary>
    /// Runs inside AddComponent's new T, before Awake is sent, so Awake already sees the flag off.
    /// </summary>
    class UncheckedFPS : FPS
    {
        public UncheckedFPS()
        {
            CheckDebugBuild = false;
        }
    }

    class SlantBody : PlatformerBody
    {
        public bool SlantAt(Vector3 position) => CheckSlant(position);
    }

    [ReadOnly]
    public int Marked;

    public ScriptTests()
    {
        PlayerLoop.Clear();
        Debug.isDebugBuild = true;
        LayerMask.layers["Ground"] = 8;
        LayerMask.layers["Bullet"] = 9;
    }

    static GameObject Spawn(float x, float y)
    {
        GameObject gameObject = new GameObject();
        gameObject.transform.position = new Vector2(x, y);
        return gameObject;
    }

    static void Box(float x, float y, float width, float height, int layer = 8)
    {
        GameObject box = Spawn(x, y);
        box.layer = layer;
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    /// <summary>
    /// The rigidbody and collider are added first, so both exist when T's Awake runs.
    /// </summary>
    static T Body<T>(float x, float y) where T : PlatformerBody, new()
    {
        GameObject player = Spawn(x, y);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        T body = player.AddComponent<T>();
        body.Ground.value = 1 << 8;
        return body;
    }

    // One fixed step a frame.
    static void Steps(int count)
    {
        // Adding and then subtracting the same fixedDeltaTime leaves the accumulator at exactly
        // zero, so each frame runs exactly one FixedUpdate.
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.Frame(Time.fixedDeltaTime);
        }
    }

    [Fact]
    public void FPSDrawsSmoothedFrameTimeInItsColor()
    {
        FPS fps = Spawn(0, 0).AddComponent<FPS>();
        fps.Color = Color.magenta;
        for (int i = 0; i < 100; i++)
        {
            PlayerLoop.Frame(0.016f);
        }
        // One 26 ms frame after many 16 ms ones shows only 17.0 ms, and 1000 / 17 ≈ 58.8 shows as
        // 59.
        PlayerLoop.Frame(0.026f);

        Assert.Equal("17.0 ms (59 fps)", GUI.lastText);
        Assert.Equal(21, GUI.lastStyle.fontSize);
        Assert.Equal(21, GUI.lastRect.height);
        Assert.Equal(Color.magenta, GUI.lastStyle.normal.textColor);
    }

    [Fact]
    public void FPSRemovesItselfInNonDebugBuildUnlessCheckIsOff()
    {
        Debug.isDebugBuild = false;
        GameObject counter = Spawn(0, 0);
        counter.AddComponent<FPS>();
        Assert.Null(counter.GetComponent<FPS>());
        counter.AddComponent<UncheckedFPS>();
        Assert.NotNull(counter.GetComponent<FPS>());
    }

    [Fact]
    public void BodyRunsUpToTheCapSlowsOnReleaseAndStopsAtAWall()
    {
        Box(0, -0.5f, 40, 1);
        // This wall is on layer 9, outside the Ground mask, yet it still blocks, since
        // MovePosition resolves against every layer; its left side at x 6 stops the centre at 5.5.
        Box(6.5f, 1, 1, 2, 9);
        PlatformerBody body = Body<PlatformerBody>(0, 0.5f);
        Steps(1);
        body.xInput = 1;
        for (int step = 1; step <= 16; step++)
        {
            Steps(1);
            // Velocity.x gains 1 each step and holds at the cap of 15.
            Assert.Equal(System.Math.Min(step, 15), body.Velocity.x);
        }
        body.xInput = 0;
        Steps(1);
        Assert.InRange(body.Velocity.x, 1, 14);
        body.xInput = 1;
        Steps(30);
        Assert.Equal(0, body.Velocity.x);
        Assert.Equal(5.5f, body.transform.position.x);
    }

    [Fact]
    public void BodyJumpsFallsAndFiresAPressMadeInTheAirOnLanding()
    {
        Box(0, -0.5f, 40, 1);
        PlatformerBody body = Body<PlatformerBody>(0, 0.5f);
        Steps(1);
        body.PressedJump = true;
        Steps(1);
        Assert.False(body.Grounded);
        Assert.Equal(19, body.Velocity.y);
        // Rise speed falls from 19 to 0 over 19 steps; the next step is already falling at -1.6.
        Steps(19);
        Assert.Equal(0, body.Velocity.y);
        Steps(1);
        Assert.Equal(-1.6f, body.Velocity.y, 4);
        body.PressedJump = true;
        Steps(9);
        Assert.Equal(-15, body.Velocity.y);
        // A press made in the air stays set until landing; the step after landing spends it on a
        // new jump at 19.
        while (!body.Grounded)
        {
            Assert.True(body.PressedJump);
            Steps(1);
        }
        Steps(1);
        Assert.False(body.PressedJump);
        Assert.Equal(19, body.Velocity.y);
    }

    [Fact]
    public void BodyStopsRisingAtAHitOverhead()
    {
        Box(0, -0.5f, 40, 1);
        // The ceiling's underside at y 2 is one unit above the body's top, which cuts the rise
        // short.
        Box(0, 2.5f, 40, 1);
        PlatformerBody body = Body<PlatformerBody>(0, 0.5f);
        Steps(1);
        body.PressedJump = true;
        Steps(4);
        Assert.Equal(-1.6f, body.Velocity.y, 4);
    }

    [Fact]
    public void BodyFindsASlantOnlyWhenGrounded()
    {
        Box(0, -0.5f, 40, 1);
        // A thin box from x -2 to 0 with its top at y 0.03, where the resized body's bottom rests:
        // 0.48 - 0.45.
        Box(-1, 0.015f, 2, 0.03f);
        SlantBody body = Body<SlantBody>(0, 0.48f);
        body.GetComponent<BoxCollider2D>().size = new Vector2(1, 0.9f);
        Assert.False(body.SlantAt(body.transform.position));
        Steps(1);
        Assert.True(body.Grounded);
        Assert.True(body.SlantAt(body.transform.position));
        Assert.False(body.SlantAt(new Vector2(5, 0.45f)));
    }

    [Fact]
    public void SimpleBounceSwaysHeightAroundTheStartKeepingXAndZ()
    {
        GameObject bouncer = Spawn(0, 0);
        bouncer.transform.position = new Vector3(1, 2, 3);
        bouncer.AddComponent<SimpleBounce>();
        // Each π/10 s frame moves the height from 2 to 2.1, back to 2, then to 1.9.
        foreach (float y in new[] { 2.1f, 2, 1.9f })
        {
            PlayerLoop.Frame((float)System.Math.PI / 10);
            Assert.Equal(y, bouncer.transform.position.y, 4);
        }
        Assert.Equal(1, bouncer.transform.position.x);
        Assert.Equal(3, bouncer.transform.position.z);
    }

    [Fact]
    public void PostsFormAChainThroughLink()
    {
        Post first = Spawn(0, 0).AddComponent<Post>(), second = Spawn(1, 0).AddComponent<Post>();
        first.Link = second;
        PlayerLoop.Frame(0.02f);
        // Passes only if first.Link is still second and second's Link was never set.
        Assert.Null(first.Link.Link);
    }

    [Fact]
    public void ReadOnlyMarksAField()
    {
        Assert.IsAssignableFrom<PropertyAttribute>(GetType().GetField("Marked").GetCustomAttribute<ReadOnlyAttribute>());
    }
}
