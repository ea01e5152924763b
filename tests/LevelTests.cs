/*
 * Drives the level through Play's text commands and checks the objects and scripts afterwards. The
 * constructor sends Console output to a fresh StringWriter and calls Play.Build, which clears the
 * static engine state, so each test starts from a new level. Run hands each command to
 * Play.Command and returns everything written since the constructor, so text checks also see
 * earlier commands' output.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Each test builds the level through Play and drives it with its commands.
public class LevelTests
{
    readonly StringWriter output = new StringWriter();

    public LevelTests()
    {
        Console.SetOut(output);
        Play.Build();
    }

    string Run(params string[] commands)
    {
        Array.ForEach(commands, Play.Command);
        return output.ToString();
    }

    static T Of<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static Vector3 Position(string name) => GameObject.Find(name).transform.position;
    static PlayerMovement Player => Of<PlayerMovement>("Player");

    [Fact]
    public void Start()
    {
        // The first two commands fail and print errors; the one frame of "run 0.02" calls every
        // Start, Music's among them.
        Assert.Contains("plays event:/music", Run("run", "run x", "run 0.02"));
        Assert.Equal(true, Player.myAnimator.parameters["on"]);
    }

    [Fact]
    public void Walk()
    {
        Run("hold Horizontal 1", "run 1");
        // 50 frames at moveSpeed 10 are expected to carry the player 10 units right; turning left
        // then flips the x scale to -5.
        Assert.Equal(10, Position("Player").x, 3);
        Assert.Equal(1f, Player.myAnimator.parameters["speed"]);
        Run("hold Horizontal -1", "run 0.02");
        Assert.Equal(-5, Player.transform.localScale.x);
    }

    [Fact]
    public void Jump()
    {
        foreach (var (velocity, after) in new[] { ("0 0", 30), ("0 -5", 30), ("0 -5", -5), ("0 0", 30) })
        {
            // Jump is pressed for the first of the two frames; 30 is jumpForce 1500 over one 0.02
            // s step, which the stub's AddForce adds to a vertical speed of 0.
            Run("velocity Player " + velocity, "press Jump", "run 0.04");
            Assert.Equal(after, Of<Rigidbody2D>("Player").velocity.y, 3);
        }
    }

    [Fact]
    public void Lift()
    {
        Run("place Player -100 40", "run 1");
        // The player is expected to ride 10 above the lift, then to stay at 40 over the ground.
        Assert.Equal(Position("Lift").y + 10, Position("Player").y, 1);
        Run("place Player 0 40", "run 1");
        Assert.Equal(40, Position("Player").y);
    }

    [Fact]
    public void Prompt()
    {
        // 55 frames with the sign touched, then 15 after leaving it.
        Run("touch Player Sign", "run 1.1");
        Assert.Equal(1, Of<SpriteRenderer>("ButtonPrompt").color.a);
        Run("leave Player Sign", "run 0.3");
        Assert.Equal(0, Of<SpriteRenderer>("ButtonPrompt").color.a);
    }

    [Fact]
    public void PickUp()
    {
        Run("hold Interact 1", "run 0.1", "hold Interact 0", "run 0.02");
        Assert.Empty(Of<Inventory>("Player").inventoryItems);
        Run("touch Player Key", "hold Interact 1", "run 0.02");
        Assert.Equal("Key", Assert.Single(Of<Inventory>("Player").inventoryItems).name);
        // Picking up the key deactivated it, so Find no longer returns it.
        Assert.Null(GameObject.Find("Key"));
    }

    [Fact]
    public void ConsoleSwitch()
    {
        Run("touch Player Console", "hold Interact 1", "run 0.02");
        Assert.True(Of<Globals>("Globals").Switches[8]);
    }

    [Fact]
    public void Enemies()
    {
        // One frame first, so every Start has run before the touch.
        Run("run 0.02", "velocity Player 0 -5", "touch Player Enemy");
        Assert.Null(GameObject.Find("Enemy"));
        Assert.Equal(30, Of<Rigidbody2D>("Player").velocity.y, 3);
        Run("touch Player Key", "hold Interact 1", "hold Horizontal 1", "velocity Player 0 0", "run 0.02", "touch Player Enemy2", "touch Player Enemy2");
        Assert.Single(Player.HP);
        Assert.True(Player.active);
        Run("touch Player Enemy2");
        Assert.False(Player.active);
        Assert.Empty(Of<Inventory>("Player").inventoryItems);
        Assert.Equal(0, Of<Rigidbody2D>("Player").velocity.x);
    }

    [Fact]
    public void NextStage()
    {
        Assert.Contains("loads scene Scene2", Run("run 0.02", "touch Player Exit"));
    }

    [Fact]
    public void Train()
    {
        Run("run 1");
        Assert.Equal(100, Position("Train").x);
        Run("touch Player Console", "hold Interact 1", "run 1");
        Assert.Equal(100.5, Position("Train").x, 1);
        Run("place Train 1499 20", "run 1");
        Assert.Equal(-300, Position("Train").x, 0);
    }

    [Fact]
    public void Boarding()
    {
        Run("touch Player Console", "hold Interact 1", "hold Horizontal -1", "run 0.1", "hold Horizontal 0", "place Player 100 45", "velocity Player 0 -1", "run 0.02", "touch Player TrainPlatform", "run 1");
        Assert.False(Player.active);
        Assert.True(Of<Rigidbody2D>("Player").isKinematic);
        Assert.False(Player.facingRight);
        Assert.Equal(Position("Train").x, Position("Player").x, 1);
        Assert.Equal(0, Of<SpriteRenderer>("Heart1").color.a);
        Assert.Equal(8, Of<SpriteRenderer>("front_fence").sortingOrder);
    }

    [Fact]
    public void TrainPlatformIsSolidOnlyFromAboveAwayFromTheStationWithSwitch8On()
    {
        // Cases share one level: once the second case throws switch 8, it stays on and Interact
        // stays held in the cases after it.
        foreach (var (commands, solid) in new[] { ("run 0", false), ("touch Player Console;hold Interact 1", true), ("velocity Player 0 1", false),
            ("place Player 100 25", false), ("place Player 120 45", false), ("place Train 20 20;place Player 20 45", false) })
        {
            // Each case puts the train and the player back first and gives the player a falling
            // speed.
            Run("place Train 100 20", "place Player 100 45", "velocity Player 0 -1");
            Run(commands.Split(';'));
            Run("run 0.02");
            Assert.Equal(solid, Of<BoxCollider2D>("TrainPlatform").enabled);
        }
    }

    [Fact]
    public void Ending()
    {
        // 34.98 s is 1749 frames; the next frame is the 1750th.
        Assert.Contains("plays event:/video", Run("run 34.98"));
        Assert.Null(GameObject.Find("Canvas"));
        Assert.DoesNotContain("loads scene", Run("run 0.02"));
        Assert.NotNull(GameObject.Find("Canvas"));
        Assert.Contains("loads scene 0", Run("run 20"));
        Assert.Null(GameObject.Find("MusicController"));
    }
}
