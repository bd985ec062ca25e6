/*
 * Drives the main menu. On Awake it wipes the three save slots whenever the stored build version
 * differs, fills each slot's preview image and label from its save file, and picks a screen
 * resolution from the display's aspect ratio. Menu buttons then call levelselectionButton to swap
 * which of four panels is active and which button the controller starts on, and LoadSaveGame to
 * fade into a slot's saved level. Slot numbers run 1 to 3 on disk, while the preview arrays are
 * indexed 0 to 2.
 */
using System;
using System.IO;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class buttonhandler : MonoBehaviour
{
    public GameObject mainmenu;
    public GameObject levelselection;
    public GameObject optionsmenu;
    public GameObject devSelection;
    public RawImage[] saveImages;
    public TMPro.TMP_Text[] saveTexts;

    public Texture defaultSaveSprite;

    public TMPro.TMP_Text StartButton;
    public GameObject ContinueButton;
    public GameObject FirstSaveSlotButton;
    public GameObject VideoOptionsButton;
    public GameObject EnsureDeletButton;

    public enum levelselectionbuttontype { tomainmenu, tolevelselection };
    public void Changescene(int sceneindex)
    {
        FadeBetweenScenes.instance.GetComponent<FadeBetweenScenes>().FadeOut(sceneindex);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Stores the slot in PlayerPrefs before fading, so the value is already set when the fade
    /// starts. An existing save resumes at its stored levelIndex; otherwise the fade goes to the
    /// fixed scene index 11.
    /// </summary>
    public void LoadSaveGame(int number)
    {


        PlayerPrefs.SetInt("currentUsedSave", number);
        string savePath = Application.persistentDataPath + "/savedata" + number + ".sav";
        if (File.Exists(savePath))
        {
            SaveData data = SaveSystem.LoadData(number);

            FadeBetweenScenes.instance.GetComponent<FadeBetweenScenes>().FadeOut(data.levelIndex);
        }
        else
        {
            FadeBetweenScenes.instance.GetComponent<FadeBetweenScenes>().FadeOut(11);
        }
    }

    /// <summary>
    /// Runs after Awake has filled the slots. It frees the cursor for menu use and makes
    /// ContinueButton both the current UI selection and the Deselector's ControllerSelectObject.
    /// </summary>
    void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        EventSystem.current.SetSelectedGameObject(ContinueButton);
        GetComponent<Deselector>().ControllerSelectObject = ContinueButton;
    }
    private void Awake()
    {
        // File.Delete throws for a file in a folder that does not exist yet.
        Directory.CreateDirectory(Application.persistentDataPath + "/images");
        // savedata.txt holds the build version the saves were written with; when it is missing, as
        // on a first launch, all slots are treated as stale.
        if (!File.Exists(Application.persistentDataPath + "/savedata.txt"))
        {
            //enter newest app version
            File.WriteAllText(Application.persistentDataPath + "/savedata.txt", Application.version);
            // Clears slots 1 to 3 and their preview images. File.Delete does nothing for an absent
            // file, so empty slots pass; any other failure is logged and rethrown, which stops
            // Awake.
            for (int saveToDelete = 1; saveToDelete < 4; saveToDelete++)
            {
                try
                {
                    File.Delete(Application.persistentDataPath + "/savedata" + saveToDelete + ".sav");
                    File.Delete(Application.persistentDataPath + "/images/saveimage" + saveToDelete + ".png");
                }
                catch (Exception)
                {
                    Debug.LogError("Invalid saveslot to delete. int saveToDelete = " + saveToDelete);
                    throw;
                }
            }
            CheckForSavegame();
        }
        else
        {
            string saveVersion = File.ReadAllText(Application.persistentDataPath + "/savedata.txt");
            // The version text is compared for exact equality, so any difference, older or newer,
            // discards every slot.
            if (saveVersion != Application.version)
            {
                File.WriteAllText(Application.persistentDataPath + "/savedata.txt", Application.version);
                for (int saveToDelete = 1; saveToDelete < 4; saveToDelete++)
                {
                    try
                    {
                        File.Delete(Application.persistentDataPath + "/savedata" + saveToDelete + ".sav");
                        File.Delete(Application.persistentDataPath + "/images/saveimage" + saveToDelete + ".png");
                    }
                    catch (Exception)
                    {
                        Debug.LogError("Invalid saveslot to delete. int saveToDelete = " + saveToDelete);
                        throw;
                    }
                }
                CheckForSavegame();
            }
            else
            {
                CheckForSavegame();
            }
        }



        // Picks a render size by width/height ratio. For example, 1280x1024 gives 1.25 and renders
        // at 1280x1024; 1920x1200 gives 1.6 and renders at 1920x1200; 1440x1080 gives 1.333, which
        // falls in the 1.3 to 1.4 band and renders at 1920x1440; 1920x1080 gives 1.778, which
        // matches no case and renders at 1920x1080.
        Resolution aResolution = Screen.currentResolution;
        float currentAspectRatio = (float)aResolution.width / aResolution.height;

        int width = 0;
        int height = 0;

        if (currentAspectRatio > 1.3f && currentAspectRatio < 1.4f)
        {
            width = 1920;
            height = 1440;
        }
        else if (currentAspectRatio == 1.6f)
        {
            width = 1920;
            height = 1200;
        }
        else if (currentAspectRatio == 1.25f)
        {
            width = 1280;
            height = 1024;
        }
        else if (currentAspectRatio == 1.5f)
        {
            width = 2160;
            height = 1440;

        }
        else
        {
            width = 1920;
            height = 1080;
        }


        // Keeps the current fullscreen state while changing size.
        Screen.SetResolution(width, height, Screen.fullScreen);
    }

    /// <summary>
    /// Returns null when no file exists at path, and callers assign that null straight to a
    /// RawImage.
    /// </summary>
    public Texture2D LoadPNG(string path)
    {
        Texture2D tex = null;

        if (File.Exists(path))
        {
            byte[] fileData = File.ReadAllBytes(path);
            tex = new Texture2D(192, 108);
            tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
        }
        return tex;
    }


    //This Function is used on the timejump mainmenu page
    public void levelselectionButton(int page)
    {

        // Each page activates exactly one of the four panels and deactivates the other three.
        // Pages 1 to 3 also choose a starting button, which becomes the live selection only when
        // the last input came from a device, an unknown device or the keyboard, yet is handed to
        // the Deselector in every case. Page 4 leaves selection untouched, and any other value
        // only logs.
        switch (page)
        {
            case 1:
                mainmenu.SetActive(true);
                devSelection.SetActive(false);
                levelselection.SetActive(false);
                optionsmenu.SetActive(false);

                if (CutomInput.Characterinput.LastInputType == BindingSourceType.DeviceBindingSource
                    || CutomInput.Characterinput.LastInputType == BindingSourceType.UnknownDeviceBindingSource
                    || CutomInput.Characterinput.LastInputType == BindingSourceType.KeyBindingSource)
                {
                    EventSystem.current.SetSelectedGameObject(ContinueButton);
                }
                GetComponent<Deselector>().ControllerSelectObject = ContinueButton;

                break;

            case 2:
                levelselection.SetActive(true);
                mainmenu.SetActive(false);
                devSelection.SetActive(false);
                optionsmenu.SetActive(false);

                if (CutomInput.Characterinput.LastInputType == BindingSourceType.DeviceBindingSource
                    || CutomInput.Characterinput.LastInputType == BindingSourceType.UnknownDeviceBindingSource
                    || CutomInput.Characterinput.LastInputType == BindingSourceType.KeyBindingSource)
                {
                    EventSystem.current.SetSelectedGameObject(FirstSaveSlotButton);
                }
                GetComponent<Deselector>().ControllerSelectObject = FirstSaveSlotButton;

                break;

            case 3:
                optionsmenu.SetActive(true);

                devSelection.SetActive(false);
                mainmenu.SetActive(false);
                levelselection.SetActive(false);

                if (CutomInput.Characterinput.LastInputType == BindingSourceType.DeviceBindingSource
                   || CutomInput.Characterinput.LastInputType == BindingSourceType.UnknownDeviceBindingSource
                   || CutomInput.Characterinput.LastInputType == BindingSourceType.KeyBindingSource)
                {
                    EventSystem.current.SetSelectedGameObject(VideoOptionsButton);
                }
                GetComponent<Deselector>().ControllerSelectObject = VideoOptionsButton;

                break;

            case 4:
                devSelection.SetActive(true);

                optionsmenu.SetActive(false);
                mainmenu.SetActive(false);
                levelselection.SetActive(false);
                break;
            default:
                Debug.Log("There is no such Value for this Button \n try 1:Mainmenu / 2:LoadSavegame / 3:Options / 4:devMenu");
                break;
        }



    }

    /// <summary>
    /// Called from Awake and again by the delete screen after removing a slot, so it must reset
    /// every slot, not only fill the ones it finds. Expects saveImages and saveTexts to hold at
    /// least three entries.
    /// </summary>
    public void CheckForSavegame()
    {

        bool aSavefileisPresent = false;

        for (int i = 0; i < 3; i++)
        {
            // Array index i maps to slot i + 1 on disk.
            string savePath = Application.persistentDataPath + "/savedata" + (i + 1) + ".sav";
            if (File.Exists(savePath))
            {

                SaveData data = SaveSystem.LoadData(i + 1);
                Texture2D tex = LoadPNG(data.imagePath);
                saveImages[i].texture = tex;
                //Converting seconds to minutes
                int minutes =(data.timeElapsed)/60;
                // Splits seconds into whole minutes and leftover seconds; for example, 125 gives 2
                // and 5, shown as 2:5 Minutes with no zero padding.
                string elapsedTime=minutes+":"+ (data.timeElapsed-(minutes*60)) + " Minutes";
                saveTexts[i].text = data.levelName+"\n"+elapsedTime;
                Debug.Log("File " + (i + 1) + " Found");
                aSavefileisPresent = true;

            }
            else
            {
                saveImages[i].texture = defaultSaveSprite;
                saveTexts[i].text = "New Game";
                Debug.Log("File " + (i + 1) + " could not be found");
            }

        }

        // The start button reads Continue if any of the three slots has a save.
        if (aSavefileisPresent)
        {
            StartButton.text = "Continue";
        }
        else
        {
            StartButton.text = "New Game";
        }
    }
}
