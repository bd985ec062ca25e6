/*
 * Exercises the pause menu through a scripted engine. Each test builds a fresh menu with Pause(),
 * loads scenes by build index, and drives the menu with key taps, controller taps or direct calls
 * to its page and action methods. Assertions read the menu's page objects, time scale, cursor
 * state, save files, and mail received by a local SMTP server. Confirmed() turns a page's
 * confirmation object into a bool, so the save and bug-report tests can check how long a
 * confirmation stays shown.
 */
using System;
using System.IO;
using InControl;
using netDumbster.smtp;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseTests : Host
{
    /// <summary>
    /// Builds the menu inside Engine.Build after Controls() and Fader(), then fills its fields with
    /// new objects. The pause root is deactivated last, so every test starts unpaused.
    /// </summary>
    static Pausemenu Pause()
    {
        Pausemenu menu = null;
        Engine.Build(() =>
        {
            Controls();
            Fader();
            GameObject go = Make("Pausemenu");
            go.AddComponent<Deselector>();
            menu = go.AddComponent<Pausemenu>();
            menu.pause = Make("Pause", go);
            // Each of the five pages hangs under the pause root, with a Form child first and an
            // inactive Done child second. Set assigns the panel by the page's name, and the tests
            // read it back as SaveMenu, BugMenu and so on.
            foreach (string page in new[] { "NavigationMenu", "OptionsMenu", "SaveMenu", "QuitMenu", "BugMenu" })
            {
                GameObject panel = Make(page, menu.pause);
                Make("Form", panel);
                Make("Done", panel).SetActive(false);
                menu.Set(page, panel);
            }
            menu.saveImage = Add<RawImage>();
            menu.SaveText = Add<TMP_Text>();
            menu.BugSubject = Add<InputField>();
            menu.Bugbody = Add<InputField>();
            menu.NavigationButton = Make();
            menu.SaveButton = Make();
            menu.VideoOptionsButton = Make();
            menu.QuitButton = Make();
            menu.pause.SetActive(false);
        });
        return menu;
    }

    /// <summary>
    /// True while a page's second child, the Done object made in Pause(), is active.
    /// </summary>
    static bool Confirmed(GameObject page) => page.transform.GetChild(1).gameObject.activeSelf;

    [Fact]
    public void EscapeOrCommandOpensAndClosesThePause()
    {
        Pausemenu menu = Pause();
        // Build index 1 keeps the menu alive. Escape then pauses with time stopped, the cursor
        // confined and shown, and a texture as wide as the screen placed in saveImage.
        Load(1);
        Tap(KeyCode.Escape);
        Assert.True(menu.pause.activeSelf);
        Assert.Equal((0f, CursorLockMode.Confined, true), (Time.timeScale, Cursor.lockState, Cursor.visible));
        Assert.Equal(Screen.width, menu.saveImage.texture.width);
        Tap(KeyCode.Escape);
        Assert.False(menu.pause.activeSelf);
        Assert.Equal((1f, CursorLockMode.Locked, false), (Time.timeScale, Cursor.lockState, Cursor.visible));
        // The controller Command button must open the menu the same way Escape does.
        Tap(InputControlType.Command);
        Assert.True(menu.pause.activeSelf);
        // Resume must give the same unpaused state as a second Escape and also drop the texture.
        // Assert.False relies on Unity's object-to-bool conversion being false for a missing or
        // destroyed texture.
        menu.Resume();
        Assert.Equal((false, 1f, CursorLockMode.Locked), (menu.pause.activeSelf, Time.timeScale, Cursor.lockState));
        Assert.False(menu.saveImage.texture);
    }

    [Fact]
    public void OneInstanceRemovedByMenuScenes()
    {
        Pausemenu menu = Pause();
        // A second menu built on top of the first must leave exactly one Pausemenu in the scene.
        Pause();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Pausemenu>());
        // Build index 1 keeps the menu, while index 10 removes it. The bool checks on menu use
        // Unity's destroyed-object test rather than a plain null check.
        Load(1);
        Assert.True(menu);
        Load(10);
        Assert.False(menu);
    }

    [Fact]
    public void PagesSelectTheirButtonForAController()
    {
        Pausemenu menu = Pause();
        Load(2);
        // Action1 is tapped first, so the button selection below is checked as seen from a
        // controller.
        Tap(InputControlType.Action1);
        // Each page call must show its own page, hide the one before it and make its button the
        // selected object; the bug page is only checked for visibility. SaveText must begin with
        // the level name Level2 and a newline.
        menu.SaveGameMenu();
        Assert.True(menu.SaveMenu.activeSelf && !menu.NavigationMenu.activeSelf);
        Assert.StartsWith("Level2\n", menu.SaveText.text);
        Assert.Same(menu.SaveButton, Selected);
        menu.openOptionsMenu();
        Assert.True(menu.OptionsMenu.activeSelf && !menu.SaveMenu.activeSelf);
        Assert.Same(menu.VideoOptionsButton, Selected);
        menu.ToQuitRequest();
        Assert.True(menu.QuitMenu.activeSelf && !menu.OptionsMenu.activeSelf);
        Assert.Same(menu.QuitButton, Selected);
        menu.BugReportMenu();
        Assert.True(menu.BugMenu.activeSelf && !menu.QuitMenu.activeSelf);
        menu.ToNavigation();
        Assert.True(menu.NavigationMenu.activeSelf && !menu.BugMenu.activeSelf);
        Assert.Same(menu.NavigationButton, Selected);
    }

    [Fact]
    public void SaveAddsPlayTimeAndConfirmsForTwoSeconds()
    {
        Pausemenu menu = Pause();
        Load(2);
        // Slot 2 is seeded with an earlier save and made the current slot. The 150 frames before
        // pausing are the play time the save must add to reach the expected timeElapsed of 103,
        // while the name and index come from the loaded level 2.
        WriteSave(2, 100, "Level1", 1);
        PlayerPrefs.SetInt("currentUsedSave", 2);
        Engine.Frames(150);
        Tap(KeyCode.Escape);
        menu.Save();
        SaveData data = SaveSystem.LoadData(2);
        Assert.Equal(("Level2", 2, 103), (data.levelName, data.levelIndex, data.timeElapsed));
        var image = new Texture2D(1, 1);
        // The screenshot written with the save must decode to the full screen size.
        image.LoadImage(File.ReadAllBytes(data.imagePath));
        Assert.Equal((Screen.width, Screen.height), (image.width, image.height));
        // The confirmation must still be shown at 95 frames and gone by 105, with the navigation
        // page back.
        Engine.Frames(95);
        Assert.True(Confirmed(menu.SaveMenu));
        Engine.Frames(10);
        Assert.False(Confirmed(menu.SaveMenu));
        Assert.True(menu.NavigationMenu.activeSelf);
        // A second save with no frames in between must leave timeElapsed at 103, so time already
        // counted is not added again.
        menu.Save();
        Assert.Equal(103, SaveSystem.LoadData(2).timeElapsed);
    }

    [Fact]
    public void SaveNeedsSlotOneToThree()
    {
        Pausemenu menu = Pause();
        Load(2);
        Tap(KeyCode.Escape);
        // The first save runs before currentUsedSave is set in this test, the second with slot 4.
        // Neither may write a .sav file into dir or show the confirmation.
        menu.Save();
        PlayerPrefs.SetInt("currentUsedSave", 4);
        menu.Save();
        Assert.Empty(Directory.GetFiles(dir, "*.sav"));
        Assert.False(Confirmed(menu.SaveMenu));
    }

    [Fact]
    public void BugReportIsMailedAndConfirmedEvenWithoutAServer()
    {
        Pausemenu menu = Pause();
        menu.BugSubject.text = "Stuck";
        menu.Bugbody.text = "In a wall";
        using (SimpleSmtpServer server = SimpleSmtpServer.Start())
        {
            // The variables point the report at the local netDumbster server on its chosen port.
            // The subject field must become the Subject header, and the body text must appear in
            // the first message part.
            Environment.SetEnvironmentVariable("BUGREPORT_SMTP_HOST", "127.0.0.1");
            Environment.SetEnvironmentVariable("BUGREPORT_SMTP_PORT", server.Configuration.Port.ToString());
            menu.SendReport();
            SmtpMessage mail = Assert.Single(server.ReceivedEmail);
            Assert.Equal("Stuck", mail.Headers["Subject"]);
            Assert.Contains("In a wall", mail.MessageParts[0].BodyData);
        }
        // The confirmation must be shown, and no mono_gmail component may remain on the menu.
        Assert.True(Confirmed(menu.BugMenu));
        Assert.Null(menu.GetComponent<mono_gmail>());
        // After 110 frames the confirmation is hidden. The second send has no listening server and
        // must still confirm.
        Engine.Frames(110);
        Assert.False(Confirmed(menu.BugMenu));
        menu.SendReport();
        Assert.True(Confirmed(menu.BugMenu));
    }

    [Fact]
    public void RestartBackToMainMenuAndQuit()
    {
        Pausemenu menu = Pause();
        // Scene 0 is registered as Mainmenu so BackToMainmenu has a scene to load.
        Engine.AddScene(0, "Mainmenu", () => { });
        Load(3);
        Tap(KeyCode.Escape);
        // Restarting unpauses at once; the reload of level 3 only shows after ChangeScene.
        menu.RestartLevel();
        Assert.Equal((false, 1f), (menu.pause.activeSelf, Time.timeScale));
        ChangeScene();
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        // With slot 1 current, leaving for the main menu must save level index 3 before the scene
        // changes. On scene 0 the menu is removed, and QuitGame called afterwards must still stop
        // the engine.
        PlayerPrefs.SetInt("currentUsedSave", 1);
        Tap(KeyCode.Escape);
        menu.BackToMainmenu();
        Assert.Equal(3, SaveSystem.LoadData(1).levelIndex);
        ChangeScene();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(menu);
        menu.QuitGame();
        Assert.False(Engine.running);
    }
}
