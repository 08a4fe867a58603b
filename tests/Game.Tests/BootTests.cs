/*
 * Each test except the weighted-draw one first calls Game.Start, which resets the engine, the
 * logs, the random seed and the save folder. It then drives time with Engine.Run and Engine.Frame
 * and checks services, singletons and scene objects against their timing rules. Services come from
 * the container of LifetimeScopeManager.Instance, and other objects come through static Instance
 * members, so they are only valid after Game.Start has run in that same test. The weighted-draw
 * test skips Game.Start because it only calls the random helpers directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GARMERO.MyTools;
using UnityEngine;
using VContainer;
using Xunit;

// The boot objects and the services the container builds, as the program joins them.
public class BootTests
{
    /// <summary>
    /// Read anew on each use because every Game.Start builds a new scope, and a resolver kept from
    /// an earlier test would hold the old services.
    /// </summary>
    static IObjectResolver Container => LifetimeScopeManager.Instance.Container;

    [Fact]
    public void ComboHoldsItsCountWhileTheWindowRunsDownThenExpires()
    {
        Game.Start();
        var combo = Container.Resolve<ComboManager>();
        // The first kill returns 1 and a second kill 0.1 s later returns 2. The count still reads
        // 2 at 0.2 s after that kill and reads 0 at 0.4 s, so the window runs out between those
        // two times.
        Assert.Equal(1, combo.SetComboKill("kid"));
        Engine.Run(0.1f);
        Assert.Equal(2, combo.SetComboKill("kid"));
        Engine.Run(0.2f);
        Assert.Equal(2, combo.GetComboKill("kid"));
        Engine.Run(0.2f);
        Assert.Equal(0, combo.GetComboKill("kid"));
    }

    [Fact]
    public void PauseStopsUpdateEventButNotTheNoTimeScaleOne()
    {
        Game.Start();
        int scaled = 0, unscaled = 0;
        Container.Resolve<UpdateEvent>().AddListener(() => scaled++);
        Container.Resolve<UpdateNoTimeScaleEvent>().AddListener(() => unscaled++);
        GameManager.Instance.Pause = true;
        Engine.Run(0.5f);
        Assert.Equal(0, scaled);
        // Thirty unscaled ticks in 0.5 s mean Engine.Run steps at 60 frames per second, and
        // UpdateNoTimeScaleEvent keeps firing while Pause holds UpdateEvent at zero.
        Assert.Equal(30, unscaled);
        GameManager.Instance.Pause = false;
        // After unpausing, one frame gives exactly one scaled tick, so UpdateEvent stored no ticks
        // during the pause.
        Engine.Frame();
        Assert.Equal(1, scaled);
    }

    [Fact]
    public void TimerKillsOnceAfterItsDurationRemovedNeverRunsNoScaleRunsWhilePaused()
    {
        Game.Start();
        int kills = 0, removed = 0, noScale = 0;
        MyTimerAction.Instance.AddTimingAction(0.5f, null, () => kills++);
        var gone = MyTimerAction.Instance.AddTimingAction(0.2f, () => removed++, () => removed++);
        // AddTimingAction returns a handle that RemoveTimingAction accepts. Removed before any
        // frame runs, neither of its callbacks may ever fire.
        MyTimerAction.Instance.RemoveTimingAction(gone);
        Engine.Run(0.4f);
        Assert.Equal(0, kills);
        Engine.Run(0.5f);
        // The 0.5 s action has not fired at 0.4 s and has fired exactly once by 0.9 s, so its
        // final callback is not repeated.
        Assert.Equal(1, kills);
        Assert.Equal(0, removed);
        GameManager.Instance.Pause = true;
        // The no-scale action fires once within 0.5 s even though Pause is on, because it counts
        // unscaled time.
        MyTimerAction.Instance.AddNoScaleTimeAction(0.3f, () => noScale++);
        Engine.Run(0.5f);
        Assert.Equal(1, noScale);
    }

    [Fact]
    public void MessageBoxPausesAndHidesAfterItsDurationANewOneTakesOverTheTimerCloseUnpauses()
    {
        Game.Start();
        var box = GameManager.Instance.GetComponentsInChildren<MessageBox>(true)[0];
        // Show sets timeScale to 0, yet the box still hides after 1.1 s, so its own timer counts
        // unscaled time and restores timeScale to 1 when it hides.
        box.Show("hello", 1f, Color.red);
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("hello", box._tmpText.text);
        Engine.Run(1.1f);
        Assert.False(box.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);

        box.Show("first", 1f, Color.red);
        Engine.Run(0.6f);
        // A second Show at 0.6 s restarts the timer, because the box is still up 1.2 s after the
        // first Show. Leaving out the color resets the text to white.
        box.Show("again", 1f);
        Assert.Equal(Color.white, box._tmpText.color);
        Engine.Run(0.6f);
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Close hides the box at once and puts timeScale back to 1 without waiting for the timer.
        box.Close();
        Assert.False(box.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AchievementsReadZeroWithoutASaveAndASavedCountIsReadBack()
    {
        Game.Start();
        var achivements = Container.Resolve<AchivementManager>();
        // The save folder is emptied by Game.Start, so an unsaved key reads 0. A call with no
        // count adds 1, while a call with a count sets that count: 1 becomes 5 rather than 6, and
        // the next plain call gives 6.
        Assert.Equal(0, achivements.GetAchiveMent("PassKid"));
        achivements.SetAchiveMent("PassKid");
        Assert.Equal(5, achivements.SetAchiveMent("PassKid", 5));
        Assert.Equal(6, achivements.SetAchiveMent("PassKid"));
        achivements.SaveAchiveMent();

        var next = new AchivementManager();
        // The check made right after Forget expects AsyncInit to have read the saved 6 before
        // returning, which holds here because the asset request finishes without waiting.
        next.AsyncInit().Forget();
        Assert.Equal(6, next.GetAchiveMent("PassKid"));
        Assert.NotEmpty(next.aimAchiveMent.allAchiveMentAim);
    }

    [Fact]
    public void BundleGivesItsAssetsOfThatTypeAndAMissingOneGivesNullAndLogs()
    {
        Game.Start();
        Directory.CreateDirectory(Application.streamingAssetsPath);
        // The bundle holds three objects, one of another type, and the loader must return only the
        // AbilityCard entries, in file order.
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "cards.bundle"),
            "[{\"$type\":\"AbilityCard\",\"name\":\"Speed\"},{\"$type\":\"AimAchiveMent\"},{\"$type\":\"AbilityCard\",\"name\":\"Hold\"}]");
        var cards = StreamingAssetsLoader.LoadAssetsFromBundle<AbilityCard>("cards.bundle").GetAwaiter().GetResult();
        Assert.Equal(new[] { "Speed", "Hold" }, cards.Select(c => c.name));

        // A missing file fails at once, so the awaiter is already complete with a null result, and
        // the loader logs a message that names the file.
        var missing = StreamingAssetsLoader.LoadAssetsFromBundle<AbilityCard>("missing.bundle").GetAwaiter();
        Assert.True(missing.IsCompleted);
        Assert.Null(missing.GetResult());
        Assert.Contains(Game.Logs, l => l.Contains("missing.bundle"));
    }

    [Fact]
    public void WeightedDrawsNeverChooseAZeroWeight()
    {
        var weights = new[] { 0f, 1f, 0f, 2f };
        var picked = new HashSet<int>();
        // Six hundred seeds, negative ones included, must only ever pick indexes 1 and 3, the two
        // weights above zero.
        for (int seed = -300; seed < 300; seed++)
        {
            picked.Add(MyMath.GetRandomFromWeights(seed, weights));
        }
        Assert.Equal(new[] { 1, 3 }, picked.OrderBy(i => i));

        // The third argument acts as the weight. Draws must land only in the 0–1 and 10–11 ranges
        // and never in the two ranges weighted 0.
        var ranges = new[] { new MyRandom.Range(5, 6, 0), new MyRandom.Range(0, 1, 1), new MyRandom.Range(7, 8, 0), new MyRandom.Range(10, 11, 3) };
        for (int i = 0; i < 600; i++)
        {
            float v = new MyRandom().GetWeightedRandom(ranges);
            Assert.True(v <= 1 || v >= 10, $"drew {v}");
        }
    }

    [Fact]
    public void GodRefusesDamageTheKillingHitDiesOnceAndReviveCancelsTheDespawn()
    {
        Game.Start("Level");
        Engine.Run(2.6f);
        var kids = Object.FindObjectsOfType<Kid>();
        var (revived, dead) = (kids[0], kids[1]);
        var health = revived.GetComponent<Health>();
        int died = 0;
        health.OnDie += () => died++;
        health.SetGod(true);
        // With god mode on, Dodelta refuses the hit and returns false. With it off, the killing
        // hit returns true, a later hit on the dead kid returns false, and OnDie fires only once.
        Assert.False(health.Dodelta(1));
        health.SetGod(false);
        Assert.True(health.Dodelta(1));
        Assert.False(health.Dodelta(1));
        Assert.Equal(1, died);
        Assert.True(dead.GetComponent<Health>().Dodelta(1));
        // Reviving one dead kid cancels its pending despawn. After 3.5 s it is still active and
        // alive, while the kid left dead has been deactivated.
        revived.Revive();
        Engine.Run(3.5f);
        Assert.True(revived.gameObject.activeSelf);
        Assert.False(health.IsDie);
        Assert.False(dead.gameObject.activeSelf);
    }

    [Fact]
    public void RoomsEventsExampleLogsBothTransitions()
    {
        Game.Start();
        var rooms = new GameObject("Rooms").AddComponent<RoomsEventsExample>();
        // The example only logs. The assertions fix the exact text with the current room first and
        // the previous room second.
        rooms.StartedRoomTransition(2, 1);
        rooms.FinishedRoomTransition(3, 2);
        Assert.Contains("Started Room Transition - Current Room:2 - Previous Room:1", Game.Logs);
        Assert.Contains("Finished Room Transition - Current Room:3 - Previous Room:2", Game.Logs);
    }
}
