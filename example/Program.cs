// The start: the host's part. It loads the game's scene on the engine stand-in, runs frames and turns
// typed commands into input.
using System.Linq;
using Assets.Scripts;
using EZObjectPools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene in code. It creates each object and fills the fields its scripts read, in place
/// of a scene file.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Planets run from 2 &lt;&lt; 0 = 2 up to 2 &lt;&lt; 10 = 2048. Each value gets its own planet
    /// pool, effect pool and best-planet icon, all named by that value.
    /// </summary>
    public const int PlanetCount = 11;

    /// <summary>
    /// Builds the scene's objects and fills their inspector fields; the GameManager comes last.
    /// </summary>
    public static GameManager Load()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        var score = Add<ScoreManager>("ScoreManager");
        score.scoreText = Add<Text>("Score");
        score.scoreText.text = "0";
        score.bestScoreText = Add<Text>("Best");
        score.bestScoreText.text = "★0★";

        var undo = Add<UndoManager>("UndoManager");
        undo.admobManager = Add<AdmobManager>("AdmobManager");
        undo.undoBtn = Add<Button>("UndoButton");
        undo.undoText = Add<Text>("UndoText");
        undo.undoTimer = Add<Text>("UndoTimer");
        // Show prints the timer only while this object is active. While the video image is
        // enabled, Show prints "watch" instead of the undo count.
        undo.undoTimer.gameObject.SetActive(false);
        undo.videoImg = Add<Image>("VideoImage");
        undo.videoImg.enabled = false;

        var ui = Add<UIManager>("UIManager");
        ui.gamePanel = new GameObject("GamePanel");
        var panel = ui.gamePanel.AddComponent<CanvasGroup>();
        // The panel starts hidden, and Show prints the game text only while alpha is above 0.
        panel.alpha = 0;
        panel.blocksRaycasts = panel.interactable = false;
        ui.gameText = Add<Text>("GameText");
        ui.gameOverPopUp = new GameObject("GameOverPopUp");
        ui.gameOverPopUp.SetActive(false);
        ui.settingsPanel = Add<RectTransform>("SettingsPanel");
        // The panel starts at the closed anchor. Show calls it open only when pivot.x equals
        // settingsPanelAnchorOpened exactly, so a panel still sliding reads as closed.
        ui.settingsPanel.pivot = new Vector2(ui.settingsPanelAnchorClosed, 0.5f);
        ui.grid = new GameObject("Grid");
        ui.soundToggle = Add<Toggle>("SoundToggle");
        // The sound, vibration and grid commands in Do only set isOn, and these listeners carry
        // each change on to UIManager.
        ui.soundToggle.onValueChanged.AddListener(ui.ToggleSounds);
        ui.vibrationToggle = Add<Toggle>("VibrationToggle");
        ui.vibrationToggle.onValueChanged.AddListener(ui.ToggleVibrations);
        ui.gridToggle = Add<Toggle>("GridToggle");
        ui.gridToggle.onValueChanged.AddListener(ui.ToggleGrid);

        var planetPools = new GameObject("PlanetPools");
        foreach (int i in Enumerable.Range(0, PlanetCount))
            Pool("Planet" + (2 << i), true).transform.SetParent(planetPools.transform);
        Add<MergeEffectManager>("MergeEffectManager").effectPools =
            Enumerable.Range(0, PlanetCount).Select(i => Pool("Effect" + (2 << i), false)).ToArray();
        Add<BpLineManager>("BpLine").planets =
            Enumerable.Range(0, PlanetCount).Select(i => new GameObject("BpIcon" + (2 << i))).ToArray();

        // This object stays inactive while its fields are filled. The stub engine sends Awake as
        // soon as a behaviour is added to an active object, so waking is put off until every field
        // below is set. SetActive(true) then wakes the behaviours on it.
        var go = new GameObject("GameManager");
        go.SetActive(false);
        go.AddComponent<SwipeDetector>();
        var gm = go.AddComponent<GameManager>();
        gm.targetFps = FPS.FPS60;
        gm.scoreManager = score;
        gm.undoManager = undo;
        gm.gridManager = Add<GridManager>("GridManager");
        gm.uiManager = ui;
        gm.planetPools = planetPools;
        gm.audioSource = Add<AudioSource>("Audio");
        go.SetActive(true);
        return gm;
    }

    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// The template is inactive so that each copy the pool makes starts hidden. Only planet
    /// templates carry PlanetEntity. The pool makes four copies first, and AutoResize adds more
    /// when all of them are in use.
    /// </summary>
    static EZObjectPool Pool(string name, bool planet)
    {
        var template = new GameObject(name);
        template.SetActive(false);
        if (planet)
            template.AddComponent<PlanetEntity>();
        var pool = Add<EZObjectPool>(name + "Pool");
        pool.Template = template;
        pool.PoolSize = 4;
        pool.AutoResize = true;
        return pool;
    }
}

