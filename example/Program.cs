// The host's part for one short game: builds the scene as a scene file would, wires what its inspector
// wires, runs frames and delivers the player's touches. The game itself is in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using Belnolio.Panels;
using HyperCasual.Runner;
using MoreMountains.NiceVibrations;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>A track piece as a scene's prefab carries it: counts the pieces placed and removed.</summary>
public class Piece : MonoBehaviour, IGenerationObjectBehaviour
{
    /// <summary>
    /// Shared by every Piece instance and never reset here; Report prints both counters, so they
    /// cover every track piece made since the program started.
    /// </summary>
    public static int Generated, Deleted;

    /// <summary>
    /// Reached through IGenerationObjectBehaviour when a piece is placed on the track; only objects
    /// carrying Piece are counted, so Start and Finish add nothing.
    /// </summary>
    public void OnGenerated() => Generated++;

    private void OnDestroy() => Deleted++;
}

public static class Program
{
    /// <summary>
    /// Dt makes 30 frames per second, and the target moves Speed * Dt = 0.2 units each frame, so
    /// the 300-frame loop carries it 60 units along z.
    /// </summary>
    const float Dt = 1f / 30f, Speed = 6f;

    /// <summary>An object as the scene holds it: built inactive, fields filled, then made active.</summary>
    static T Add<T>(string name, Transform parent, params (string field, object value)[] fields) where T : Component
    {
        // The object starts inactive so the fields below are already set when SetActive(true)
        // sends Awake and OnEnable; an active object would get Awake from AddComponent while its
        // fields were still empty.
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        // Passing false keeps the local transform as given, and with a null parent the object is a
        // scene root; a child of an inactive parent stays inactive in the hierarchy even after its
        // own SetActive(true).
        gameObject.transform.SetParent(parent, false);
        T component = gameObject.AddComponent<T>();
        foreach ((string field, object value) in fields)
            EngineHost.SetField(component, field, value);
        gameObject.SetActive(true);
        return component;
    }

    /// <summary>
    /// For plain serialized classes that are not components: fields are set by name through
    /// EngineHost.SetField, which throws ArgumentException for a name that no class in the
    /// hierarchy declares.
    /// </summary>
    static T New<T>(params (string field, object value)[] fields) where T : new()
    {
        T value = new T();
        foreach ((string field, object fieldValue) in fields)
            EngineHost.SetField(value, field, fieldValue);
        return value;
    }

    /// <summary>A prefab with start and end children, `length` apart along z.</summary>
    static GameObject Prefab(string name, Transform prefabs, float length, bool isPiece = true)
    {
        var prefab = new GameObject(name);
        prefab.transform.SetParent(prefabs, false);
        if (isPiece)
            prefab.AddComponent<Piece>();
        // The markers sit at plus and minus half the length, so start to end spans exactly
        // `length`; a 2-unit piece gets start at -1 and end at +1.
        foreach ((string end, float z) in new[] { ("start", -length / 2f), ("end", length / 2f) })
        {
            var marker = new GameObject(end);
            marker.transform.SetParent(prefab.transform, false);
            marker.transform.localPosition = new Vector3(0f, 0f, z);
        }
        return prefab;
    }

    /// <summary>One colour and one two-key gradient for each colour role.</summary>
    static Skin MakeSkin(Color from, Color to)
    {
        Skin skin = ScriptableObject.CreateInstance<Skin>();
        // Skip(1) drops the first enum value, None. Each role's colour lies (int)type / 10 of the
        // way from `from` to `to`, so Primary (1) sits at 0.1 and Fog (6) at 0.6, while every role
        // gets the same two-key gradient.
        foreach (SkinColorType type in Enum.GetValues(typeof(SkinColorType)).Cast<SkinColorType>().Skip(1))
        {
            var gradient = new Gradient { colorKeys = new[] { new GradientColorKey(from, 0f), new GradientColorKey(to, 1f) } };
            skin.Colors.Add(new SkinColor(type, Color.Lerp(from, to, (int)type / 10f)));
            skin.Gradients.Add(new SkinGradient(type, gradient));
        }
        return skin;
    }

    /// <summary>
    /// Time.frameCount rises once per EngineHost.Frame and is padded to three characters.
    /// </summary>
    static void Log(string line) => Console.WriteLine($"[frame {Time.frameCount,3}] {line}");

