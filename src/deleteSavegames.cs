/*
 * Runs the delete-save screen, where child 0 holds the slot list and child 1 the confirmation
 * prompt. OpenDeletePrompt shows the prompt with the chosen slot's preview, and finalizeDelete
 * removes that slot's save and image. BackToSaveGames then refreshes the main menu's slot previews
 * and returns to the list. Delete buttons for empty slots are hidden on enable and after each
 * return.
 */
using System.Collections.Generic;
using System.IO;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class deleteSavegames : MonoBehaviour
{
    public GameObject mainmenu;
    public List<GameObject> deleteSaveButtons = new List<GameObject>();

    int saveToDelete = 0;

    public TMPro.TMP_Text saveText;
    public RawImage saveImage;

    public GameObject DeclineButton;
    public GameObject FirstSaveSlots;

    public Deselector deselector;



    #region Helper
    private void OnEnable()
    {

        DisableDeleteButtons();


    }
    private void DisableDeleteButtons()
    {
        // Button i belongs to slot i + 1 on disk; buttons for existing slots are left as they are.
        for (int i = 0; i < deleteSaveButtons.Count; i++)
        {
            if (!File.Exists(Application.persistentDataPath + "/savedata" + (i + 1) + ".sav"))
            {
                deleteSaveButtons[i].SetActive(false);
            }
        }
    }
    public void finalizeDelete()
    {
        try
        {
            // Deletes the slot stored by OpenDeletePrompt; File.Delete treats a missing file as no
            // error.
            File.Delete(Application.persistentDataPath + "/savedata" + saveToDelete + ".sav");
            File.Delete(Application.persistentDataPath + "/images/saveimage" + saveToDelete + ".png");
        }
        catch (System.Exception)
        {
            Debug.LogError("Invalid saveslot to delete. int saveToDelete = " + saveToDelete);
            throw;
        }

        BackToSaveGames();
    }
    public void OpenDeletePrompt(int slot)
    {
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(true);
        saveToDelete = slot;
        loadSavegameInformation(slot);

        // Unlike the main menu, only controller input moves the live selection here, but the
        // Deselector target is set either way.
        if (CutomInput.Characterinput.LastInputType == BindingSourceType.DeviceBindingSource)
        {
            EventSystem.current.SetSelectedGameObject(DeclineButton);
        }
        deselector.ControllerSelectObject = DeclineButton;
    }
    public void BackToSaveGames()
    {
        // Refreshing the main menu first keeps its slot labels and Continue text in step with the
        // deletion.
        mainmenu.GetComponent<buttonhandler>().CheckForSavegame();
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(false);
        DisableDeleteButtons();

        if (CutomInput.Characterinput.LastInputType == BindingSourceType.DeviceBindingSource)
        {
            EventSystem.current.SetSelectedGameObject(FirstSaveSlots);
        }
        deselector.ControllerSelectObject = FirstSaveSlots;
    }

    private void loadSavegameInformation(int slot)
    {
        string savePath = Application.persistentDataPath + "/savedata" + slot + ".sav";
        // With no save file, the prompt keeps whatever preview it showed last.
        if (File.Exists(savePath))
        {

            SaveData data = SaveSystem.LoadData(slot);
            Texture2D tex = LoadPNG(data.imagePath);
            saveImage.texture = tex;

            //Converting seconds to minutes
            int minutes = (data.timeElapsed) / 60;
            string elapsedTime = minutes + ":" + (data.timeElapsed - (minutes * 60)) + " Minutes";
            saveText.text = data.levelName + "\n" + elapsedTime;
        }
    }

    #endregion Helper

    #region LoadingHelper

    /// <summary>
    /// Same as buttonhandler.LoadPNG: returns null when the file is missing.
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

    #endregion LoadingHelper

}
