/*
 * Plays the example's jobs by feeding Program.Play one input line at a time and checking the
 * screen line it returns, or the Animator lines captured from the console. The constructor reloads
 * the main menu and resets the clock before every test. Most tests first press StartGame to build
 * the office. FirstFault and UseAt then drive the player through frames to a fault, a tool desk or
 * a worker, and the assertions trace the positions and timers that result.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs played through the example's scenes and frames, read off its screen lines. The engine's
// state is static, so all tests stay in this one class and run one at a time.
public class JobTests
{
    private readonly StringWriter _printed = new StringWriter();

    public JobTests()
    {
        // Play returns its screen rather than printing it, so this capture holds only the Animator
        // triggers and log lines.
        Console.SetOut(_printed);
        Time.time = 0;
        // The clock is static, and a pause or end-game test leaves timeScale at 0 for the next
        // test.
        Time.timeScale = 1;
        Program.Load();
    }

    static bool Shown(Component owner) => owner.transform.GetChild(0).gameObject.activeSelf;
    static WorkerProblemHandler OpenFault() =>
        GameObject.FindGameObjectsWithTag("Worker").Select(w => w.GetComponent<WorkerProblemHandler>()).Single(Shown);

    // Opens the office and plays past ProblemFrequency, 10 s, to its first fault.
    static WorkerProblemHandler FirstFault()
    {
        Program.Play("StartGame");
        // 700 frames of 1/60 s come to 11.67 s, past the 10 s mark.
        Program.Play("700");
        return OpenFault();
    }

    // Puts the player in an object's trigger for a frame, then taps E there.
    static void UseAt(string name)
    {
        GameObject.Find("Player").transform.position = GameObject.Find(name).transform.position;
        // Triggers are stepped after Update, so the empty frame registers the entry and the E
        // tapped in the next frame is seen there.
        Program.Play("");
        Program.Play("E");
    }

    [Fact]
    public void MainMenuWelcomesSetsTheVolumeStartsAndQuits()
    {
        Assert.Contains("music=0.30", Program.Play("sound=0.3"));
        Assert.Contains("Welcome: StartWelcomeAnimation", _printed.ToString());
        Assert.StartsWith("Office", Program.Play("StartGame"));

        // The example runs as its own process because Application.Quit ends the process; the empty
        // output shows that it exited inside QuitApplication, before printing a screen.
        var example = Process.Start(new ProcessStartInfo("dotnet", "Example.dll") { RedirectStandardInput = true, RedirectStandardOutput = true });
        example.StandardInput.Write("QuitApplication\n60\n");
        example.StandardInput.Close();
        Assert.Equal("", example.StandardOutput.ReadToEnd());
    }

    [Fact]
    public void WalkingMovesThePlayerSidewaysAtItsSpeed()
    {
        Program.Play("StartGame");
        Program.Play("right 60");
        // At speed 3, 60 frames to the right give x = 3 and 20 frames back take 1 off, giving 2.
        Assert.Contains("player=(2.00,0.00)", Program.Play("left 20"));
    }

    [Fact]
    public void AToolDeskShowsItsHintAndGivesItsPart()
    {
        Program.Play("StartGame");
        // 100 frames at speed 3 reach x = 5, the desk at 2 + 3·1.
        Assert.Contains("hint=Keyboard", Program.Play("right 100"));
        Assert.Contains("held=Keyboard", Program.Play("E"));
        // 30 frames back reach x = 3.5, which is 1.5 units from the desks at 2 and 5, outside the
        // one-unit overlap.
        Assert.DoesNotContain("hint=", Program.Play("left 30"));
    }

    [Fact]
    public void TheElevatorRidesOneFloorAtATimeBetweenGroundAndTop()
    {
        Program.Play("StartGame");
        // 60 frames to the left reach x = -3, the elevators' column.
        Program.Play("left 60");
        // The third W at the top and the third S at the ground leave the player where it is.
        foreach (var (key, y) in new[] { ("W", 2.5f), ("W", 5f), ("W", 5f), ("S", 2.5f), ("S", 0f), ("S", 0f) })
            Assert.Contains($"player=(-3.00,{y:0.00})", Program.Play(key));
        Program.Play("right 60");
        Assert.EndsWith("GroundElevator: ElevatorOpen\nGroundElevator: ElevatorClose\n", _printed.ToString());
    }

    [Fact]
    public void AfterProblemFrequencyOneWorkerShowsAFaultWithItsTimer()
    {
        Program.Play("StartGame");
        // 590 frames are 9.83 s, still short of 10 s; the next 110 bring the total to 11.67 s.
        Assert.DoesNotContain("fault=", Program.Play("590"));
        var screen = Program.Play("110");
        var worker = OpenFault();
        // The popup sprite is named after the Problems value at the worker's index, because
        // Sprites<T> names sprites in enum order.
        Assert.Contains($"fault={worker.name}:{(WorkerProblemHandler.Problems)worker.ActiveProblemIndex}@", screen);
    }

    [Fact]
    public void TheFaultTimerTurnsRedAndThenRaisesStress()
    {
        var worker = FirstFault();
        var start = worker.ProblemTime.value;
        Program.Play("300");
        // 300 frames are 5 s, and with multiplier 0.1 the timer rises by 0.5.
        Assert.Equal(start + 0.5f, worker.ProblemTime.value, 3);
        Assert.Equal(worker.ProblemTime.value, worker.SliderFill.color.r, 3);
        Program.Play("400");
        Assert.True(PlayerPrefs.GetFloat("Stress") > 0);
    }

    [Fact]
    public void OnlyTheMatchingPartFixesAFault()
    {
        var worker = FirstFault();
        // Adding 1 modulo 4 picks a different part from the matching one.
        UseAt(((PlayerInteractionHandler.Solutions)((worker.ActiveProblemIndex + 1) % 4)).ToString());
        UseAt(worker.name);
        Assert.True(Shown(worker));
        UseAt(((PlayerInteractionHandler.Solutions)worker.ActiveProblemIndex).ToString());
        UseAt(worker.name);
        Assert.False(Shown(worker));
        Assert.Equal(0, worker.ProblemTime.value);
    }

    [Fact]
    public void AFullStressMeterEndsTheGame()
    {
        PlayerPrefs.SetFloat("Stress", 50);
        Program.Play("StartGame");
        Assert.Contains("stress=0.00", Program.Play(""));
        PlayerPrefs.SetFloat("Stress", 50);
        Assert.Contains("stress=0.50", Program.Play(""));
        PlayerPrefs.SetFloat("Stress", 100);
        Assert.Contains("paused [end menu]", Program.Play("2"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeAndMusicUntilResumed()
    {
        Program.Play("StartGame");
        Assert.Contains("paused [pause menu]", Program.Play("Q"));
        // With timeScale 0, deltaTime is 0, so 60 frames of walking move nothing.
        Assert.Contains("player=(0.00,0.00)", Program.Play("right 60"));
        Assert.Contains("playing stress", Program.Play("ResumeGame"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AnExpiredFaultRaisesStressByTimeNotFrames()
    {
        FirstFault().ProblemTime.value = 1;
        Program.Play("60");
        // 60 frames make 1 s, so the expected 0.6 is a rate per second.
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("Stress"), 3);
        Program.Play("Q");
        var stress = PlayerPrefs.GetFloat("Stress");
        Program.Play("600");
        // While paused, deltaTime is 0, so 600 frames add no stress.
        Assert.Equal(stress, PlayerPrefs.GetFloat("Stress"));
    }

    [Fact]
    public void EmptyHandsFixNoFault()
    {
        var worker = FirstFault();
        // The player holds no part here, so HeldPart's sprite is null.
        worker.ActiveProblemIndex = (int)WorkerProblemHandler.Problems.ComputerProblem;
        UseAt(worker.name);
        Assert.True(Shown(worker));
    }
}
