/*
 * Tests for the main menu and the scripts around it: buttonhandler's save slots, pages and scene
 * changes, slot deletion, the FadeBetweenScenes singleton and cursor modes, the EULA answer file,
 * the analytics tracker, scene music and SaveSystem on missing or broken files. Menu() builds the
 * menu inside Engine.Build and runs one frame, after which the slot texts, images and selection
 * are already set. Saves are therefore written with WriteSave before Menu() is called. Scene
 * changes go through the fader, so tests call ChangeScene from Host after starting one.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Host
{
    /// <summary>
    /// Fills every referenced field inside Engine.Build, then runs a frame; the tests assert right
    /// after it, so the menu has set up its slots by then.
    /// </summary>
    static buttonhandler Menu()
    {
        buttonhandler menu = null;
        Engine.Build(() =>
        {
            // Controls and Fader are made first, since the menu's scene changes go through
            // FadeBetweenScenes.instance.
            Controls();
            Fader();
            GameObject go = Make("Menu");
            go.AddComponent<Deselector>();
            menu = go.AddComponent<buttonhandler>();
            menu.mainmenu = Make();
            menu.levelselection = Make();
            menu.optionsmenu = Make();
            menu.devSelection = Make();
            // Three slots; saveImages[i] and saveTexts[i] show save slot i + 1, as the tests for
            // slots 1 and 2 read them.
            menu.saveImages = new[] { Add<RawImage>(), Add<RawImage>(), Add<RawImage>() };
            menu.saveTexts = new[] { Add<TMP_Text>(), Add<TMP_Text>(), Add<TMP_Text>() };
            menu.defaultSaveSprite = new Texture2D(1, 1);
            menu.StartButton = Add<TMP_Text>();
            menu.ContinueButton = Make();
            menu.FirstSaveSlotButton = Make();
            menu.VideoOptionsButton = Make();
        });
        Engine.Frame();
        return menu;
    }

    [Fact]
    public void MainMenuShowsTheSlotsAndPicksAResolution()
    {
        // 125 seconds shows as "2:5 Minutes": 125 / 60 = 2 whole minutes and 125 % 60 = 5 seconds,
        // with no zero padding.
        WriteSave(1, 125, "Level3", 3);
        // With a 1600 x 1200 desktop the menu ends at 1920 x 1440, as asserted below.
        Screen.currentResolution = new Resolution { width = 1600, height = 1200 };
        buttonhandler menu = Menu();
        Assert.Equal("Level3\n2:5 Minutes", menu.saveTexts[0].text);
        Assert.Equal(4, menu.saveImages[0].texture.width);
        // Slot 2 has no save, so it reads New Game, and slot 3 keeps the default texture.
        Assert.Equal("New Game", menu.saveTexts[1].text);
        Assert.Same(menu.defaultSaveSprite, menu.saveImages[2].texture);
        // A save in any slot makes the start button read Continue and selects ContinueButton.
        Assert.Equal("Continue", menu.StartButton.text);
        Assert.Equal((1920, 1440), (Screen.width, Screen.height));
        Assert.Same(menu.ContinueButton, Selected);
    }

    [Fact]
    public void SavesOfAnotherVersionAreWiped()
    {
        WriteSave(2, 60, "Level4", 4);
        // Replacing the version text makes the stored save belong to another version; the menu
        // deletes the .sav file and its image and writes the current version back.
        File.WriteAllText(dir + "/savedata.txt", "old");
        buttonhandler menu = Menu();
        Assert.False(File.Exists(dir + "/savedata2.sav"));
        Assert.False(File.Exists(dir + "/images/saveimage2.png"));
        Assert.Equal(Application.version, File.ReadAllText(dir + "/savedata.txt"));
        // With no save left the start button reads New Game.
        Assert.Equal("New Game", menu.StartButton.text);
    }

    [Fact]
    public void MenuPagesSceneChangeAndQuit()
    {
        buttonhandler menu = Menu();
        Tap(KeyCode.Escape);
        // levelselectionButton takes a page code: 2 opens the save slots, 3 the options, 4 and
        // then 9 leave the dev page open, and 1 goes back to the main menu; each of 2, 3 and 1
        // also selects that page's first button.
        menu.levelselectionButton(2);
        Assert.Equal(new[] { false, true, false, false }, new[] { menu.mainmenu, menu.levelselection, menu.optionsmenu, menu.devSelection }.Select(g => g.activeSelf));
        Assert.Same(menu.FirstSaveSlotButton, Selected);
        menu.levelselectionButton(3);
        Assert.True(menu.optionsmenu.activeSelf);
        Assert.Same(menu.VideoOptionsButton, Selected);
        menu.levelselectionButton(4);
        menu.levelselectionButton(9);
        Assert.True(menu.devSelection.activeSelf);
        menu.levelselectionButton(1);
        Assert.True(menu.mainmenu.activeSelf);
        Assert.False(menu.devSelection.activeSelf);
        Assert.Same(menu.ContinueButton, Selected);
        Engine.AddScene(5, "Level5", () => { });
        // Changescene only starts the fade; the active scene changes once the fader's ChangeScene
        // runs.
        menu.Changescene(5);
        ChangeScene();
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
        menu.QuitGame();
        // Engine.running reads false once QuitGame has been called.
        Assert.False(Engine.running);
    }

    [Fact]
    public void LoadSaveGameFadesToTheSavedLevelOrTheFirst()
    {
        WriteSave(2, 10, "Level7", 7);
        Engine.AddScene(7, "Level7", () => { });
        Engine.AddScene(11, "Level11", () => { });
        buttonhandler menu = Menu();
        // Slot 3 is empty, so it leads to scene 11 here; slot 2 leads to its saved index 7.
        menu.LoadSaveGame(3);
        ChangeScene();
        Assert.Equal(11, SceneManager.GetActiveScene().buildIndex);
        menu.LoadSaveGame(2);
        // Loading a slot sets the Fade_Out trigger first; the level loads only when ChangeScene
        // runs.
        Assert.Equal("Fade_Out", FadeBetweenScenes.instance.GetComponent<Animator>().triggers.Last());
        ChangeScene();
        Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
        // The loaded slot number is stored in PlayerPrefs under currentUsedSave.
        Assert.Equal(2, PlayerPrefs.GetInt("currentUsedSave"));
    }

    [Fact]
    public void DeleteASlot()
    {
        WriteSave(2, 61, "Level4", 4);
        buttonhandler menu = Menu();
        deleteSavegames delete = null;
        Engine.Build(() =>
        {
            delete = Add<deleteSavegames>();
            // Child 0 is the slot list and child 1 the prompt, hidden at first; the test reads
            // them by child index.
            Make("Slots", delete.gameObject);
            Make("Prompt", delete.gameObject).SetActive(false);
            delete.mainmenu = menu.gameObject;
            delete.deleteSaveButtons.AddRange(new[] { Make(), Make(), Make() });
            delete.saveText = Add<TMP_Text>();
            delete.saveImage = Add<RawImage>();
            delete.DeclineButton = Make();
            delete.FirstSaveSlots = Make();
            delete.deselector = menu.GetComponent<Deselector>();
        });
        // Only slots holding a save show a delete button; here only slot 2 does.
        Assert.Equal(new[] { false, true, false }, delete.deleteSaveButtons.Select(b => b.activeSelf));
        // The Action1 tap comes before the prompt opens, so the Selected checks below follow
        // controller input.
        Tap(InputControlType.Action1);
        delete.OpenDeletePrompt(2);
        // 61 seconds reads "1:1 Minutes", the same minutes:seconds form as the menu slots.
        Assert.Equal("Level4\n1:1 Minutes", delete.saveText.text);
        Assert.Equal(4, delete.saveImage.texture.width);
        Assert.True(delete.transform.GetChild(1).gameObject.activeSelf);
        Assert.Same(delete.DeclineButton, Selected);
        // Deleting removes both the .sav file and the screenshot, resets the menu's slot to New
        // Game, hides that slot's delete button, shows the slot list again and selects
        // FirstSaveSlots.
        delete.finalizeDelete();
        Assert.False(File.Exists(dir + "/savedata2.sav") || File.Exists(dir + "/images/saveimage2.png"));
        Assert.Equal("New Game", menu.saveTexts[1].text);
        Assert.False(delete.deleteSaveButtons[1].activeSelf);
        Assert.True(delete.transform.GetChild(0).gameObject.activeSelf);
        Assert.Same(delete.FirstSaveSlots, Selected);
    }

    [Fact]
    public void FadesSurviveLoadsAndSetTheCursor()
    {
        // Two faders are made, yet only one FadeBetweenScenes is left at the end, and the first
        // one's animator keeps getting the triggers across loads.
        Animator animator = Fader();
        Fader();
        Engine.AddScene(0, "Mainmenu", () => { });
        // Level3's builder makes yet another fader; the Single check below counts all three.
        Engine.AddScene(3, "Level3", () => Fader());
        FadeBetweenScenes.instance.GetComponent<FadeBetweenScenes>().FadeOut(3);
        Assert.Equal("Fade_Out", animator.triggers.Last());
        ChangeScene();
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Fade_In", animator.triggers.Last());
        // Entering the level locks the cursor; returning to index 0 confines it.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        ChangeScene();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.Single(Object.FindObjectsOfType<FadeBetweenScenes>());
        var changer = Add<LevelChanger>();
        changer.animator = animator;
        // LevelChanger sets the same Fade_Out trigger on the animator it is given.
        changer.FadToLevel(2);
        Assert.Equal("Fade_Out", animator.triggers.Last());
    }

    [Fact]
    public void EulaAnswersLanguagesAndTheStatTracker()
    {
        // Builds a new EULA_Handler on each call; Stats is made outside the build, so the caller
        // can check whether the handler destroyed it.
        EULA_Handler Eula(out GameObject tracker)
        {
            EULA_Handler eula = null;
            GameObject stats = Make("Stats");
            Engine.Build(() =>
            {
                eula = Add<EULA_Handler>();
                eula.Stattracker = stats;
                eula.GermanEULA = Make();
                eula.EnglishEULA = Make();
            });
            tracker = stats;
            return eula;
        }
        EULA_Handler first = Eula(out GameObject firstTracker);
        first.SwitchLanguage(1);
        Assert.True(first.EnglishEULA.activeSelf && !first.GermanEULA.activeSelf);
        first.SwitchLanguage(0);
        Assert.True(first.GermanEULA.activeSelf && !first.EnglishEULA.activeSelf);
        // Accepting writes "True" to allowDataSending.txt, keeps the tracker and hides the prompt.
        first.AnswerEULA(true);
        Assert.Equal("True", File.ReadAllText(dir + "/allowDataSending.txt"));
        Assert.True(firstTracker);
        Assert.False(first.gameObject.activeSelf);
        // Once the answer file exists, a new handler destroys itself; after "True" its tracker is
        // kept, after "False" the tracker is destroyed too.
        Assert.False(Eula(out GameObject kept));
        Assert.True(kept);
        File.WriteAllText(dir + "/allowDataSending.txt", "False");
        Assert.False(Eula(out GameObject removed));
        Assert.False(removed);
    }

    [Fact]
    public void AnalyticsRecordsLevelsAndHandsInfoToTheSender()
    {
        // Each scene brings its own tracker, but only one is found after the loads.
        Engine.AddScene(0, "Mainmenu", () => Add<AnalyticsTracker>());
        Engine.AddScene(1, "Level1", () => Add<AnalyticsTracker>());
        SceneManager.LoadSceneAsync(0);
        Engine.Frames(10);
        // DataSender.exe is in the data folder within the first 10 frames.
        Assert.True(File.Exists(dir + "/DataSender.exe"));
        for (int i = 0; i < 5; i++)
        {
            // i % 2 alternates 0 and 1, so scenes 1, 0, 1, 0, 1 load, with 10, 20, 30, 40 and 50
            // frames run after each load.
            SceneManager.LoadSceneAsync(1 - i % 2);
            Engine.Frames(10 * (i + 1));
        }
        var tracker = Assert.Single(Object.FindObjectsOfType<AnalyticsTracker>());
        // Information is a private field, read here by reflection.
        var info = (Assets.GameInformation)typeof(AnalyticsTracker).GetField("Information", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tracker);
        // Only Level1 has an entry in levelTimes; the main menu gets none.
        Assert.Equal("Level1", Assert.Single(info.levelTimes.Keys));
        Assert.Equal(0.2f, info.levelTimes["Level1"], 3);
        Assert.InRange(info.averageFPS, 40, 55);
        Assert.Contains("latestLevelPlayed,Level1\nlevelTimes,Level1:", File.ReadAllText(dir + "/Info.csv"));
        Application.Quit();
        // Application.Quit also stops the engine.
        Assert.False(Engine.running);
    }

    [Fact]
    public void CursorScriptsAndTheHelpText()
    {
        // DisableMouse locks and hides the cursor after one frame; activateMouse then unlocks and
        // shows it and selects its back button.
        Add<DisableMouse>();
        Engine.Frame();
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        activateMouse mouse = null;
        Engine.Build(() => (mouse = Add<activateMouse>()).BackToMainmenuButton = Make());
        Engine.Frame();
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        Assert.Same(mouse.BackToMainmenuButton, Selected);
        GameObject help = Make();
        GameObject text = Make("Text", help);
        help.AddComponent<ControllUI>();
        // Space toggles ControllUI's child named Text: the first tap hides it, the second shows it
        // again.
        Tap(KeyCode.Space);
        Assert.False(text.activeSelf);
        Tap(KeyCode.Space);
        Assert.True(text.activeSelf);
    }

    [Fact]
    public void MusicPersistsAndEachLoadStartsItsSceneMusic()
    {
        // Each scene makes its own MusicPlayer and Music object; after the second load one of each
        // is left, and playing holds only the new scene's event, so the previous music is no
        // longer playing.
        void Scene()
        {
            Add<MusicPlayer>();
            GameObject music = Make("Music");
            music.AddComponent<MusicManager>().levelMusic = new[] { "event:/Menu", "event:/Level1" };
            music.AddComponent<dontdestroyonload>();
        }
        Engine.AddScene(0, "Mainmenu", Scene);
        Engine.AddScene(1, "Level1", Scene);
        SceneManager.LoadSceneAsync(0);
        Engine.Frame();
        // The playing event matches the scene index in levelMusic: index 0 gives event:/Menu,
        // index 1 gives event:/Level1.
        Assert.Equal(new[] { "event:/Menu" }, FMODUnity.RuntimeManager.playing);
        SceneManager.LoadSceneAsync(1);
        Engine.Frame();
        Assert.Equal(new[] { "event:/Level1" }, FMODUnity.RuntimeManager.playing);
        Assert.Single(Object.FindObjectsOfType<MusicPlayer>());
        Assert.Single(Object.FindObjectsOfType<MusicManager>());
    }

    [Fact]
    public void HiddenPcSceneRemovesItselfOnOtherMachines()
    {
        var pc = Add<CheckForPC>();
        Engine.Frame();
        // One frame is enough for the CheckForPC object to be gone.
        Assert.False(pc);
        Assert.Null(Object.FindObjectOfType<CheckForPC>());
    }

    [Fact]
    public void CorruptOrMissingSaveReadsAsNoSave()
    {
        // A missing file and text that is not JSON both give null rather than throwing.
        Assert.Null(SaveSystem.LoadData(1));
        File.WriteAllText(dir + "/savedata1.sav", "not json");
        Assert.Null(SaveSystem.LoadData(1));
    }
}