    public static void Main(string[] args)
    {
        // DeleteAll empties the stored preferences and writes the empty store at once, so the best
        // score read back later starts from nothing.
        if (args.Contains("--reset"))
            PlayerPrefs.DeleteAll();

        // Managers first: the objects below use them when they are enabled.
        GameManager game = Add<GameManager>("Game Manager", null);
        // The index i gives FromLevel 1, 2 and 3, with 6, 10 and 14 progress, so level 1 needs 6,
        // level 2 needs 10 and every level from 3 on needs 14.
        LevelManager levels = Add<LevelManager>("Level Manager", null, ("LevelProgressRequirements",
            new[] { 6f, 10f, 14f }.Select((progress, i) => new LevelProgressRequirement { FromLevel = i + 1, RequiredProgress = progress }).ToList()));
        ScoreManager scores = Add<ScoreManager>("Score Manager", null);
        SkinsManager skins = Add<SkinsManager>("Skins Manager", null, ("_lerpTime", 0.5f), ("skins", new List<Skin>
        {
            MakeSkin(new Color(.5f, .8f, 1f, 1f), Color.white),
            MakeSkin(new Color(.1f, .1f, .3f, 1f), Color.black),
        }));
        Add<SkinsSerializeManager>("Skins Serialize Manager", null);
        HapticManager haptics = Add<HapticManager>("Haptic Manager", null);
        Add<LeaderboardManager>("Leaderboard Manager", null);

        // The same inactive-then-active order as Add, so CameraCT is already Background when the
        // setter is enabled.
        var cameraObject = new GameObject("Main Camera");
        cameraObject.SetActive(false);
        Camera mainCamera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<SkinColorSetterBehaviour>().CameraCT = SkinColorType.Background;
        cameraObject.SetActive(true);

        // The track: prefabs under an inactive holder, a root, the target and a deletion point behind it.
        Transform prefabs = new GameObject("Prefabs").transform;
        // The holder is deactivated before any prefab is placed under it, so the templates stay
        // inactive in the hierarchy and the frame loop never runs them.
        prefabs.gameObject.SetActive(false);
        Transform target = new GameObject("Target").transform;
        Transform deletionPoint = new GameObject("Deletion Point").transform;
        // As a child of the target, the deletion point keeps 6 units behind it along z as the
        // target moves.
        deletionPoint.SetParent(target, false);
        deletionPoint.localPosition = new Vector3(0f, 0f, -6f);
        // Every field name here goes through SetField, so a misspelled name throws at start-up
        // instead of leaving a default value.
        var block = New<GenerationBlock>(("root", new GameObject("Track").transform), ("generationRequirements", new[]
        {
            New<GenerationRequirement>(("fromLevel", 1),
                ("startPrefab", Prefab("Start", prefabs, 1f, false)), ("finishPrefab", Prefab("Finish", prefabs, 1f, false)),
                ("generationSettings", new[]
                {
                    New<GenerationSettings>(("prefab", Prefab("Straight", prefabs, 2f)), ("isFirst", true)),
                    New<GenerationSettings>(("prefab", Prefab("Ramp", prefabs, 2f))),
                    New<GenerationSettings>(("prefab", Prefab("Gap", prefabs, 2f)), ("cooldown", 3)),
                })),
        }));
        GenerationManager generation = Add<GenerationManager>("Generation Manager", null, ("generationBlocks", new[] { block }),
            ("target", target), ("deletionPoint", deletionPoint), ("spawnDistance", 12f));

        // The panels: the game panel holds the score, level progress and input panels.
        MenuPanel menu = Add<MenuPanel>("Menu Panel", null);
        // Both panels run Awake and OnEnable inside Add and are then hidden; PanelManager.Open
        // still finds them, because it searches inactive objects too.
        menu.gameObject.SetActive(false);
        GamePanel gamePanel = Add<GamePanel>("Game Panel", null);
        gamePanel.gameObject.SetActive(false);
        // Everything added under the HUD stays inactive in the hierarchy until the game panel
        // itself is opened.
        Transform hud = gamePanel.transform;
        TMP_Text scoreLabel = Add<TextMeshProUGUI>("Score", hud);
        TMP_Text bestLabel = Add<TextMeshProUGUI>("Best Score", hud);
        Add<ScorePanel>("Score Panel", hud, ("ScoreText", scoreLabel), ("BestScoreText", bestLabel));
        TMP_Text levelLabel = Add<TextMeshProUGUI>("Level", hud);
        TMP_Text nextLabel = Add<TextMeshProUGUI>("Next Level", hud);
        // A scene root outside the HUD; Report reads its child images to draw the stage string.
        Transform indicators = new GameObject("Indicators").transform;
        LevelProgressPanel levelPanel = Add<LevelProgressPanel>("Level Progress Panel", hud);
        EngineHost.SetField(levelPanel, "stageProgressSlider", Add<StageProgressSlider>("Stage Slider", levelPanel.transform,
            ("indicatorsContainer", indicators), ("indicatorPrefab", Add<Image>("Indicator", prefabs)),
            ("currentLevelIndicator", levelLabel), ("nextLevelIndicator", nextLabel)));
        EngineHost.SetField(levelPanel, "fillProgressSlider", Add<FillProgressSlider>("Fill Slider", levelPanel.transform,
            ("slider", Add<Slider>("Slider", hud)), ("currentLevelIndicator", levelLabel), ("nextLevelIndicator", nextLabel)));
        InputPanel input = Add<InputPanel>("Input Panel", hud);

        // What the scene's inspector wires, then the host's log lines.
        game.OnGameStart.AddListener(generation.Initialize);
        game.OnGameStart.AddListener(generation.StartInitialGeneration);
        levels.OnRequiredProgressReached.AddListener(levels.EvaluateLevel);
        // The tap position is ignored here; the log listener added further down prints it.
        input.OnTap.AddListener(_ => haptics.TriggerDefault());
        input.OnSwipeRight.AddListener(() => haptics.Vibrate(HapticManager.FeedbackType.SelectionChange));
        levels.OnLevelChange.AddListener(() => haptics.Vibrate(HapticManager.FeedbackType.Success));
        // Added after the game's own listeners, so each log line prints after those have run for
        // the same event.
        game.OnGameStart.AddListener(() => Log("OnGameStart"));
        game.OnGameEnd.AddListener(() => Log("OnGameEnd"));
        levels.OnLevelChangeInt.AddListener(level => Log($"level up to {level}, skin {skins.ActiveSkin.name}"));
        input.OnTap.AddListener(position => Log($"tap at {position} in"));
        input.OnSwipeRight.AddListener(() => Log("swipe right"));

        void Report()
        {
            // One character per indicator, '#' where the image alpha is above 0.6, so three
            // indicators with only the first lit read "#--".
            string stages = string.Concat(Enumerable.Range(0, indicators.childCount)
                .Select(i => indicators.GetChild(i).GetComponent<Image>().color.a > .6f ? '#' : '-'));
            Log($"level {levels.Level} (label {levelLabel.text}->{nextLabel.text}, stages {stages}), " +
                $"progress {levels.GetCurrentProgress()}/{levels.CurrentLevelProgressRequirement.RequiredProgress}, " +
                $"score {scoreLabel.text} best {bestLabel.text}, skin {skins.ActiveSkin.name}, camera {mainCamera.backgroundColor}, " +
                $"pieces generated {Piece.Generated} deleted {Piece.Deleted}");
        }

        // The first frame sends Start to everything active before the menu is opened.
        EngineHost.Frame(Dt);
        PanelManager.Open<MenuPanel>();
        Log($"menu open; skin {skins.ActiveSkin.name}, camera {mainCamera.backgroundColor}");
        EngineHost.Frame(Dt);

        // Start pressed: the button closes the menu and calls OnStartGameClick.
        menu.Close();
        menu.OnStartGameClick();
        Log($"Start pressed: game panel open {gamePanel.gameObject.activeSelf}, best score read back {scores.BestScore}");

        // Transforms already scored; HashSet.Add returns false for a piece seen before, so each
        // piece adds progress and score once.
        var passed = new HashSet<Transform>();
        Screen.dpi = 400f;
        // One event object is reused for both presses; the position the panel sees comes from
        // Input.mousePosition.
        var pointer = new PointerEventData();
        for (int i = 1; i <= 300; i++)
        {
            target.position += Vector3.forward * Speed * Dt;
            // Each piece the target has passed adds progress and score.
            foreach (var piece in block.GeneratedObjects.ToList())
                if (piece.transform.GetComponent<Piece>() && piece.End.position.z < target.position.z && passed.Add(piece.transform))
                {
                    levels.AddProgress(1f);
                    scores.IncreaseScore(1);
                }
            // The first press is released three frames later at the same position. The second
            // moves 200 pixels right and 10 up two frames after the press and is released three
            // frames after that.
            if (i == 60 || i == 120)
            {
                Input.mousePosition = new Vector3(540f, 800f, 0f);
                input.OnPointerDown(pointer);
            }
            if (i == 122)
                Input.mousePosition = new Vector3(740f, 810f, 0f);
            if (i == 63 || i == 125)
                input.OnPointerUp(pointer);
            // Input is delivered before the frame runs, so the panel's per-frame update sees the
            // press or release in that same frame.
            EngineHost.Frame(Dt);
            // Reports at frames 75, 150, 225 and 300.
            if (i % 75 == 0)
                Report();
        }

        // The menu opens again and ends the game.
        gamePanel.Close();
        PanelManager.Open<MenuPanel>();
        // Playing is null after a stop, so the final log prints "none" for it.
        haptics.Cancel();
        EngineHost.Frame(Dt);
        Log($"leaderboard: [{string.Join(", ", Social.ReportedScores.Select(s => s.board + "=" + s.score))}]; " +
            $"haptic playing {MMVibrationManager.Playing?.ToString() ?? "none"}, handheld vibrations {Handheld.Vibrations}");
    }
}