public static class Program
{
    static GameManager gm;

    public static void Main()
    {
        gm = Scene.Load();
        System.Console.WriteLine("Commands: left, right, up, down, undo, restart, settings, close, sound on|off, " +
            "vibration on|off, grid on|off, leaderboard, achievements, back, wait N, quit");
        // Half a second of frames gives each behaviour its Start and first Updates before the
        // first board is printed.
        Engine.Run(0.5f);
        Show();
        string line;
        // The loop stops on the quit command or when input runs out.
        while (!Engine.HasQuit && (line = System.Console.ReadLine()) != null)
        {
            // Words are split on single spaces, so "sound  on" gives an empty second word and
            // turns sound off.
            Do(line.Trim().ToLowerInvariant().Split(' '));
            if (!Engine.HasQuit)
                Show();
        }
        // Reached at the end of input: quitting here still sends the pause and quit messages.
        if (!Engine.HasQuit)
            Application.Quit();
    }

    static void Do(string[] command)
    {
        var ui = gm.uiManager;
        var undoButton = gm.undoManager.undoBtn;
        // Any second word other than "on", or no second word at all, means off.
        bool on = command.Length > 1 && command[1] == "on";
        switch (command[0])
        {
            case "left": Swipe(-1, 0); break;
            case "right": Swipe(1, 0); break;
            case "up": Swipe(0, 1); break;
            case "down": Swipe(0, -1); break;
            // The undo is skipped while the button is not interactable, as a tap on a disabled
            // button would be.
            case "undo": if (undoButton.interactable) undoButton.onClick.Invoke(); break;
            case "restart": ui.Restart(); break;
            case "settings": ui.OpenSettings(); break;
            case "close": ui.CloseSettings(); break;
            case "sound": ui.soundToggle.isOn = on; break;
            case "vibration": ui.vibrationToggle.isOn = on; break;
            case "grid": ui.gridToggle.isOn = on; break;
            case "leaderboard": ui.OpenLeaderBoard(); break;
            case "achievements": ui.OpenAchievements(); break;
            // Escape is held for the next frame only, because Input.Clear at the end of each frame
            // drops it.
            case "back": Engine.KeyDown(KeyCode.Escape); break;
            // "wait" with no number, or with one that cannot be read, throws.
            case "wait": Engine.Run(float.Parse(command[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            // Returns before the half-second run below.
            case "quit": Application.Quit(); return;
            default: System.Console.WriteLine("Unknown command: " + string.Join(" ", command)); break;
        }
        // Half a second of frames lets the slides, merges and delayed calls a command starts play
        // out before the board is shown.
        Engine.Run(0.5f);
    }

    /// <summary>
    /// A finger pressed mid-screen and released 300 pixels away, one frame later.
    /// </summary>
    public static void Swipe(int x, int y)
    {
        // This is the screen centre, (540, 960) on the stub's 1080 by 1920 screen.
        var start = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Engine.MouseDown(start);
        // The press and the release must fall in different frames. The detector sees the press in
        // this frame, Input is then cleared, and the release is read in the next frames that run.
        Engine.Frame();
        // 300 pixels is well over SwipeDetector's 50-pixel minimum.
        Engine.MouseUp(start + new Vector3(x, y, 0) * 300);
    }

    static void Show()
    {
        var ui = gm.uiManager;
        var undo = gm.undoManager;
        Utilities.ShowMatrixOnConsole(gm.currentMatrix);
        System.Console.WriteLine($"Score {gm.scoreManager.scoreText.text}  Best {gm.scoreManager.bestScoreText.text}  " +
            $"Undo {(undo.videoImg.enabled ? "watch" : undo.undoText.text)}" +
            (undo.undoTimer.gameObject.activeSelf ? $" ({undo.undoTimer.text} s)" : ""));
        if (ui.gamePanel.GetComponent<CanvasGroup>().alpha > 0)
            System.Console.WriteLine(ui.gameText.text);
        System.Console.WriteLine($"Best planet {BpLineManager.instance.maxPlanetValue}  Settings " +
            (ui.settingsPanel.pivot.x == ui.settingsPanelAnchorOpened ? "open" : "closed") +
            $"  Sound {OnOff(ui.soundToggle)}  Vibration {OnOff(ui.vibrationToggle)}  Grid {OnOff(ui.gridToggle)}");
    }

    static string OnOff(Toggle toggle) => toggle.isOn ? "on" : "off";
}
