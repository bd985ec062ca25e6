/*
 * Drives the options screen. Awake collects the four FMOD buses and fills the display and
 * resolution selectors, then pasteValues copies current engine values and stored PlayerPrefs into
 * the controls. Volume changes go straight to a bus through the set*Volume methods. Video choices
 * take effect only when applySettings reads every selector. Selector indices double as setting
 * values, so the item order in each list must match the meanings below.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
	FMOD.Studio.Bus[] Soundchannels;
	public Slider[] SoundSlider;
	public SideSelector DisplaySideSelector;
	public SideSelector ResolutionSideSelector;
	public SideSelector QualitySideSelector;
	public SideSelector VsyncSideSelector;
	public SideSelector AntiAliasingSideSelector;
	public SideSelector FullScreenSideSelector;
	public Slider FOVSlider;
	private Resolution[] resolutions;

	public void applySettings()
	{
		QualitySettings.SetQualityLevel(QualitySideSelector.currentItem);
		PlayerPrefs.SetInt("UnitySelectMonitor", DisplaySideSelector.currentItem);
		setfullscreen(FullScreenSideSelector.currentItem);
		// The selector index is used directly as the vSync count, with 0 meaning off.
		QualitySettings.vSyncCount = VsyncSideSelector.currentItem;
		setAntiAliasing();
		setFOV(FOVSlider.value);
		setResolution(ResolutionSideSelector.currentItem);

	}
	void Awake()
	{
		// This index order is shared with SoundSlider and the set*Volume methods: 0 master, 1
		// music, 2 SFX, 3 ambient.
		Soundchannels = new FMOD.Studio.Bus[]
		{
		FMODUnity.RuntimeManager.GetBus("bus:/"), //Master Bus
		FMODUnity.RuntimeManager.GetBus("bus:/Music"),
		FMODUnity.RuntimeManager.GetBus("bus:/SFX"),
		FMODUnity.RuntimeManager.GetBus("bus:/Ambient")
		};

		for (int i = 0; i < Display.displays.Length; i++)
		{
			DisplaySideSelector.items.Add("Monitor " + (i + 1));
		}
		resolutions = Screen.resolutions;
		for (int i = 0; i < resolutions.Length; i++)
		{
			ResolutionSideSelector.items.Add(resolutions[i].width + " x " + resolutions[i].height);
			// If several modes share the current size, the last matching index wins. For example,
			// with 1280x720 at 0 and 1920x1080 at 1 and 2 on a 1920x1080 screen, currentItem ends
			// at 2.
			if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
			{
				ResolutionSideSelector.currentItem = i;
			}
		}
		pasteValues();
	}
	void pasteValues()
	{
		int i;
		float finalVolume;
		float volume;

		for (i = 0; i < Soundchannels.Length; i++)
		{
			Soundchannels[i].getVolume(out volume, out finalVolume);
			// Sliders show finalVolume, the bus's effective volume, rather than the value set on
			// the bus.
			SoundSlider[i].value = finalVolume;
		}
		FullScreenSideSelector.currentItem = 0;
		QualitySideSelector.currentItem = QualitySettings.GetQualityLevel();
		DisplaySideSelector.currentItem = 0;
		VsyncSideSelector.currentItem = QualitySettings.vSyncCount;
		if (PlayerPrefs.HasKey("AntiAliasing"))
		{
			AntiAliasingSideSelector.currentItem = PlayerPrefs.GetInt("AntiAliasing");
		}
		else
		{
			AntiAliasingSideSelector.currentItem = 0;
		}
		if (Screen.fullScreen)
		{
			FullScreenSideSelector.currentItem = 0;
		}
		else
		{
			FullScreenSideSelector.currentItem = 1;
		}
		if (PlayerPrefs.HasKey("FOV"))
		{
			Camera.main.fieldOfView = PlayerPrefs.GetFloat("FOV");
			FOVSlider.value = PlayerPrefs.GetFloat("FOV");
		}
		else
		{
			FOVSlider.value = Camera.main.fieldOfView;
		}

	}
	public void setFOV(float FOV)
	{
		PlayerPrefs.SetFloat("FOV", FOV);
		Camera.main.fieldOfView = FOV;
	}
	public void setVolume(float Volume)
	{
		Soundchannels[0].setVolume(Volume);
	}
	public void setMusicVolume(float Volume)
	{
		Soundchannels[1].setVolume(Volume);
	}
	public void setSFXVolume(float Volume)
	{
		Soundchannels[2].setVolume(Volume);
	}
	public void setAmbientVolume(float Volume)
	{
		Soundchannels[3].setVolume(Volume);
	}
	public void setAntiAliasing()
	{
		PlayerPrefs.SetInt("AntiAliasing", AntiAliasingSideSelector.currentItem);
	}
	public void setfullscreen(int item)
	{
		// Item 0 means full screen and any other index means windowed; pasteValues uses the same
		// mapping.
		if (item == 0)
		{
			Screen.fullScreen = true;
		}
		else
		{
			Screen.fullScreen = false;
		}
	}

	public void setResolution(int resolutionIndex)
	{
		// The index points into the resolutions captured in Awake, which match the selector's item
		// order.
		Resolution resolution = resolutions[resolutionIndex];
		Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
	}
}
