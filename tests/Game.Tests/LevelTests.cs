/*
 * Plays the Level scene through Game.Start("Level") and drives it with Engine.Run, Engine.Frame
 * and key taps. It checks the kid waves, the Man's controls, scoring, cars, the soldier and plane
 * attacks, and the combo score. The helpers look objects up again on every call, so they see the
 * scene as it stands after spawns and pool returns. Many tests move kids, cars or the Man by hand
 * onto signs, cars or the end marker instead of waiting for them to walk there. They then let
 * scripts and the physics step react over the following frames.
 */
using System.Collections.Generic;
using System.Linq;
using Lean.Pool;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// The Level scene as play/ builds it. Queue at 7.5 s: kids at x 3, 3.95, 4.88 (y 0), Man at (3, -1).
public class LevelTests
{
    /// <summary>
    /// Sorted by ascending x, so index 0 is the front of the queue at x 3, because kids walk toward
    /// negative x and the end marker.
    /// </summary>
    static Kid[] Kids() => Object.FindObjectsOfType<Kid>().OrderBy(k => k.transform.position.x).ToArray();
    /// <summary>
    /// Reads the TMP_Text on the given child of a named object. Score parses child 1 of NowScore,
    /// so it throws if that text is not an integer.
    /// </summary>
    static string Text(string name, int child = 0) => GameObject.Find(name).transform.GetChild(child).GetComponent<TMP_Text>().text;
    static int Score => int.Parse(Text("NowScore", 1));
    static bool Dead(Component c) => c.GetComponent<Health>().IsDie;
    /// <summary>
    /// Child 0 of a kid is its selection icon, and only the kid at the front of the queue shows it.
    /// </summary>
    static bool Icon(Kid k) => k.transform.GetChild(0).gameObject.activeSelf;
    /// <summary>
    /// Null while no active object named MessageBox exists, so it also serves as the check that the
    /// end box has appeared.
    /// </summary>
    static string Message => GameObject.Find("MessageBox")?.GetComponentInChildren<TMP_Text>().text;

    // Puts a kid just before the end marker, where its judgeEnd ray sends it back to the pool.
    static void SendOff(Kid k)
    {
        // The kid goes to y 0, on the walking line, and 0.2 s of frames gives the ray time to see
        // the marker.
        k.transform.position = new Vector3(-5.2f, 0, 0);
        Engine.Run(0.2f);
    }

