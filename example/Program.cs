// The start: Unity is not here, so this host does the engine's part. It registers the build list,
// builds each scene's objects with their fields filled, raises the trigger messages, animation
// events and button clicks that the engine and the player would, and runs frames with scripted input.
using System;
using System.IO;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent?.transform);
        return go;
    }

    static GameObject Player(Vector3 at)
    {
        GameObject player = Make("Player");
        player.transform.position = at;
        Make("Model", player).AddComponent<Animator>();
        player.AddComponent<Collider>();
        player.AddComponent<Playermovement>();
        player.AddComponent<MoveStraightAnimation>();
        player.AddComponent<KnockBackScript>();
        player.AddComponent<PlayerRecording>();
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>().gameObject.AddComponent<bl_CameraOrbit>();
        return player;
    }

    static void MainMenu()
    {
        Make("Input").AddComponent<CutomInput>();
        Make("Fader").AddComponent<Animator>().gameObject.AddComponent<FadeBetweenScenes>();
        Make("Music").AddComponent<MusicManager>().levelMusic = new[] { "event:/Music/Menu", "", "", "", "", "", "", "", "", "", "", "event:/Music/Intro", "event:/Music/Level1" };
        GameObject.FindObjectOfType<MusicManager>().gameObject.AddComponent<dontdestroyonload>();
        Make("Stats").AddComponent<AnalyticsTracker>();
        GameObject menu = Make("Mainmenu");
        menu.AddComponent<Deselector>();
        var handler = menu.AddComponent<buttonhandler>();
        handler.mainmenu = Make("Main", menu);
        handler.levelselection = Make("Saves", menu);
        handler.optionsmenu = Make("Options", menu);
        handler.devSelection = Make("Dev", menu);
        handler.saveImages = new RawImage[3];
        handler.saveTexts = new TMP_Text[3];
        for (int i = 0; i < 3; i++)
        {
            handler.saveImages[i] = Make("SaveImage" + (i + 1), handler.levelselection).AddComponent<RawImage>();
            handler.saveTexts[i] = Make("SaveText" + (i + 1), handler.levelselection).AddComponent<TMP_Text>();
        }
        handler.defaultSaveSprite = new Texture2D(192, 108);
        handler.StartButton = Make("StartText", handler.mainmenu).AddComponent<TMP_Text>();
        handler.ContinueButton = handler.StartButton.gameObject;
    }

    static void Intro()
    {
        Player(Vector3.zero);
        GameObject exit = Make("LevelExit");
        exit.AddComponent<LoadSceneOnEnter>();
        exit.transform.position = new Vector3(0, 0, 5);
        // The exit faces into the level; the player walks out against its forward.
        exit.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
    }

    static void Level()
    {
        Player(Vector3.zero);
        GameObject echo = Make("Echo");
        echo.AddComponent<Rigidbody>().isKinematic = true;
        echo.AddComponent<Animation>().AddClip(new AnimationClip { length = 2 }, "Dissolve");
        var spline = echo.AddComponent<FollowSpline>().Set("animator", Make("EchoModel", echo).AddComponent<Animator>());
        spline.Mesh = spline.transform.GetChild(0).gameObject;
        var platform = Make("TimePlatform").AddComponent<TimePlatform>();
        platform.belongingEcho = echo;
        platform.coloring = Coloring.orange;
        Make("Box").AddComponent<Box>().transform.position = new Vector3(3, 0, 3);
        GameObject pause = Make("Pausemenu");
        pause.AddComponent<Deselector>();
        var menu = pause.AddComponent<Pausemenu>();
        menu.pause = Make("Pause", pause);
        menu.saveImage = Make("SaveImage", menu.pause).AddComponent<RawImage>();
        menu.NavigationMenu = Make("Navigation", menu.pause);
        menu.OptionsMenu = Make("Options", menu.pause);
        menu.SaveMenu = Make("Save", menu.pause);
        Make("SaveView", menu.SaveMenu);
        Make("Saved", menu.SaveMenu).SetActive(false);
        menu.QuitMenu = Make("Quit", menu.pause);
        menu.BugMenu = Make("Bug", menu.pause);
        menu.pause.SetActive(false);
    }

    static void Tap(Enum control)
    {
        Engine.Press(control);
        Engine.Frame();
        Engine.Release(control);
        Engine.Frame();
    }

    static void Main()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "timejump-example");
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
        Directory.CreateDirectory(Application.persistentDataPath);
        Engine.AddScene(0, "Mainmenu", MainMenu);
        Engine.AddScene(11, "Intro", Intro);
        Engine.AddScene(12, "Level1", Level);
        var fader = new Func<FadeBetweenScenes>(() => FadeBetweenScenes.instance.GetComponent<FadeBetweenScenes>());

        Console.WriteLine("== 1. Main menu with three empty slots; New Game in slot 1");
        SceneManager.LoadSceneAsync(0);
        Engine.Frame();
        var handler = GameObject.FindObjectOfType<buttonhandler>();
        Console.WriteLine($"Slots: {string.Join(" | ", Array.ConvertAll(handler.saveTexts, t => t.text))}; start button: {handler.StartButton.text}");
        handler.LoadSaveGame(1);
        fader().ChangeScene();
        Engine.Frame();
        Console.WriteLine($"Loaded scene {SceneManager.GetActiveScene().buildIndex} ({SceneManager.GetActiveScene().name})");

        Console.WriteLine("== 2. The player walks into the level exit");
        var player = GameObject.FindObjectOfType<Playermovement>();
        Engine.Press(KeyCode.W);
        while (player.transform.position.z < 4.5f) Engine.Frame();
        Engine.Release(KeyCode.W);
        GameObject.FindObjectOfType<LoadSceneOnEnter>().SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Engine.Frames(20);
        Console.WriteLine($"Player walked out to {player.transform.position}; fading to scene {SceneManager.GetActiveScene().buildIndex + 1}");
        fader().ChangeScene();
        Engine.Frame();
        Console.WriteLine($"Loaded scene {SceneManager.GetActiveScene().buildIndex} ({SceneManager.GetActiveScene().name})");

        Console.WriteLine("== 3. Record a walk on the time platform, then the time jump");
        player = GameObject.FindObjectOfType<Playermovement>();
        var platform = GameObject.FindObjectOfType<TimePlatform>();
        platform.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
        Tap(KeyCode.F);
        Engine.Press(KeyCode.D);
        Engine.Frames(25);
        Engine.Release(KeyCode.D);
        Console.WriteLine($"Recorded {platform.splineVectors.Count} waypoints on the {platform.getColorOfPlatform()} platform, player at {player.transform.position}");
        Tap(KeyCode.F);
        Console.WriteLine($"Time jump: player back at {player.transform.position}");
        var echo = platform.belongingEcho;
        Engine.Frames(150);
        Console.WriteLine($"The echo replayed the path to {echo.transform.position}");

        Console.WriteLine("== 4. Pause, save slot 1 and back to the main menu");
        Tap(KeyCode.Escape);
        var pause = GameObject.FindObjectOfType<Pausemenu>();
        Console.WriteLine($"Pause menu open: {pause.pause.activeSelf}, time scale {Time.timeScale}");
        pause.Save();
        Console.WriteLine("Saved: " + File.ReadAllText(Application.persistentDataPath + "/savedata1.sav"));
        pause.BackToMainmenu();
        fader().ChangeScene();
        Engine.Frame();
        handler = GameObject.FindObjectOfType<buttonhandler>();
        Console.WriteLine($"Slot 1: {handler.saveTexts[0].text.Replace("\n", " / ")}; start button: {handler.StartButton.text}");

        Console.WriteLine("== 5. Quit");
        handler.QuitGame();
        Console.WriteLine("Game ended: " + !Engine.running);
    }
}
