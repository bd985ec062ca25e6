/*
 * Tests for the options screen and the input settings. On its first frame Options reads FMOD bus
 * volumes, PlayerPrefs, quality and screen settings into its sliders and SideSelectors, and
 * applySettings writes the selectors back. OptionsMenusButtons switches tabs, SideSelector cycles
 * its items, BindingTest rebinds the jump control and saves it, and ChangeInputDisplay with
 * Deselector follows the last input device. Settings are therefore set before Options() runs its
 * first frame.
 */
using System.Linq;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : Host
{
    /// <summary>
    /// Each selector shows items[currentItem] in its DisplayValue text.
    /// </summary>
    static SideSelector Side(params string[] items)
    {
        var side = Add<SideSelector>();
        side.DisplayValue = Add<TMP_Text>();
        side.items.AddRange(items);
        return side;
    }

    /// <summary>
    /// Sliders are in bus order: master, Music, SFX, Ambient.
    /// </summary>
    static Options Options()
    {
        Options options = null;
        Engine.Build(() =>
        {
            Add<Camera>().tag = "MainCamera";
            options = Add<Options>();
            options.SoundSlider = new[] { Add<Slider>(), Add<Slider>(), Add<Slider>(), Add<Slider>() };
            options.DisplaySideSelector = Side();
            options.ResolutionSideSelector = Side();
            options.QualitySideSelector = Side("Low", "Medium", "High", "Ultra");
            options.VsyncSideSelector = Side("Off", "On", "Half");
            options.AntiAliasingSideSelector = Side("Off", "2x", "4x");
            options.FullScreenSideSelector = Side("Fullscreen", "Windowed");
            options.FOVSlider = Add<Slider>();
        });
        Engine.Frame();
        return options;
    }

    static float Volume(string bus)
    {
        FMODUnity.RuntimeManager.GetBus(bus).getVolume(out float volume, out _);
        return volume;
    }

    [Fact]
    public void OptionsScreenShowsTheCurrentSettings()
    {
        foreach (var (bus, volume) in new[] { ("bus:/", 1f), ("bus:/Music", 0.5f), ("bus:/SFX", 0.25f), ("bus:/Ambient", 1f) })
            FMODUnity.RuntimeManager.GetBus(bus).setVolume(volume);
        PlayerPrefs.SetFloat("FOV", 80);
        PlayerPrefs.SetInt("AntiAliasing", 2);
        QualitySettings.SetQualityLevel(3);
        QualitySettings.vSyncCount = 0;
        Screen.SetResolution(1920, 1080, false);
        Options options = Options();
        Assert.Equal(new[] { 1f, 0.5f, 0.25f, 1f }, options.SoundSlider.Select(s => s.value));
        // Quality 3 is item 3, vSyncCount 0 is Off, AntiAliasing 2 is item 2, 4x, windowed is item
        // 1 and 1920 x 1080 is item 1 of the two listed resolutions.
        Assert.Equal(new[] { 3, 0, 2, 1, 1 }, new[] { options.QualitySideSelector, options.VsyncSideSelector, options.AntiAliasingSideSelector, options.FullScreenSideSelector, options.ResolutionSideSelector }.Select(s => s.currentItem));
        Assert.Equal((80f, 80f), (options.FOVSlider.value, Camera.main.fieldOfView));
        Assert.Equal(new[] { "Monitor 1" }, options.DisplaySideSelector.items);
        Assert.Equal(new[] { "1280 x 720", "1920 x 1080" }, options.ResolutionSideSelector.items);
    }

    [Fact]
    public void ApplyAndSetSettings()
    {
        Screen.SetResolution(1920, 1080, true);
        Options options = Options();
        options.QualitySideSelector.currentItem = 1;
        options.FullScreenSideSelector.currentItem = 1;
        options.VsyncSideSelector.currentItem = 2;
        options.AntiAliasingSideSelector.currentItem = 1;
        options.FOVSlider.value = 70;
        // Quality 1, windowed, vSyncCount 2, AntiAliasing item 1 and monitor 0 are applied; the
        // width stays 1920 because the resolution item was left at 1920 x 1080.
        options.applySettings();
        Assert.Equal((1, 0, false, 2, 1, 1920), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("UnitySelectMonitor"), Screen.fullScreen, QualitySettings.vSyncCount, PlayerPrefs.GetInt("AntiAliasing"), Screen.width));
        Assert.Equal((70f, 70f), (Camera.main.fieldOfView, PlayerPrefs.GetFloat("FOV")));
        options.setVolume(0.1f);
        options.setMusicVolume(0.2f);
        options.setSFXVolume(0.3f);
        options.setAmbientVolume(0.4f);
        Assert.Equal(new[] { 0.1f, 0.2f, 0.3f, 0.4f }, new[] { "bus:/", "bus:/Music", "bus:/SFX", "bus:/Ambient" }.Select(Volume));
        // setfullscreen(0) switches to full screen at once, without applySettings.
        options.setfullscreen(0);
        Assert.True(Screen.fullScreen);
        options.ResolutionSideSelector.currentItem = 0;
        // Resolution item 0 is 1280 x 720.
        options.applySettings();
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
    }

    [Fact]
    public void OptionsTabs()
    {
        OptionsMenusButtons tabs = null;
        Button video = null;
        Engine.Build(() =>
        {
            tabs = Add<OptionsMenusButtons>();
            tabs.VideoTab = Make("", tabs.gameObject);
            tabs.SoundTab = Make("", tabs.gameObject);
            tabs.ControllsTab = Make("", tabs.gameObject);
            tabs.CreditsTab = Make("", tabs.gameObject);
            Make("Sound", tabs.gameObject).AddComponent<Button>();
            video = Make("Video", tabs.gameObject).AddComponent<Button>();
        });
        GameObject[] Tabs() => new[] { tabs.VideoTab, tabs.SoundTab, tabs.ControllsTab, tabs.CreditsTab };
        // Only the video tab shows at first and the Video button is selected; Optionsmenu 4 and
        // then 9 leave only credits open.
        Assert.Equal(new[] { true, false, false, false }, Tabs().Select(t => t.activeSelf));
        Assert.Same(video.gameObject, Selected);
        tabs.Optionsmenu(4);
        tabs.Optionsmenu(9);
        Assert.Equal(new[] { false, false, false, true }, Tabs().Select(t => t.activeSelf));
    }

    [Fact]
    public void SideSelectorWrapsAround()
    {
        SideSelector side = null;
        Engine.Build(() => (side = Side("Low", "High")).currentItem = 1);
        Engine.Frame();
        Assert.Equal("High", side.DisplayValue.text);
        // From the last item Next wraps to the first, and Previous wraps back to the last.
        side.NextItem();
        Assert.Equal("Low", side.DisplayValue.text);
        side.PreviousItem();
        Assert.Equal("High", side.DisplayValue.text);
    }

    static BindingTest Rebinder()
    {
        BindingTest rebind = null;
        Engine.Build(() =>
        {
            // CutomInput is created in the same build as BindingTest.
            Controls();
            rebind = Add<BindingTest>();
            rebind.Bindwindow = Make();
        });
        Engine.Frame();
        return rebind;
    }

    static string[] Jump() => CutomInput.Characterinput.Jump.Bindings.Select(b => b.ToString()).ToArray();
    /// <summary>
    /// Jump's default bindings as ToString prints them.
    /// </summary>
    static readonly string[] defaults = { "KeyBindingSource:Space", "DeviceBindingSource:Action1" };

    [Fact]
    public void RebindJumpTakesAKeyNotAControllerAndSurvivesARestart()
    {
        BindingTest rebind = Rebinder();
        rebind.RebindKeys();
        // While listening, a controller button and a mouse click neither bind nor close the
        // window; K binds and closes it, replacing Space and listed after Action1.
        Tap(InputControlType.Action2);
        Tap(Mouse.LeftButton);
        Assert.True(rebind.Bindwindow.activeSelf);
        Tap(KeyCode.K);
        string[] rebound = { "DeviceBindingSource:Action1", "KeyBindingSource:K" };
        Assert.Equal(rebound, Jump());
        Assert.False(rebind.Bindwindow.activeSelf);
        // The saved bindings live in the data folder, so after Engine.Reset and the same path a
        // new BindingTest has K again.
        rebind.SaveBindings();
        Engine.Reset();
        Application.persistentDataPath = dir;
        rebind = Rebinder();
        Assert.Equal(rebound, Jump());
        // ResetBindings restores the defaults but leaves the saved copy, so LoadBindings brings K
        // back.
        rebind.ResetBindings();
        Assert.Equal(defaults, Jump());
        rebind.LoadBindings();
        Assert.Equal(rebound, Jump());
    }

    [Fact]
    public void EscapeCancelsTheRebind()
    {
        BindingTest rebind = Rebinder();
        rebind.RebindKeys();
        // Escape stops listening and keeps the defaults.
        Tap(KeyCode.Escape);
        Assert.Equal(defaults, Jump());
        Assert.False(CutomInput.Characterinput.Jump.IsListeningForBinding);
        Assert.False(rebind.Bindwindow.activeSelf);
    }

    [Fact]
    public void InputTypeShowsItsPanelAndSelection()
    {
        ChangeInputDisplay display = null;
        GameObject pad = null, keys = null;
        Deselector deselector = null;
        Engine.Build(() =>
        {
            Controls();
            display = Add<ChangeInputDisplay>().Set("controllerPanel", pad = Make()).Set("keyboardPanel", keys = Make());
            deselector = Add<Deselector>();
            deselector.ControllerSelectObject = Make();
        });
        Engine.Frame();
        // Both panels show until an input arrives.
        Assert.True(pad.activeSelf && keys.activeSelf);
        // Controller input shows only the pad panel and selects ControllerSelectObject; mouse
        // movement then shows only the keyboard panel and clears the selection.
        Tap(InputControlType.Action1);
        Assert.True(pad.activeSelf && !keys.activeSelf);
        Assert.Same(deselector.ControllerSelectObject, Selected);
        Tap(Mouse.NegativeX);
        Assert.True(keys.activeSelf && !pad.activeSelf);
        Assert.Null(Selected);
        // After the Deselector is disabled and enabled again, a key press selects
        // ControllerSelectObject.
        deselector.enabled = false;
        deselector.enabled = true;
        Tap(KeyCode.W);
        Assert.Same(deselector.ControllerSelectObject, Selected);
    }
}