    [Fact]
    public void WavesSpawnOneByOneQueueCountDownAndEndWithTheScore()
    {
        Game.Start("Level");
        // The sign shows 5 before any kid spawns and 2 once the first wave's three are out, so it
        // counts the kids not yet spawned.
        Assert.Equal("5", Text("Sign_Crossing_Begin"));
        Engine.Run(0.7f);
        // Kids appear one per 1.2 s step (1, 2, then 3) and the count stays at 3, so a wave holds
        // three kids.
        foreach (var n in new[] { 1, 2, 3, 3 })
        {
            Engine.Run(1.2f);
            Assert.Equal(n, Kids().Length);
        }
        Assert.Equal("2", Text("Sign_Crossing_Begin"));
        Engine.Run(2.7f);
        var q = Kids();
        // The front kid stops at x 3 to one decimal place, and the gap between the two back kids
        // lies between 0.6 and 1.2.
        Assert.Equal(3f, q[0].transform.position.x, 1);
        Assert.InRange(q[2].transform.position.x - q[1].transform.position.x, 0.6f, 1.2f);
        Assert.All(q, k => Assert.False(k.isWalk));
        // Sends off the front kid each round until the end box appears, capped at 60 rounds of 0.2
        // s (12 s).
        for (int i = 0; i < 60 && Message == null; i++)
        {
            if (Kids().Length > 0) SendOff(Kids()[0]);
            else Engine.Run(0.2f);
        }
        Assert.Equal("0", Text("Sign_Crossing_Begin"));
        Assert.StartsWith("Lose! Score:", Message);
        Assert.EndsWith("/1000", Message);
        // No kid passed, so the end box reads Lose with the score over 1000, and it has paused the
        // game with timeScale 0.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ManMovesSelectsTheFrontKidPassesAndStopsIt()
    {
        Game.Start("Level");
        Engine.Run(7.5f);
        var q = Kids();
        Assert.True(Icon(q[0]));
        Assert.False(Icon(q[1]) || Icon(q[2]));
        // Holding f for 0.3 s starts the front kid walking, and holding a for 0.5 s moves the Man
        // more than 0.5 to the left.
        Game.Tap("f", 0.3f);
        Assert.True(q[0].isWalk);
        var man = GameObject.Find("Man").transform;
        float x = man.position.x;
        Game.Tap("a", 0.5f);
        Assert.True(man.position.x < x - 0.5f);
        // Space stops the walking kid. Its x then stays the same for 1 s and lies mid-road,
        // between 0.5 and 2.9, and the sad sound is logged.
        Game.Tap("space");
        float stopped = q[0].transform.position.x;
        Engine.Run(1);
        Assert.False(q[0].isWalk);
        Assert.Equal(stopped, q[0].transform.position.x);
        Assert.InRange(stopped, 0.5f, 2.9f);
        Assert.Contains(Game.Logs, l => l.StartsWith("MasterAudio: play sad"));
    }

    [Fact]
    public void PassedKidsScoreWithTheComboAndTheFloatingScoreGoesBack()
    {
        Game.Start("Level");
        Engine.Run(1);
        // The score starts at 1000 and drains over time, losing about 9 to 12 points in the first
        // second.
        Assert.InRange(Score, 988, 991);
        Engine.Run(6.5f);
        var popups = new List<ScoreShow>();
        foreach (var add in new[] { 100, 200 })
        {
            // Takes the front kid still waiting in the queue, at x above 2.9, since an earlier
            // passed kid may still be further along.
            var kid = Kids().First(k => k.transform.position.x > 2.9f);
            Game.Tap("f", 0.1f);
            int before = Score;
            kid.transform.position = new Vector3(-2f, 0, 0);
            Engine.Run(0.3f);
            // A pass adds 100 and then 200 as the combo rises, less up to 4 points of drain over
            // the 0.3 s.
            Assert.InRange(Score - before, add - 4, add);
            // Each pass spawns one ScoreShow whose text is the amount added, above y 0. After one
            // more second it is inactive but not destroyed.
            var popup = Object.FindObjectsOfType<ScoreShow>().Single(p => p.GetComponent<TMP_Text>().text == add.ToString());
            Assert.True(popup.transform.position.y > 0);
            popups.Add(popup);
            Engine.Run(1.2f);
        }
        Assert.Equal("2", Text("Sign_Crossing_Pass"));
        Engine.Run(1);
        Assert.All(popups, p => Assert.True(p != null && !p.gameObject.activeSelf));
        // A passed kid brought back over the sign is not counted again.
        Kids()[0].transform.position = new Vector3(-1.5f, 0, 0);
        // A second crossing of the same kid leaves the pass count at 2.
        Engine.Run(1);
        Assert.Equal("2", Text("Sign_Crossing_Pass"));
        // Back from the pool in the next wave, the clones pass again as new kids.
        foreach (var k in Kids()) SendOff(k);
        // Waits up to 6 s, in 0.2 s steps, for two kids of the next wave before moving them past
        // the sign.
        for (int i = 0; i < 30 && Kids().Length < 2; i++) Engine.Run(0.2f);
        foreach (var k in Kids()) k.transform.position = new Vector3(-3f, 0, 0);
        Engine.Run(0.3f);
        // The count goes from 2 to 4, so pooled kids are counted again after they respawn.
        Assert.Equal("4", Text("Sign_Crossing_Pass"));
    }

    [Fact]
    public void CarsKillAndCarryKidsFreezeManAndKeepToTheirMaximum()
    {
        Game.Start("Level");
        // Limits the first car spawn point to one car, so exactly one car is in the scene.
        Object.FindObjectsOfType<SpawnCarPoint>()[0].maxCarCount = 1;
        Engine.Run(7);
        var car = Object.FindObjectsOfType<Car>().Single();
        var kid = Kids()[0];
        Game.Tap("f", 0.2f);
        // A car placed one unit above a walking kid kills it and makes the kid a child of the
        // car's transform.
        car.transform.position = kid.transform.position + Vector3.up;
        Engine.Run(0.3f);
        Assert.Equal(car.transform, kid.transform.parent);
        Assert.True(Dead(kid));
        Engine.Run(0.3f);
        // The carried kid then rides 0.3 above the car's y, checked to three decimals.
        Assert.Equal(car.transform.position.y + 0.3f, kid.transform.position.y, 3);
        var man = GameObject.Find("Man").transform;
        // The Man one unit below the car loses exactly 1 health, from 100 to 99. He cannot move
        // for at least 0.3 s while d is held, and moves again within the next 0.5 s.
        man.position = car.transform.position + Vector3.down;
        Engine.Run(0.1f);
        Assert.Equal(99, man.GetComponent<Health>().CurrentHealth);
        var p = man.position;
        Keyboard.Press("d");
        Engine.Run(0.3f);
        Assert.Equal(p, man.position);
        Engine.Run(0.5f);
        Keyboard.Release("d");
        Assert.True(man.position.x > p.x);
        // The lane holds one car at most; the despawn at the path's end frees the slot for the next.
        int most = 0, spawns = 0;
        var last = new HashSet<Car> { car };
        var end = car.transform.position;
        // Steps frame by frame to 20 s, recording the first car's last position before any new car
        // appears and counting cars that were not in the previous frame.
        while (Time.time < 20)
        {
            if (car.gameObject.activeSelf && spawns == 0) end = car.transform.position;
            Engine.Frame();
            var now = Object.FindObjectsOfType<Car>();
            most = Mathf.Max(most, now.Length);
            spawns += now.Count(c => !last.Contains(c));
            last = new HashSet<Car>(now);
        }
        // The first car reaches below y -5.8 before it is despawned, at most one car exists at a
        // time, and at least one new car spawns.
        Assert.True(end.y < -5.8f);
        Assert.Equal(1, most);
        Assert.True(spawns > 0);
    }

    [Fact]
    public void SoldierAndPlaneKillKidsAndEffectsGoBackOnTime()
    {
        Game.Start("Level");
        Engine.Run(7.5f);
        var q = Kids();
        q[0].transform.position = new Vector3(-1.5f, 0, 0);
        // The plane comes now rather than after its 20 s delay.
        var point = GameObject.Find("PlaneSpawnPoint");
        point.SetActive(false);
        point.GetComponent<SpawnPoint>().delay = 0;
        point.SetActive(true);
        // The missile appears between 2.9 and 3.1 s after the spawn point is turned back on with
        // no delay.
        Engine.Run(2.9f);
        Assert.Null(GameObject.Find("Missile(Clone)"));
        Engine.Run(0.2f);
        Assert.NotNull(GameObject.Find("Missile(Clone)"));
        GameObject boom = null;
        // Waits up to 300 frames for the explosion. It must be below y 0, and the missile must be
        // gone by the same frame.
        for (int i = 0; i < 300 && boom == null; i++)
        {
            Engine.Frame();
            boom = GameObject.Find("BoomFxCircle(Clone)");
        }
        Assert.True(boom.transform.position.y < 0);
        Assert.Null(GameObject.Find("Missile(Clone)"));
        Engine.Frame();
        // One frame after the blast, the two kids left in the queue are dead, while the front kid,
        // moved to x -1.5, is not.
        Assert.True(Dead(q[1]) && Dead(q[2]));
        Engine.Run(0.55f);
        // The explosion effect goes back to the pool within 0.55 s.
        Assert.False(boom.activeSelf);
        // The soldier fires a magazine of 5 from 15 s, one shot per 0.2 s, then reloads for 5 s.
        int Shots() => Game.Logs.Count(l => l.StartsWith("direction:"));
        // Runs to 16.9 s on the clock. The front kid is shot dead and five "direction:" shot logs
        // have been written, each with its trail on.
        Engine.Run(16.9f - Time.time);
        Assert.True(Dead(q[0]));
        Assert.Equal(5, Shots());
        var trails = Object.FindObjectsOfType<TrailRenderer>();
        Assert.All(trails, t => Assert.True(t.enabled));
        // The two kids killed by the blast near 10 s have been deactivated by 16.9 s.
        Assert.False(q[1].gameObject.activeSelf || q[2].gameObject.activeSelf);
        // The last dead kid leaves after its 3 s, so the second wave starts.
        Engine.Run(20.7f - Time.time);
        // At 20.7 s the second wave has one kid and the sign reads 1, and the soldier is still
        // reloading with no sixth shot.
        Assert.Single(Kids());
        Assert.Equal("1", Text("Sign_Crossing_Begin"));
        Assert.Equal(5, Shots());
        // Back in the pool, each bullet's trail is off.
        Assert.Equal(5, trails.Count(t => !t.enabled));
        Engine.Run(0.6f);
        // The fifth shot near 15.8 s plus a 5 s reload lets firing resume before 21.3 s.
        Assert.True(Shots() > 5);
    }

    [Fact]
    public void KidIdlesOnlyAfterArrivingDeathBlocksWalkAndReviveUndoesItUnlessHit()
    {
        Game.Start("Level");
        Engine.Run(1.5f);
        // Idle sent at 1.5 s, while the kid is still walking in, is ignored, so the kid keeps
        // walking.
        Kids()[0].Idle();
        Engine.Frame();
        Assert.True(Kids()[0].isWalk);
        Engine.Run(6);
        var q = Kids();
        var blow = new IGetAttacked.AttackerData(1, 1, Vector3.zero, Vector2.down, 1);
        // The first attack is taken and a second identical one is refused. The killing Dodelta
        // moves the kid to layer 2, and f does not start a dead kid walking.
        Assert.True(q[0].GetAttack(blow));
        Assert.False(q[0].GetAttack(blow));
        q[0].GetComponent<Health>().Dodelta(1);
        Assert.Equal(2, q[0].gameObject.layer);
        Game.Tap("f", 0.2f);
        Assert.False(q[0].isWalk);
        // Revive puts the kid back on layer 3 with identity rotation, so it can be hit and walk
        // again.
        q[0].Revive();
        Assert.Equal(3, q[0].gameObject.layer);
        Assert.Equal(Quaternion.identity, q[0].transform.rotation);
        q[1].Sit();
        // A sitting kid refuses damage. After StandUp it can be killed, and BeHit keeps Revive
        // from saving it, so it is gone 3.2 s later while the first kid stays.
        Assert.False(q[1].GetComponent<Health>().Dodelta(1));
        q[1].StandUp();
        q[1].GetComponent<Health>().Dodelta(1);
        q[1].BeHit();
        q[1].Revive();
        Engine.Run(3.2f);
        Assert.True(q[0].gameObject.activeSelf && !Dead(q[0]));
        Assert.False(q[1].gameObject.activeSelf);
    }

    [Fact]
    public void AttacksHitOnlyLiveTargetsOnTheirLayersAndNotInTheAir()
    {
        Game.Start("Level");
        Engine.Run(7.5f);
        var q = Kids();
        var man = GameObject.Find("Man");
        // Bullets standing on each target: a thrown kid, a kid off the hurt layers and Man behind a disabled one are spared.
        var hits = new List<int>();
        // Of four bullets with zero speed, only the one on the grounded kid on a hurt layer may
        // hit. The thrown kid, the kid on layer 0 and the Man, whose bullet is disabled next, are
        // spared.
        q[1].GetComponent<CanBeThrow>().BeThrow(1);
        q[2].gameObject.layer = 0;
        var bullet = Object.FindObjectsOfType<Soldier>()[0].bullet;
        foreach (var t in q.Select(k => k.transform).Append(man.transform))
        {
            var b = LeanPool.Spawn(bullet, t.position, Quaternion.identity);
            b.GetComponent<MoveMent>().SetDirection(Vector2.zero);
            b.GetComponent<Attack>().OnAttackRegist(hits.Add);
        }
        Object.FindObjectsOfType<Attack>().Single(a => a.transform.position == man.transform.position).SetAttackEnble(false);
        Engine.Frame();
        Assert.Equal(new[] { q[0].gameObject.GetInstanceID() }, hits);
        Assert.False(Dead(q[1]) || Dead(q[2]) || Dead(man.transform));
        // A car bumper: the thrown kid is spared, Man is hurt but not carried, a kid is killed and carried.
        var car = Object.FindObjectsOfType<Car>().Single();
        car.GetAttackStop();
        car.GetComponent<AttackBumb>().OnAttackRegist(hits.Add);
        hits.Clear();
        foreach (var t in new[] { q[1].transform, man.transform, q[2].transform })
        {
            // Layer 3 is restored so the third kid can be hit. The car touches each target for one
            // frame and is then sent to (9, 9) so that every target gets a fresh contact.
            q[2].gameObject.layer = 3;
            car.transform.position = t.position;
            Engine.Frame();
            car.transform.position = new Vector3(9, 9, 0);
            Engine.Frame();
        }
        // Only the Man and the third kid are hit, in that order. The Man loses 1 health and is not
        // parented, while the kid is carried.
        Assert.Equal(new[] { man.GetInstanceID(), q[2].gameObject.GetInstanceID() }, hits);
        Assert.Equal(99, man.GetComponent<Health>().CurrentHealth);
        Assert.Null(man.transform.parent);
        Assert.Equal(car.transform, q[2].transform.parent);
        Assert.False(Dead(q[1]));
    }

    [Fact]
    public void AKidKilledAndCarriedOffCountsOnceAndTheLevelEndsAfterTheLastKid()
    {
        Game.Start("Level");
        // GetNearKid gives 0 with no kids, and later gives the instance id of the front kid.
        Assert.Equal(0, Sign_Crossing_Begin.instance.GetNearKid());
        Engine.Run(7.5f);
        var q = Kids();
        Assert.Equal(q[0].gameObject.GetInstanceID(), Sign_Crossing_Begin.instance.GetNearKid());
        var car = Object.FindObjectsOfType<Car>().Single();
        car.transform.position = q[0].transform.position + Vector3.up;
        Engine.Run(0.2f);
        Assert.Equal(car.transform, q[0].transform.parent);
        SendOff(q[1]);
        SendOff(q[2]);
        // The dead kid is still on the road: no new wave until its Health delay sends it back.
        Engine.Run(2);
        // The sign stays at 2 for 2 s while the carried dead kid is still out, so the next wave
        // waits for it.
        Assert.Equal("2", Text("Sign_Crossing_Begin"));
        // Waits up to 6 s for both kids of the second wave, after which the sign reads 0 because
        // none are left to spawn.
        for (int i = 0; i < 30 && Kids().Length < 2; i++) Engine.Run(0.2f);
        Assert.Equal("0", Text("Sign_Crossing_Begin"));
        SendOff(Kids()[1]);
        Engine.Run(1);
        // No end box while one kid remains. It appears within 0.2 s of the last kid reaching the
        // marker.
        Assert.Null(Message);
        SendOff(Kids()[0]);
        Engine.Run(0.2f);
        Assert.NotNull(Message);
    }

    [Fact]
    public void ComboBonusRisesWithEachScoreDropsALevelPerQuietSpellAndTheDrainStopsAtZero()
    {
        Game.Start("Level");
        var s = Object.FindObjectsOfType<NowScore>()[0];
        // The start's 1000 was the first add, so the level is already 1.
        Assert.Equal(200, s.AddScore(100));
        Assert.Equal(300, s.AddScore(100));
        Engine.Run(3.1f);
        int now = s.NowScore_;
        // After 3.1 s of quiet the level drops from 3 to 2, so the add returns its amount plus 200
        // and the score becomes exactly 5.
        Assert.Equal(5 - now, s.AddScore(5 - now - 200));
        Engine.Run(1);
        // A second of drain removes the 5 points and stops at 0 instead of going negative.
        Assert.Equal(0, s.NowScore_);
        Assert.Equal(0, Score);
    }
}
