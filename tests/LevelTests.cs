/*
 * Checks the player's moves and the level's platforms, triggers and scene changes in Tutorialpt1
 * by calling Game.Play once per frame with a line of held axes such as "Dash=1, Horizontal=1",
 * then reading velocities, positions, sprites and the active scene. Every test but the menu one
 * starts with Load, whose scene load clears the engine's static objects, pending Invokes and
 * contacts, so nothing left by an earlier test carries over. Engine.time is never reset, but each
 * Invoke is timed from the time it was made. The expected numbers come from the fixed 0.02 s
 * frame, in which FixedUpdate runs before the physics step adds gravity and Update runs after it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Plays the level that the start builds, a frame of input at a time.
public class LevelTests
{
    // What gravity adds to a falling velocity in one frame
    private const float gravityStep = -9.81f * 0.02f;

    /// <summary>
    /// Looked up by name on every read, so after a scene reload it finds the rebuilt player and not
    /// the one from before.
    /// </summary>
    private static GameObject player => GameObject.Find("player");
    private static Vector2 velocity => player.GetComponent<Rigidbody2D>().velocity;
    private static string sprite => player.GetComponent<SpriteRenderer>().sprite.name;

    private static Rigidbody2D Body(string name) => GameObject.Find(name).GetComponent<Rigidbody2D>();

    // Loads the level afresh, then puts the player at x, y.
    private static void Load(float x = 0, float y = 0.5f)
    {
        SceneManager.LoadScene("Tutorialpt1");
        // LoadScene only records the name, and a frame applies it as it begins, so one empty frame
        // runs before the player can be found and moved.
        Game.Play("");
        player.transform.position = new Vector3(x, y, 0);
    }

    private static void Play(string line, int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Game.Play(line);
        }
    }

    [Fact]
    public void RunIsSpeedOnTheGroundAnd65PercentInTheAir()
    {
        Load();
        Play("Horizontal=1");
        Assert.Equal(10, velocity.x);
        Play("Jump=1");
        Play("Horizontal=1");
        Assert.Equal(6.5f, velocity.x, 3);
    }

    [Fact]
    public void JumpOnlyFromTheGround()
    {
        Load();
        Play("Jump=1");
        // About 9.8038: the jump's 10 is set before the frame's physics step, which then takes one
        // frame of gravity off it.
        Assert.Equal(10 + gravityStep, velocity.y, 3);
        Play("Jump=1");
        // Jump held in the air adds nothing, only a second frame of gravity, about 9.6076.
        Assert.Equal(10 + 2 * gravityStep, velocity.y, 3);
    }

    [Fact]
    public void DashOnceInTheAirUntilTheCannonIsBack()
    {
        Load();
        Play("Dash=1, Horizontal=1");
        Assert.Equal(10, velocity.x);
        Play("Jump=1");
        Play("Dash=1, Horizontal=1");
        Assert.Equal(new Vector2(40, 0), velocity);
        Assert.Equal("outofcannon", sprite);
        Assert.Equal(0, player.GetComponent<Rigidbody2D>().gravityScale);
        // The dash keeps 40 for 14 more frames and stops on the 15th, 0.3 s after the frame it
        // began in.
        Play("", 14);
        Assert.Equal(40, velocity.x);
        Play("");
        Assert.Equal(new Vector2(0, 0), velocity);
        Assert.Equal(1, player.GetComponent<Rigidbody2D>().gravityScale);
        Play("", 10);
        Play("Jump=1");
        Play("Dash=1, Horizontal=1");
        // With no reset the second air dash does nothing, leaving the air run speed of 6.5.
        Assert.Equal(6.5f, velocity.x, 3);
    }

    [Theory]
    [InlineData("Dash=1, Horizontal=-1", -40, 0)]
    [InlineData("Dash=1, Horizontal=-1, Jump=1", -40, 35)]
    [InlineData("Dash=1, Horizontal=0.4", 0, 35)]
    public void DashDirectionFollowsFacingAndJump(string input, float x, float y)
    {
        Load();
        Play("Jump=1");
        Play(input);
        Assert.Equal(new Vector2(x, y), velocity);
    }

    [Fact]
    public void ResetCannonCallsOneItemThatFallsOntoThePlayer()
    {
        Load();
        Play("Jump=1");
        Play("Dash=1, Horizontal=1");
        Play("", 30);
        Play("Reset cannon=1");
        var item = GameObject.Find("resetcannon(Clone)");
        Assert.Equal(player.transform.position.y + 11, item.transform.position.y, 3);
        Play("Reset cannon=1");
        Assert.Single(SceneManager.GetActiveScene().GetRootGameObjects(), o => o.name == "resetcannon(Clone)");
        // One frame later the item is 0.1 lower, and the second press has made no second item.
        Assert.Equal(player.transform.position.y + 10.9f, item.transform.position.y, 3);
        Play("", 100);
        Assert.Null(GameObject.Find("resetcannon(Clone)"));
        Assert.Equal("incannon", sprite);
    }

    [Fact]
    public void WallSlideHoldsTheFallAndAFreshJumpPushesOff()
    {
        Load(-2.5f);
        Play("Jump=1, Horizontal=-1");
        // Up along the wall and out of the cannon, with Jump held all the way down
        Play("Dash=1, Jump=1");
        Play("Jump=1", 60);
        // The slide caps the fall at 5 before the physics step adds one frame of gravity, giving
        // about -5.1962.
        Assert.Equal(new Vector2(0, -5 + gravityStep), velocity);
        Play("");
        Play("Jump=1");
        Assert.Equal(10, velocity.x);
        // The push-off goes up at 10 / 1.5, about 6.6667, less one frame of gravity, about 6.4705,
        // and 10 sideways.
        Assert.Equal(10 / 1.5f + gravityStep, velocity.y, 3);
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Load();
        Play("Horizontal=1, Jump=1", 5);
        var position = player.transform.position;
        Assert.Equal(new Vector3(position.x, position.y, position.z - 10), GameObject.Find("camera").transform.position);
    }

    [Fact]
    public void ConveyorPushesOnlyWhileTouched()
    {
        Load(4);
        Play("", 2);
        Assert.Equal(-3, velocity.x);
        Play("Horizontal=-1", 10);
        Play("");
        Assert.Equal(0, velocity.x);
    }

    [Fact]
    public void JumpPlatformJumpsHigherUntilLeft()
    {
        Load(8);
        Play("");
        Play("Jump=1");
        Assert.Equal(20 + gravityStep, velocity.y, 3);
        Play("Horizontal=-1", 250);
        Play("Jump=1");
        Assert.Equal(10 + gravityStep, velocity.y, 3);
    }

    [Fact]
    public void FallingPlatformStartsOnTouchSpeedsUpAndPullsThePlayerDownToTheTilemap()
    {
        Load(12, 3);
        Play("");
        var platform = Body("fallingplat");
        float speed = platform.velocity.y;
        Assert.True(speed < 0);
        Play("");
        // Once started, the platform gains 0.99 of downward speed a frame, 49.5 a second squared
        // at 0.02 s a frame, and the player moves 0.99 faster than it.
        Assert.Equal(speed - 0.99f, platform.velocity.y, 3);
        Assert.Equal(platform.velocity.y - 0.99f, velocity.y, 3);
        // Landing on it again starts no second fall
        Play("", 5);
        speed = platform.velocity.y;
        Play("");
        Assert.Equal(speed - 0.99f, platform.velocity.y, 3);
        Play("", 15);
        Assert.True(platform.GetComponent<BoxCollider2D>().isTrigger);
        // Once it has landed, a jump from the tilemap is not pulled down
        Play("", 5);
        Play("Jump=1");
        Play("");
        Assert.Equal(10 + 2 * gravityStep, velocity.y, 3);
    }

    [Fact]
    public void JumpFromTheFallingPlatformStartsItWithoutBeingPulled()
    {
        Load(12, 3);
        Play("Jump=1");
        Assert.True(GameObject.Find("fallingplat").GetComponent<fallingplat>().started);
        Assert.Equal(10 + gravityStep, velocity.y, 3);
    }

    [Fact]
    public void PassivePlatformMovesAndTurnsAroundAfterWhenturnaroundOverSpeed()
    {
        Load();
        Assert.Equal(new Vector2(2, 0), Body("movingplatform").velocity);
        Play("", 99);
        Assert.Equal(new Vector2(2, 0), Body("movingplatform").velocity);
        Play("");
        // It turns on the 100th frame after the load frame, 2 s at 0.02 s a frame.
        Assert.Equal(new Vector2(-2, 0), Body("movingplatform").velocity);
    }

    [Fact]
    public void PlatformStartsOnTheFirstTouch()
    {
        Load(22, 3);
        Assert.Equal(new Vector2(0, 0), Body("movingplatform2").velocity);
        Play("");
        Assert.Equal(new Vector2(-2, 0), Body("movingplatform2").velocity);
    }

    [Fact]
    public void StartTriggerSetsItsPlatformMoving()
    {
        Load(19);
        Play("");
        Assert.Equal(new Vector2(-2, 0), Body("movingplatform2").velocity);
    }

    [Fact]
    public void KillZoneRestartsTheLevel()
    {
        Load(26, 3.5f);
        // The scene load asked for in one frame only takes effect as the next one begins, hence
        // two frames.
        Play("", 2);
        Assert.Equal("Tutorialpt1", SceneManager.GetActiveScene().name);
        // The rebuilt level puts the player at (0, 0.5), the same point that Load uses by default.
        Assert.Equal(new Vector3(0, 0.5f, 0), player.transform.position);
    }

    [Fact]
    public void ExitLoadsTheNextLevel()
    {
        Load(30);
        Play("", 2);
        Assert.Equal("Tutorialpt2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PlayButtonLoadsTheTutorial()
    {
        SceneManager.LoadScene("Menu");
        // LoadScene only sets a pending name that a frame applies as it begins, so Tutorialpt1 is
        // active only after the frame that follows the click.
        Play("click");
        Play("");
        Assert.Equal("Tutorialpt1", SceneManager.GetActiveScene().name);
        Assert.NotNull(player);
    }
}
