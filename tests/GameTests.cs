/*
 * Drives the game scene one frame at a time and checks its behaviour with xUnit facts. Launch
 * clears PlayerPrefs when asked, loads the scene, and lets an optional callback set GameController
 * fields before the first frame. RunUntil and Run then advance frames by Engine.time, and
 * Engine.Frame(true) is used as a tap. Saved progress lives in PlayerPrefs, so a later launch
 * within a test reads what earlier runs saved.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scene that example/ loads, frame by frame, tapping as a player who watches the nails.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The inspector runs after Scene.Load but before the first frame is advanced, so the field
    /// values it sets are in place when that frame runs.
    /// </summary>
    private static GameController Launch(Action<GameController> inspector = null, bool newPlayer = false)
    {
        // newPlayer deletes every saved key first, giving a fresh install; otherwise the launch
        // keeps whatever earlier launches saved.
        if (newPlayer)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
        var game = Scene.Load();
        inspector?.Invoke(game);
        Engine.Frame();
        return game;
    }

    /// <summary>
    /// Stops when the condition holds or after the given seconds of Engine.time. A timeout does not
    /// fail, so callers rely on later asserts. The condition is checked before each frame, so one
    /// already true advances nothing.
    /// </summary>
    private static void RunUntil(Func<bool> condition, float seconds = 10)
    {
        for (float end = Engine.time + seconds; Engine.time < end && !condition();)
            Engine.Frame();
    }

    /// <summary>
    /// A condition that never holds turns RunUntil into a fixed wait.
    /// </summary>
    private static void Run(float seconds) => RunUntil(() => false, seconds);
    /// <summary>
    /// Nails whose canHit() is false, such as ones already driven in, drop out of Live.
    /// </summary>
    private static Nail[] Live => UnityEngine.Object.FindObjectsOfType<Nail>().Where(n => n.canHit()).ToArray();
    private static float Off(Nail nail) => nail.transform.position.x - GameController.instance.getCurrentCenterX();
    /// <summary>
    /// A nail is at the top when above y 1.5 and within window of the centre in x. For example, an
    /// Off of 0.1 passes the default 0.15 but fails 0.01.
    /// </summary>
    private static bool AtTop(Nail nail, float window = 0.15f) => nail.transform.position.y > 1.5f && Math.Abs(Off(nail)) < window;
    private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    private static void Click(string name) => GameObject.Find(name).GetComponent<Button>().onClick.Invoke();

    /// <summary>Taps when a nail is at the top, again until one hit has landed.</summary>
    private static void HitTopNail()
    {
        // The loop stops once the summed numHits differs from this baseline. That also happens
        // when a hit nail leaves Live. At most 20 taps are tried.
        int hits = Live.Sum(n => n.numHits);
        for (int i = 0; i < 20 && Live.Sum(n => n.numHits) == hits; i++)
        {
            // Wait for a top nail, tap on that frame, then allow 0.1 s for the hit to register
            // before rechecking.
            RunUntil(() => Live.Any(n => AtTop(n)));
            Engine.Frame(true);
            Run(0.1f);
        }
    }

    /// <summary>Taps when no nail is near the top, so the hammer meets the wheel.</summary>
    private static void MissOnWheel()
    {
        // With every live nail below y 0, none is near the top when the tap comes.
        RunUntil(() => Live.All(n => n.transform.position.y < 0));
        Engine.Frame(true);
        Run(0.2f);
    }

    [Fact]
    public void LaunchShowsTheTutorialFirstAndReadsSavedProgressLater()
    {
        var game = Launch(newPlayer: true);
        Assert.True(game.tutorial.activeSelf);
        Assert.Equal(2, Live.Length);
        Assert.Equal(new[] { "Level 1", "0", "0", "$150" }, new[] { "WorldText", "ScoreText", "HighscoreText", "GoldText" }.Select(Text));
        Assert.Equal("Hammer0(Clone)", game.hammer.name);
        // No frames before the first tap may move the first nail.
        var resting = Live[0].transform.position;
        Run(1);
        Assert.Equal(resting, Live[0].transform.position);

        // A copy of the GameDataManager object should lose its component after one frame, leaving
        // the instance with a single data entry.
        var copy = UnityEngine.Object.Instantiate(GameDataManager.instance.gameObject, new Vector3(0, 0), new Quaternion());
        Engine.Frame();
        Assert.True(copy.GetComponent<GameDataManager>() == null);
        Assert.Single(GameDataManager.instance.data);

        HitTopNail();
        // A single hit is saved as highscore 1, yet the next launch still shows the tutorial.
        game = Launch();
        Assert.Equal("1", Text("HighscoreText"));
        Assert.True(game.tutorial.activeSelf);
    }

    [Fact]
    public void InspectorSwitchesDoWhatTheySay()
    {
        Launch(newPlayer: true);
        HitTopNail();
        int gold = PlayerPrefs.GetInt("currentGold", 0);

        // testMoney sets the shown gold and autoWin lets one tap clear level 1. The saved
        // currentGold should stay at what the previous run left.
        var game = Launch(g => { g.testMoney = 999; g.autoWin = true; });
        Assert.Equal("$999", Text("GoldText"));
        Engine.Frame(true);
        Run(3);
        Assert.Equal("Level 2", Text("WorldText"));
        Assert.Equal(10, Camera.main.transform.position.x, 3);
        Assert.Equal(gold, PlayerPrefs.GetInt("currentGold", 0));

        // deleteSaveData resets highscore and gold to their defaults on this launch.
        Launch(g => g.deleteSaveData = true);
        Assert.Equal("0", Text("HighscoreText"));
        Assert.Equal("$150", Text("GoldText"));
    }

    [Fact]
    public void TapDrivesTheTopNailInAndStartsTheWheel()
    {
        var game = Launch(newPlayer: true);
        // Exactly one nail must sit within 0.01 of the centre before the first tap.
        var nail = Live.Single(n => AtTop(n, 0.01f));
        float y = nail.transform.position.y;
        Engine.Frame(true);
        Run(0.3f);
        Assert.False(nail.canHit());
        // The driven nail should end 1.5 from its parent's origin, and the wheel should carry it
        // more than 0.3 right of centre.
        Assert.Equal(1.5f, ((Vector2)nail.transform.localPosition).magnitude, 3);
        Assert.Equal("1", Text("ScoreText"));
        Assert.Equal(1, PlayerPrefs.GetInt("Highscore", 0));
        Assert.False(game.tutorial.activeSelf);
        Assert.True(Off(nail) > 0.3f);
        Assert.False(game.isDead);
    }

    [Fact]
    public void MissingOrHittingANailOffCentreEndsTheRun()
    {
        var game = Launch(newPlayer: true);
        HitTopNail();
        // A tap with no nail near the top kills the run. Within 2 s the end screen shows score 1
        // and no NewRecord object.
        MissOnWheel();
        Assert.True(game.isDead);
        Run(2);
        Assert.True(game.endGameUI.activeSelf);
        Assert.Equal("1", Text("EndScore"));
        Assert.Null(GameObject.Find("NewRecord"));

        game = Launch();
        HitTopNail();
        HitTopNail();
        Run(3);
        // Waits for a nail within 0.9 of centre but more than 0.75 to its left, then taps it. This
        // off-centre hit should kill the run, leave the nail rotated and record best 2.
        RunUntil(() => Live.Any(n => AtTop(n, 0.9f) && Off(n) < -0.75f));
        var nail = Live.Single(n => AtTop(n, 0.9f));
        Engine.Frame(true);
        Run(2);
        Assert.True(game.isDead);
        Assert.NotEqual(new Quaternion(), nail.transform.rotation);
        Assert.Equal("2", Text("EndBest"));
        Assert.NotNull(GameObject.Find("NewRecord"));
    }

    [Fact]
    public void ClearingALevelBringsTheNextWheelWithOneMoreNail()
    {
        var game = Launch(newPlayer: true);
        // Each pass taps up to ten times until the level text changes, then waits 3 s. After level
        // 1 there should be 3 live nails within 2.6 of x 10, with the camera at 10. After level 2
        // there should be 4 nails around x 20.
        for (int level = 1; level <= 2; level++)
        {
            for (int i = 0; i < 10 && Text("WorldText") == "Level " + level; i++)
                HitTopNail();
            Run(3);
            Assert.Equal(level + 2, Live.Length);
            Assert.All(Live, n => Assert.InRange(n.transform.position.x, 10 * level - 2.6f, 10 * level + 2.6f));
            Assert.Equal(10 * level, Camera.main.transform.position.x, 3);
            Assert.Equal("Level " + (level + 1), Text("WorldText"));
        }
        // Clearing levels stores NeedTutorial as 1, and the next launch hides the tutorial.
        Assert.Equal(1, PlayerPrefs.GetInt("NeedTutorial", 0));
        Assert.False(Launch().tutorial.activeSelf);
    }

    /// <summary>
    /// Builds an inspector that zeroes every special-nail chance, fills nailMinLevels with seven 1s
    /// and starts with three nails. It then applies the one chance under test.
    /// </summary>
    private static Action<GameController> Only(Action<GameController> chance) => g =>
    {
        g.nailMinLevels = Enumerable.Repeat(1, 7).ToList();
        g.goldNailChance = g.doubleNailChance = g.reverseNailChance = g.fasterNailChance = g.slowerNailChance = 0;
        g.initialNails = 3;
        chance(g);
    };

    /// <summary>
    /// For a pure z rotation, atan2(z, w) is half the angle in radians, and 360/π converts it to
    /// full degrees. For example, z 0.5 and w 0.866 give π/6, which becomes 60°.
    /// </summary>
    private static float WheelAngle(Transform wheel) => 360 / MathF.PI * MathF.Atan2(wheel.rotation.z, wheel.rotation.w);

    /// <summary>Hits two nails of one kind and returns how far the wheel turns in the next 0.2 s.</summary>
    private static float TurnAfterTwoHits(Action<GameController> chance, int effect)
    {
        var game = Launch(Only(chance), newPlayer: true);
        // The wheel is taken as the grandparent of a nail's transform.
        var wheel = Live[0].transform.parent.parent;
        HitTopNail();
        HitTopNail();
        Assert.True(game.nailsEffects[effect].activeSelf);
        float angle = WheelAngle(wheel);
        Run(0.2f);
        return WheelAngle(wheel) - angle;
    }

    [Fact]
    public void SpecialNailsGiveGoldTakeTwoHitsAndChangeTheTurning()
    {
        // With only gold nails, one hit should add 3 to 12 gold to the 150 start. The total shows
        // on the label and as a floating +amount text.
        Launch(Only(g => g.goldNailChance = 1), newPlayer: true);
        HitTopNail();
        int gold = PlayerPrefs.GetInt("currentGold", 0);
        Assert.InRange(gold, 153, 162);
        Assert.Equal("$" + gold, Text("GoldText"));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<TextMesh>(), t => t.text == "+" + (gold - 150));

        // A double nail stays live after one hit, resting 2 from the centre. A second tap once it
        // is 0.2 right of centre should drive it to 1.5 without ending the run.
        var game = Launch(Only(g => g.doubleNailChance = 1));
        var nail = Live.Single(n => AtTop(n, 0.01f));
        HitTopNail();
        Assert.Equal(1, nail.numHits);
        Assert.Equal(2, ((Vector2)nail.transform.localPosition).magnitude, 3);
        RunUntil(() => Off(nail) > 0.2f);
        Engine.Frame(true);
        RunUntil(() => !nail.canHit(), 0.2f);
        Assert.True(Off(nail) > 0.4f);
        Assert.Equal(1.5f, ((Vector2)nail.transform.localPosition).magnitude, 1);
        Assert.False(game.isDead);

        // Callers pass effect index 0 for faster, 1 for slower and 2 for reverse. Over 0.2 s,
        // faster nails turn past -30°, slower ones between -15° and -1°, and reversed ones past
        // +10°.
        Assert.True(TurnAfterTwoHits(g => g.fasterNailChance = 1, 0) < -30);
        Assert.InRange(TurnAfterTwoHits(g => g.slowerNailChance = 1, 1), -15, -1);
        Assert.True(TurnAfterTwoHits(g => g.reverseNailChance = 1, 2) > 10);
    }

    [Fact]
    public void SkinsPanelBuysAndSelectsTheHammerOfTheNextLaunch()
    {
        var game = Launch(newPlayer: true);
        // Child 4 of the end screen is the skins button. Pulse returns the largest scale offset
        // from 1 seen within 4 s, stopping early once it passes 0.01.
        var skinsButton = game.endGameUI.transform.GetChild(4);
        float Pulse()
        {
            float most = 0;
            RunUntil(() => (most = Math.Max(most, Math.Abs(skinsButton.localScale.x - 1))) > 0.01f, 4);
            return most;
        }
        HitTopNail();
        MissOnWheel();
        Assert.True(Pulse() > 0.01f);
        Click("SkinsButton");
        int gold = PlayerPrefs.GetInt("currentGold", game.initialGold);
        // Two purchases are expected to cost a single skinPrice, leaving exactly one of Skin1 and
        // Skin2 unlocked.
        Click("BuySkin");
        Click("BuySkin");
        Assert.Equal(gold - SkinsInterface.skinPrice, PlayerPrefs.GetInt("currentGold", 0));
        int skin = Enumerable.Range(1, 2).Single(i => PlayerPrefs.GetInt("Skin" + i, 0) == 1);
        // 3 - skin picks the other of 1 and 2. Clicking that locked skin leaves the selection at
        // 0, while clicking the owned one stores its number.
        Click("Skin" + (3 - skin));
        Assert.Equal(0, PlayerPrefs.GetInt("currentSelectedSkin", 0));
        Click("Skin" + skin);
        Assert.Equal(skin, PlayerPrefs.GetInt("currentSelectedSkin", 0));

        // The next launch uses the chosen hammer and counts two unlocked skins. After a miss, the
        // skins button should no longer pulse.
        game = Launch();
        Assert.Equal("Hammer" + skin + "(Clone)", game.hammer.name);
        Assert.Equal(2, game.getTotalUnlocked());
        skinsButton = game.endGameUI.transform.GetChild(4);
        HitTopNail();
        MissOnWheel();
        Assert.Equal(0, Pulse());
    }

    [Fact]
    public void BuyingWithEverySkinUnlockedTakesNoGold()
    {
        var game = Launch(g => g.testMoney = 1000, newPlayer: true);
        var panel = game.endGameUI.transform.GetChild(5).GetComponent<SkinsInterface>();
        // Three buys with 1000 gold should reach three unlocked skins while charging only twice.
        for (int i = 0; i < 3; i++)
            panel.buy();
        Assert.Equal(3, game.getTotalUnlocked());
        Assert.Equal(1000 - 2 * SkinsInterface.skinPrice, PlayerPrefs.GetInt("currentGold", 0));
    }

    [Fact]
    public void LevelsPastTheRoutinesTurnLikeTheLast()
    {
        Launch(newPlayer: true);
        var routines = MovementRotines.instance;
        // Level 9 is expected to get the same animation object as level 3, and level 1 a different
        // one.
        Assert.Same(routines.getAnimation(3), routines.getAnimation(9));
        Assert.NotSame(routines.getAnimation(1), routines.getAnimation(3));
    }
}
