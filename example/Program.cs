// Does the host's part: builds one scene of the scripts on the Unity stand-in, then runs its frames.
using System;
using UnityEngine;

// Every argument is checked before anything is built, so one bad argument exits with code 2 and
// runs no frame.
if (!Array.TrueForAll(args, arg => Read(arg, out _, out _)))
{
    Console.Error.WriteLine("usage: example [X:N | jump]...  (xInput X for N frames; jump presses jump)");
    return 2;
}
// NameToLayer then gives 8 for Ground, so the body's Ground mask below is 1 << 8 = 256.
LayerMask.layers["Ground"] = 8;
LayerMask.layers["Bullet"] = 9;
int groundLayer = LayerMask.NameToLayer("Ground");
// A floor 40 wide with its top at y 0, and a wall spanning x 8 to 9 and y 0 to 6.
Box(0, -0.5f, 40, 1);
Box(8.5f, 3, 1, 6);

GameObject player = Spawn(0, 0.5f);
player.AddComponent<Rigidbody2D>();
player.AddComponent<BoxCollider2D>();
PlatformerBody body = player.AddComponent<PlatformerBody>();
body.Ground.value = 1 << groundLayer;
SimpleBounce bounce = Spawn(-3, 2).AddComponent<SimpleBounce>();
Spawn(0, 0).AddComponent<FPS>().Color = Color.yellow;

Post[] posts = { Spawn(-6, 0).AddComponent<Post>(), Spawn(-5, 0).AddComponent<Post>(),
                  Spawn(-4, 0).AddComponent<Post>() };
posts[0].Link = posts[1];
posts[1].Link = posts[2];
Console.Write("posts");
// The last post's Link is never set, so the walk ends after three posts.
for (Post post = posts[0]; post != null; post = post.Link)
{
    Console.Write(" " + Xy(post.transform.position));
}
Console.WriteLine();

int frame = 0;
foreach (string arg in args)
{
    Read(arg, out float input, out int frames);
    // A jump argument runs no frames; it only sets PressedJump, and |= keeps an earlier press that
    // is still set.
    body.PressedJump |= arg == "jump";
    for (int i = 0; i < frames; i++)
    {
        body.xInput = input;
        // A 1/60 s frame is shorter than the 0.02 s fixed step, so each frame runs zero or one
        // FixedUpdate.
        PlayerLoop.Frame(1f / 60);
        Console.WriteLine($"frame {++frame}: player {Xy(player.transform.position)} velocity {Xy(body.Velocity)} "
                          + $"grounded {body.Grounded}; bounce y {bounce.transform.position.y:0.00}; "
                          + $"fps \"{GUI.lastText}\" size {GUI.lastStyle.fontSize}");
    }
}
return 0;

static bool Read(string arg, out float input, out int frames)
{
    string[] parts = arg.Split(':');
    input = frames = 0;
    // && binds tighter than ||, so an argument passes as jump, or as number:count with a count of
    // at least 0; jump leaves both outputs at 0.
    return arg == "jump" || parts.Length == 2 && float.TryParse(parts[0], out input)
                            && int.TryParse(parts[1], out frames) && frames >= 0;
}

static string Xy(Vector2 v) => $"({v.x:0.00}, {v.y:0.00})";

static GameObject Spawn(float x, float y)
{
    GameObject gameObject = new GameObject();
    gameObject.transform.position = new Vector2(x, y);
    return gameObject;
}

void Box(float x, float y, float width, float height)
{
    GameObject box = Spawn(x, y);
    box.layer = groundLayer;
    box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
}
