// The scene as the engine would load it: its objects and their inspector values, set up in code.
// Prefabs sit under an inactive holder, so they never run. The tests load the same scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Load is the one public entry; the private helpers create objects, parent them, add components
/// and switch objects off.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Setting transform.parent keeps the new object at the world origin, and localPosition is set
    /// after it, so x, y and z are offsets in the parent's space, turned and scaled with it.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static Text MakeText(string name, Transform parent = null) => Make(name, parent).AddComponent<Text>();

    /// <summary>
    /// Returns the same object so it can wrap a Make call. An inactive object hides its whole
    /// subtree from Find, FindObjectsOfType and the frame's Awake, Start and Update.
    /// </summary>
    private static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The listener runs whenever onClick is invoked, as Program does for a click argument naming
    /// this object.
    /// </summary>
    private static Button MakeButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>Ends any running scene and loads this one; its behaviours start at the next frame.</summary>
    public static GameController Load()
    {
        // Unloads first, so the objects of an earlier run are gone, and time and the random seed
        // start over before any new object is made.
        Engine.Unload();
        var prefabs = Inactive(Make("Prefabs")).transform;
        var camera = Make("Main Camera", null, 0, 0, -10);
        camera.AddComponent<Camera>();
        // Not a hammer prefab: a placeholder child of the camera, 5 units up, that the controller
        // gets as its hammer further down.
        var placeholder = Make("Hammer", camera.transform, 0, 5);

        var feedbackCircle = Make("FeedbackCircle", prefabs);
        var fadeText = Make("FadeText", prefabs);
        fadeText.AddComponent<TextMesh>();
        var hammerPrefabs = new List<GameObject>();
        // The three hammer prefabs share one feedback circle and one fade text prefab. Their
        // colliders are triggers, so the engine's collision step leaves them out.
        for (int i = 0; i < 3; i++)
        {
            var hammerPrefab = Make("Hammer" + i, prefabs);
            var hammer = hammerPrefab.AddComponent<Hammer>();
            hammer.feedbackCircle = feedbackCircle;
            hammer.fadeTextPrefab = fadeText;
            var collider = hammerPrefab.AddComponent<CircleCollider2D>();
            collider.radius = 1.1f;
            collider.isTrigger = true;
            Make("Head", hammerPrefab.transform);
            hammerPrefabs.Add(hammerPrefab);
        }

        var wheel = Make("Wheel", prefabs);
        wheel.AddComponent<SpriteRenderer>();
        wheel.AddComponent<CircleCollider2D>().radius = 2;
        var nails = Make("Nails", wheel.transform);
        for (int i = 0; i < 8; i++)
        {
            // Slots sit 45 degrees apart on a circle of radius 2.5, each turned so its local up
            // points away from the centre. For i = 2, angle 90 gives position (-2.5, 0) and up
            // (-1, 0).
            float angle = 45 * i, radians = angle * MathF.PI / 180;
            var slot = Make("Nail" + i, nails.transform, -2.5f * MathF.Sin(radians), 2.5f * MathF.Cos(radians));
            slot.transform.rotation = Quaternion.Euler(0, 0, angle);
            // Scale 0.25 by 1 with box size 1.6 by 1 gives a box 0.4 wide and 1 tall, before the
            // wheel's own scale is applied.
            slot.transform.localScale = new Vector3(0.25f, 1, 1);
            slot.AddComponent<Nail>();
            slot.AddComponent<SpriteRenderer>();
            slot.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 1);
        }

        var bg = Make("Background", prefabs);
        bg.AddComponent<Renderer>().bounds = new Bounds(new Vector3(0, 0), new Vector3(20, 20));

        var sounds = Make("SoundMananger");
        sounds.AddComponent<AudioSource>();
        // SoundMananger.Play looks each sound up by one of these names.
        sounds.AddComponent<SoundMananger>().sounds = new[] { "Board", "Highscore", "Woosh", "WheelBreak", "BossDefeat", "ArrowWrong", "Coin", "Reverse", "Faster", "Slower", "ArrowStack" }
            .Select(n => new Sound { name = n, clip = new AudioClip(n) }).ToList();

        var routines = Make("MovementRotines").AddComponent<MovementRotines>();
        // One routine per level, the first for level 1. The third turns by -180 degrees in 1.5 s,
        // waits 0.3 s, then turns by 180 in 1.5 s: a 3.3 s loop that ends where it began.
        routines.rotines = new List<Rotine>
        {
            new Rotine { movements = new List<Movement> { new Movement { amount = -360, duration = 4 } } },
            new Rotine { movements = new List<Movement> { new Movement { amount = -360, duration = 3 } } },
            new Rotine { movements = new List<Movement> { new Movement { amount = -180, duration = 1.5f }, new Movement { amount = 180, duration = 1.5f, delay = 0.3f } } },
        };

        Make("GameDataManager").AddComponent<GameDataManager>().data = new[] { new GameData() };

        var endGameUI = Inactive(Make("EndGameUI"));
        Make("Fade", endGameUI.transform).AddComponent<Image>();
        var scores = Make("Scores", endGameUI.transform);
        MakeText("EndBest", scores.transform);
        MakeText("EndScore", scores.transform);
        Make("Title", endGameUI.transform);
        Inactive(Make("NewRecord", endGameUI.transform));
        var skinsButton = Make("Skins", endGameUI.transform);
        Make("SkinsButton", skinsButton.transform).AddComponent<Button>();
        var panel = Inactive(Make("SkinsPanel", endGameUI.transform));
        var skins = panel.AddComponent<SkinsInterface>();
        MakeButton("BuySkin", panel.transform, skins.buy);
        for (int i = 0; i < 3; i++)
        {
            // Copies the loop variable. A lambda that captured i itself would see its final value,
            // 3, for every button.
            int skin = i;
            MakeButton("Skin" + i, panel.transform, () => skins.select(skin));
        }

        var game = Make("GameController").AddComponent<GameController>();
        game.wheelPrefab = wheel;
        game.hammerSkins = Enumerable.Range(0, 3).Select(i => new Sprite("HammerSkin" + i)).ToList();
        game.hammerPrefabs = hammerPrefabs;
        game.nailSprites = new[] { "Nail", "DoubleNail", "GoldNail", "FasterNail", "ReverseNail", "SlowerNail", "ThinNail" }.Select(n => new Sprite(n)).ToList();
        // Pairs by index with nailSprites above; both lists hold seven entries.
        game.nailMinLevels = new List<int> { 1, 2, 1, 2, 2, 3, 3 };
        game.wheelSprites = Enumerable.Range(0, 3).Select(i => new Sprite("Wheel" + i)).ToList();
        game.hitParticles = Make("HitParticles").AddComponent<ParticleSystem>();
        game.hammer = placeholder;
        game.nailsEffects = new List<GameObject> { Inactive(Make("FasterEffect")), Inactive(Make("SlowerEffect")), Inactive(Make("ReverseEffect")) };
        game.bgPrefab = bg;
        game.currentWorldUI = MakeText("WorldText");
        game.scoreText = MakeText("ScoreText");
        game.highscoreText = MakeText("HighscoreText");
        game.goldText = MakeText("GoldText");
        game.flashBlink = Inactive(Make("FlashBlink"));
        game.flashBlink.AddComponent<Image>();
        game.tutorial = Inactive(Make("Tutorial"));
        game.endGameUI = endGameUI;
        // Nothing has woken yet: Awake and Start of these behaviours run in the first Engine.Frame
        // after this returns.
        return game;
    }
}
