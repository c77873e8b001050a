/*
 * Runs each scenario on a fresh Scene, advancing stub time in 0.02-second frames and comparing
 * Status() strings.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class Tests
{
    /// <summary>
    /// Status prefix while the menu shows with host on and client off; tests append the closed
    /// flag's state.
    /// </summary>
    const string Menu = "host shown/on, client shown/off | erlaubt hidden, vergeben hidden, closed ";
    readonly Scene scene = new();

    /// <summary>
    /// xUnit builds a new Tests, and so a new Scene, for every Fact; one frame first runs Awake and
    /// Start of its behaviours.
    /// </summary>
    public Tests() => Run(0.02f);

    /// <summary>
    /// Steps 0.02 s frames while the counter is below seconds: Run(0.02f) gives one frame, and
    /// Run(2.1f) about 105.
    /// </summary>
    static void Run(float seconds) { for (var time = 0f; time < seconds; time += 0.02f) MonoBehaviour.Frame(0.02f); }

    [Fact]
    public void SceneStartsWithTheRoundClosedAndNoName() =>
        Assert.Equal(Menu + "hidden | top 270, saturation -90, geschafft hidden, timer hidden", scene.Status());

    [Fact]
    public void NameThatNoHostAnswersShowsClosed()
    {
        new GameObject().transform.SetParent(scene.tabParent);
        scene.Do("name Zoe");
        Run(0.02f);
        scene.Do("join");
        Assert.StartsWith(Menu + "shown |", scene.Status());
        Assert.Equal(0, scene.tabParent.childCount);
        scene.Do("host");
        // 2.1 s of frames lets pending Invokes fall due before the stub's IsHost is checked.
        Run(2.1f);
        Assert.True(Unity.Netcode.NetworkManager.Singleton.IsHost);
    }

    [Fact]
    public void HostHidesTheMenuAndLeaveShowsItWithClosed()
    {
        new GameObject().transform.SetParent(scene.tabParent);
        scene.Do("host");
        Assert.StartsWith("host hidden/on, client hidden/off | erlaubt hidden, vergeben hidden, closed hidden |", scene.Status());
        scene.Do("leave");
        Assert.StartsWith(Menu + "shown |", scene.Status());
        Assert.Equal(0, scene.tabParent.childCount);
    }

    [Fact]
    public void PressInTheClosedRoundIsPunishedUntilPunishTimeHasPassed()
    {
        var output = new StringWriter();
        // Captures console output so the sounds printed by the stub AudioSource can be counted.
        Console.SetOut(output);
        scene.Do("buzz");
        Assert.EndsWith("timer shown", scene.Status());
        Run(2.1f);
        Assert.EndsWith("timer hidden", scene.Status());
        scene.Do("buzz");
        Run(1);
        scene.Do("open");
        scene.Do("buzz");
        Assert.EndsWith("top 300, saturation 0, geschafft hidden, timer shown", scene.Status());
        Run(1.1f);
        Assert.EndsWith("timer hidden", scene.Status());
        scene.Do("buzz");
        Assert.EndsWith("top 270, saturation 0, geschafft shown, timer hidden", scene.Status());
        // Split yields one more piece than there are matches, so 4 here means four sounds.
        Assert.Equal(4, output.ToString().Split("sound plays").Length - 1);
    }

    [Fact]
    public void OneAcceptedPressARoundAndClosingGreysTheBuzzer()
    {
        scene.Do("open");
        scene.Do("buzz");
        // A second press in the same open round is expected to return false.
        Assert.False(scene.buzzer.Buzz());
        Assert.EndsWith("top 270, saturation 0, geschafft shown, timer hidden", scene.Status());
        scene.Do("close");
        Assert.EndsWith("top 270, saturation -90, geschafft hidden, timer hidden", scene.Status());
        scene.Do("open");
        Assert.True(scene.buzzer.Buzz());
    }
}
