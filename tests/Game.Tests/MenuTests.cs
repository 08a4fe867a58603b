/*
 * Drives the game's menu, level and achievement scenes through the Game, Engine and Keyboard
 * helpers and asserts on what results. Each test first starts the game or loads a scene, then
 * clicks buttons, presses keys or calls components directly, and advances simulated time with
 * Engine.Frame or Engine.Run. The static helpers at the top share one pattern: load a scene, then
 * run one frame before looking up objects. Saved state set through ES3 or the menu's Save button
 * carries into the next scene, which several tests check after a reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using Lean.Pool;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Menu, abilities, school bus, achievements and music, through the scenes play/ builds.
public class MenuTests
{
    /// <summary>
    /// Looks the object up on every access, so after a reload it refers to the new scene's Man; if
    /// no object has that name, Find returns null and reading transform throws.
    /// </summary>
    static Transform Man => GameObject.Find("Man").transform;

    // The level with these abilities saved, as the menu's save button leaves them.
    static void Level(params string[] abilities)
    {
        Game.Start();
        ES3.Save("SelectedAbilities", new List<string>(abilities));
        SceneManager.LoadScene("Level");
        // Unity's LoadScene finishes on the next frame, so this frame must run before the level's
        // objects can be found.
        Engine.Frame();
    }

    static void Reload(string scene)
    {
        SceneManager.LoadScene(scene);
        // The same one-frame wait as in Level, so lookups after a reload see the new scene.
        Engine.Frame();
    }

    /// <summary>
    /// UnityEvent.Invoke calls the listeners directly, so no raycast happens and the button's
    /// interactable flag is not checked.
    /// </summary>
    static void Click(string name) => Game.Find<Button>(name).onClick.Invoke();

    /// <summary>
    /// Reads a private instance field by reflection; GetField returns null for a wrong name or a
    /// private field declared on a base type, which makes GetValue throw.
    /// </summary>
    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    // The first kid of the queue at the begin point, 8 s into the level.
    static GameObject FrontKid()
    {
        Engine.Run(8);
        // Picks the kid with the smallest x, e.g. kids at x -3 and -2 give the one at -3; First
        // throws if no Kid exists yet.
        return Object.FindObjectsOfType<Kid>().OrderBy(k => k.transform.position.x).First().gameObject;
    }

    /// <summary>
    /// Takes the bullet prefab from the scene's Soldier, spawns it from the pool at the given point
    /// and aims it straight down.
    /// </summary>
    static void Shoot(Vector3 at) =>
        LeanPool.Spawn(Game.Find<Soldier>("Soldier").bullet, at, Quaternion.identity).GetComponent<MoveMent>().SetDirection(Vector2.down);

    static GameObject Car => Game.Find<SpawnCarPoint>("SpawnCarPoint").allcar[0].car;

    static GameObject Spawn(string prefab, Vector3 at) =>
        LeanPool.Spawn(Field<GameObject>(Sign_Crossing_Begin.instance, prefab), at, Quaternion.identity);

    [Fact]
    public void CardsToggleUnderTheLimitSavedOnesRedNextStart()
    {
        Game.Start("Menu");
        Color Card(string n) => Game.Find<Image>(n).color;
        Click("Speed");
        Assert.Equal(Color.red, Card("Speed"));
        Click("Speed");
        Assert.Equal(Color.white, Card("Speed"));
        Click("Speed");
        // With Speed selected, Strong stays white, so a second pick is refused while one card is
        // selected.
        Click("Strong");
        Assert.Equal(Color.white, Card("Strong"));
        Click("Save");
        Reload("Menu");
        var cards = Object.FindObjectsOfType<Ability>();
        // Seven ability cards are expected after the reload, and only the saved Speed card is red.
        Assert.Equal(7, cards.Length);
        foreach (var a in cards)
        {
            Assert.Equal(a.AbilityName == "Speed" ? Color.red : Color.white, a.GetComponent<Image>().color);
            var sprite = a.GetComponent<Image>().sprite;
            Assert.NotNull(sprite);
            // The card's sprite must be the same object as the AbilityCard resource's image,
            // loaded by path, e.g. "AbilityCard/Speed".
            Assert.Same(((AbilityCard)Resources.Load("AbilityCard/" + a.AbilityName)).image, sprite);
        }
    }

    [Fact]
    public void AddAAbilityCountsSavedPicksDeselectFreesTheSlot()
    {
        Game.Start("Menu");
        Click("Speed");
        Click("Save");
        Reload("Menu");
        var m = Game.Find<AbilityManager>("AbilityManager");
        // The saved Speed pick already fills the slot, so Strong is refused.
        Assert.False(m.AddAAbility("Strong"));
        // Adding an already selected name deselects it and still returns false, which frees the
        // slot for Strong.
        Assert.False(m.AddAAbility("Speed"));
        Assert.True(m.AddAAbility("Strong"));
        m.SaveAbility();
        Assert.Equal(new[] { "Strong" }, ES3.Load<List<string>>("SelectedAbilities", null));
    }

    [Fact]
    public void SpeedAddsTenToMansSpeed()
    {
        Level("Speed");
        float x = Man.position.x;
        Keyboard.Press("d");
        Engine.Run(1);
        // Speed 3 + 10 with the start-up easing; plain speed 3 covers under 3 units.
        Assert.InRange(Man.position.x - x, 11, 13);
    }

    [Fact]
    public void StrongKnocksTheCarAwayManNotFrozen()
    {
        Level("Strong");
        Man.position = new Vector3(0, -1, 0);
        // Runs frames until a log line starting with the hit prefix for Man appears; the 900-frame
        // cap stops the loop if no car hits, and the test goes on either way.
        for (int i = 0; i < 900 && !Game.Logs.Any(l => l.StartsWith("撞到目标!Man")); i++) Engine.Frame();
        // The car that hit is taken to be the one nearest Man.
        var car = Object.FindObjectsOfType<Car>().OrderBy(c => Vector2.Distance(c.transform.position, Man.position)).First().transform;
        float y = car.position.y;
        Keyboard.Press("d");
        Engine.Run(0.3f);
        Assert.True(car.position.y > y + 1, "the car flies up instead of driving on down the lane");
        Assert.True(Man.position.x > 0.1f, "Man walks on at once");
    }

    [Fact]
    public void RiviveStandsAShotKidUpDespawnCancelled()
    {
        Level("Rivive");
        var kid = FrontKid();
        // Man stands half a unit right of the kid, so the kid is in reach when e is tapped after
        // the shot.
        Man.position = kid.transform.position + Vector3.right * 0.5f;
        Shoot(kid.transform.position);
        Engine.Run(0.2f);
        Assert.True(kid.GetComponent<Health>().IsDie);
        Game.Tap("e");
        Engine.Run(4);
        Assert.True(kid.activeSelf);
        Assert.Equal(3, kid.layer);
        Assert.Equal(Quaternion.identity, kid.transform.rotation);
        Assert.False(kid.GetComponent<Health>().IsDie);
    }

    [Fact]
    public void ThrowFliesTheKidUnhurtAndItLands()
    {
        Level("Throw");
        var kid = FrontKid();
        var start = kid.transform.position;
        Man.position = start + Vector3.down * 0.5f;
        // One frame passes so the moved Man is in place before the tap.
        Engine.Frame();
        Game.Tap("e");
        Assert.True(kid.GetComponent<CanBeThrow>().IsSky);
        Shoot(kid.transform.position);
        Engine.Run(0.2f);
        // The bullet hits the flying kid, as the log shows, but the kid does not die.
        Assert.Contains(Game.Logs, l => l.StartsWith("撞到目标!Kid"));
        Assert.False(kid.GetComponent<Health>().IsDie);
        Engine.Run(1.5f);
        Assert.False(kid.GetComponent<CanBeThrow>().IsSky);
        Assert.True(kid.transform.position.x > start.x + 1);
        // The kid lands no more than 0.1 below its starting height.
        Assert.InRange(kid.transform.position.y, start.y - 0.1f, start.y);
    }

    [Fact]
    public void HoldCarriesTheNearestKidWhilePressed()
    {
        Level("Hold");
        var kid = FrontKid();
        Man.position = kid.transform.position + Vector3.down * 0.5f;
        Engine.Frame();
        // Press keeps the key down until Release, unlike Tap, so the kid stays carried while Man
        // walks.
        Keyboard.Press("e");
        Engine.Frame();
        Assert.Same(Man, kid.transform.parent);
        Keyboard.Press("d");
        Engine.Run(0.5f);
        // Kid and Man match in x to three decimal places, so the kid moves with its parent.
        Assert.Equal(Man.position.x, kid.transform.position.x, 3);
        Assert.True(kid.transform.position.x > 3.5f);
        Keyboard.Release("e");
        Engine.Frame();
        Assert.Null(kid.transform.parent);
        Assert.False(kid.GetComponent<CanBeHold>().IsHold);
    }

    [Fact]
    public void HeldKidLiftedWontWalkFlyingKidSafeFromCars()
    {
        // Passing no abilities saves an empty list.
        Level();
        var kid = FrontKid();
        var k = kid.GetComponent<Kid>();
        var hold = kid.GetComponent<CanBeHold>();
        Man.position = kid.transform.position + Vector3.up * 0.5f;
        hold.BeHold(Man);
        // Being held lifts the kid to y 0.7, and Walk does nothing while it is held.
        Assert.Equal(0.7f, kid.transform.position.y, 3);
        k.Walk();
        Assert.False(k.isWalk);
        hold.BeRelease();
        Assert.Equal(0, kid.transform.position.y, 3);
        Assert.False(hold.IsHold);
        kid.GetComponent<CanBeThrow>().BeThrow(-1);
        // A car spawned right on the flying kid hits it but does not kill it.
        LeanPool.Spawn(Car, kid.transform.position, Quaternion.identity);
        Engine.Run(1.5f);
        Assert.False(kid.GetComponent<Health>().IsDie);
        Assert.Contains(Game.Logs, l => l.StartsWith("撞到目标!Kid"));
        Assert.True(kid.transform.position.x < 2);
        Assert.False(kid.GetComponent<CanBeThrow>().IsSky);
    }

    [Fact]
    public void BusAt20sSeatsUnseatsLeavesWithPassengers()
    {
        Level("SchoolBus");
        Engine.Run(19.9f);
        // No bus has come at 19.9 s; by 22.4 s there is exactly one, since Single throws on zero
        // or several.
        Assert.Empty(Object.FindObjectsOfType<SchoolBus>());
        Engine.Run(2.5f);
        var bus = Object.FindObjectsOfType<SchoolBus>().Single().transform;
        var seat = bus.GetComponent<Seat>();
        var parked = bus.position;
        Engine.Run(0.5f);
        // The bus stays parked for 0.5 s and shows its icon, which is when e and q work on it.
        Assert.Equal(parked, bus.position);
        Assert.True(seat.icon.activeSelf);
        // Man where he starts, the kids where they queue.
        Game.Tap("e");
        // The seated kid becomes a child of the first seat transform.
        var kid = seat.allSeats[0].GetChild(0).GetComponent<Kid>();
        Assert.True(kid.IsSit);
        Game.Tap("q");
        Assert.Null(kid.transform.parent);
        Assert.False(kid.IsSit);
        Game.Tap("e");
        Assert.True(kid.IsSit);
        // Tapping s with a 1.5 s duration sends the bus off: the icon hides and the bus leaves to
        // the left a few seconds later.
        Game.Tap("s", 1.5f);
        Assert.Equal(parked, bus.position);
        Assert.False(seat.icon.activeSelf);
        Engine.Run(5);
        Assert.True(bus.position.x < parked.x);
        // Moving the bus to x -15.5 makes it deactivate within 0.5 s, together with the kid still
        // seated in it.
        bus.position = new Vector3(-15.5f, parked.y, 0);
        Engine.Run(0.5f);
        Assert.False(bus.gameObject.activeSelf);
        Assert.False(kid.gameObject.activeSelf);
    }

    [Fact]
    public void BumperStopsCarShotsAtHalfHealthStartFire()
    {
        Level();
        var bus = Spawn("SchoolBus", new Vector3(0.5f, -0.7f, 0));
        var lane = Game.Find<DOTweenPath>("SpawnCarPoint");
        var car = LeanPool.Spawn(Car, lane.wps[0], Quaternion.identity).transform;
        // The car starts at the lane's first waypoint and follows the DOTweenPath.
        car.GetComponent<Car>().BeginMove(lane, 1);
        Engine.Run(2.5f);
        // After 2.5 s the car is held between y 0.5 and 1, above the bus placed at y -0.7.
        Assert.InRange(car.position.y, 0.5f, 1);
        Shoot(bus.transform.position);
        Engine.Run(0.1f);
        // GameObject.Find only sees active objects, so a Fire clone appears only after the second
        // hit.
        Assert.Null(GameObject.Find("Fire(Clone)"));
        Shoot(bus.transform.position);
        Engine.Run(0.1f);
        Assert.NotNull(GameObject.Find("Fire(Clone)"));
    }

    [Fact]
    public void SeatRefusesSittingKidAndFourthUnseatsLastIn()
    {
        Level();
        var seat = Spawn("SchoolBus", new Vector3(6, -0.7f, 0)).GetComponent<Seat>();
        // The four kids stand at x 5, 4, 3 and 2, left of the bus at x 6.
        var kids = Enumerable.Range(0, 4).Select(i => Spawn("kid", new Vector3(5 - i, 0, 0))).ToArray();
        seat.AddPassenger(kids[0].GetInstanceID());
        // Adding the same kid twice takes only one seat.
        seat.AddPassenger(kids[0].GetInstanceID());
        foreach (var k in kids.Skip(1)) seat.AddPassenger(k.GetInstanceID());
        // The three seats fill in order and the fourth kid gets no parent.
        Assert.Equal(new[] { "Seat0", "Seat1", "Seat2", null }, kids.Select(k => k.transform.parent?.name));
        Assert.False(kids[3].GetComponent<Kid>().IsSit);
        // RemovePassenger unseats the last kid seated, kids[2], which frees Seat2 for the fourth
        // kid.
        seat.RemovePassenger();
        Assert.Null(kids[2].transform.parent);
        Assert.False(kids[2].GetComponent<Kid>().IsSit);
        seat.AddPassenger(kids[3].GetInstanceID());
        Assert.Equal("Seat2", kids[3].transform.parent.name);
    }

    [Fact]
    public void EveryTargetDoneOrCountedGotoMenu()
    {
        Game.Start();
        var a = LifetimeScopeManager.Instance.Container.Resolve<AchivementManager>();
        var targets = a.aimAchiveMent.allAchiveMentAim;
        // The first target is met exactly and the second is one short of its aim.
        a.SetAchiveMent(targets[0].aimAchiveMentData.AchiveMentVarible, targets[0].aimAchiveMentData.Aim);
        a.SetAchiveMent(targets[1].aimAchiveMentData.AchiveMentVarible, targets[1].aimAchiveMentData.Aim - 1);
        a.SaveAchiveMent();
        // The saved values are reloaded before the Achievement scene builds its list.
        a.AsyncInit();
        Reload("Achievement");
        Assert.Equal(targets.Count, GameObject.Find("Content").transform.childCount);
        foreach (var t in targets)
        {
            var e = GameObject.Find(t.UIName).transform;
            // One entry is built per target: child 1 shows the name and child 2's image is enabled
            // only when the count reaches the aim.
            int n = a.GetAchiveMent(t.aimAchiveMentData.AchiveMentVarible);
            bool done = n >= t.aimAchiveMentData.Aim;
            Assert.Equal(t.UIName, e.GetChild(1).GetComponent<TMP_Text>().text);
            Assert.Equal(done, e.GetChild(2).GetComponent<Image>().enabled);
            // An unmet target's text is its info plus a suffix with the current count, e.g. aim 5
            // and count 4 end in "4"; a met one shows the info alone.
            Assert.Equal(t.aimAchiveMentData.info + (done ? "" : "现在是:" + n), e.GetChild(2).GetChild(0).GetComponent<TMP_Text>().text);
        }
        Assert.True(GameObject.Find(targets[0].UIName).transform.GetChild(2).GetComponent<Image>().enabled);
        // GotoMenu loads the menu, so after one frame the list is gone and the ability panel is
        // present.
        Click("GotoMenu");
        Engine.Frame();
        Assert.Null(GameObject.Find("Content"));
        Assert.NotNull(GameObject.Find("AbilityPanel"));
    }

    [Fact]
    public void MusicOnThenOffAndKeptOffSpacePrintsAddress()
    {
        Game.Start("Menu");
        Assert.True(Game.Find<Toggle>("BGM").isOn);
        Assert.True(Game.Find<AudioSource>("BGM").isPlaying);
        // Setting isOn fires the toggle's onValueChanged, which stops the music.
        Game.Find<Toggle>("BGM").isOn = false;
        Assert.False(Game.Find<AudioSource>("BGM").isPlaying);
        Reload("Menu");
        // The off setting is kept across the reload, and the music stays silent.
        Assert.False(Game.Find<Toggle>("BGM").isOn);
        Assert.False(Game.Find<AudioSource>("BGM").isPlaying);
        var console = Console.Out;
        var printed = new StringWriter();
        // Console output is captured only around the click, so the printed address can be checked.
        Console.SetOut(printed);
        Click("GotoPelbevexSpace");
        Console.SetOut(console);
        Assert.Contains("https://space.example/00000000", printed.ToString());
    }
}
