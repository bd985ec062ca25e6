/*
 * Runs the in-game pause menu as one object that persists across scene loads until a scene with
 * build index 0, 10 or 11 loads. Outside scene 0, Escape or a released controller Command opens
 * it: a screenshot is taken at the end of the frame, then the menu appears, the cursor is freed
 * and scaled time stops. The same input or Resume reverses this. Each panel method shows one child
 * menu and, after controller input, moves selection to that panel's button. Save writes the
 * opening screenshot and a SaveData record to the slot held in PlayerPrefs currentUsedSave.
 */
using InControl;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Pausemenu : MonoBehaviour
{
	public GameObject pause;
	Texture2D SaveScreenshot;
	/// <summary>
	/// Time.time from which unsaved play time is counted; Save moves it forward by the whole
	/// seconds it stores.
	/// </summary>
	float playTimeStart;
	public RawImage saveImage;
	public TMP_Text SaveText;
	public GameObject NavigationMenu;
	public GameObject OptionsMenu;
	public GameObject SaveMenu;
	public GameObject QuitMenu;
	public GameObject BugMenu;
	public InputField BugSubject;
	public InputField Bugbody;
	public GameObject NavigationButton;
	public GameObject SaveButton;
	public GameObject VideoOptionsButton;
	public GameObject QuitButton;
	static GameObject instance;
	void Awake()
	{
		// The panel switches below keep the Deselector's ControllerSelectObject pointing at the
		// current panel's button.
		GetComponent<Deselector>().ControllerSelectObject = NavigationButton;
		DontDestroyOnLoad(gameObject);
		if (instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			// Only the surviving instance subscribes. OnDestroy removes the handler again, so a
			// destroyed menu no longer receives the event.
			SceneManager.sceneLoaded += SceneManager_sceneLoaded;
			instance = gameObject;
			playTimeStart = Time.time;
		}
	}

	private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
	{
		// After destruction the static instance compares equal to null in Unity, so a Pausemenu
		// placed in a later scene becomes the new instance.
		if (scene.buildIndex == 0 || scene.buildIndex == 11 || scene.buildIndex == 10)
		{
			Destroy(gameObject);
		}

	}

	private void OnDestroy()
	{
		SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
	}

	void LateUpdate()
	{
		InputDevice inputDevice = InputManager.ActiveDevice;
		// The keyboard reacts when Escape is pressed, the controller when Command is released.
		if (Input.GetKeyDown(KeyCode.Escape) || inputDevice.CommandWasReleased)
		{
			if (pause.activeInHierarchy == false)
			{
				if (SceneManager.GetActiveScene().buildIndex != 0)
				{
					// Opening is deferred to the coroutines, so pause stays inactive this frame.
					// The return keeps this press out of the closing block below.
					StartCoroutine(SetSaveImage());
					return;
				}
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape) || inputDevice.CommandWasReleased)
		{
			if (pause.activeInHierarchy)
			{
				Time.timeScale = 1f;
				ToNavigation();

				Cursor.lockState = CursorLockMode.None;
				Cursor.lockState = CursorLockMode.Locked;
				Cursor.visible = false;

				pause.SetActive(false);

				// Frees the texture captured on opening; a new one is taken each time the menu
				// opens.
				Destroy(SaveScreenshot);

				Cursor.lockState = CursorLockMode.None;
				Cursor.lockState = CursorLockMode.Locked;
				Cursor.visible = false;
				return;
			}
		}
	}
	/// <summary>
	/// Restores scaled time, locks and hides the cursor for play and frees the screenshot, as closing
	/// by key does.
	/// </summary>
	public void Resume()
	{
		pause.SetActive(false);
		Destroy(SaveScreenshot);
		Cursor.lockState = CursorLockMode.None;
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;

		Time.timeScale = 1f;
		Cursor.lockState = CursorLockMode.None;
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
	}
	public void QuitGame()
	{
		Application.Quit();
	}
	public void BackToMainmenu()
	{
		// Save encodes SaveScreenshot, so this relies on the capture made when the menu opened.
		Save();
		pause.SetActive(false);
		Time.timeScale = 1f;
		FadeBetweenScenes.instance.GetComponent<FadeBetweenScenes>().FadeOut(0);
	}

	public void RestartLevel()
	{
		pause.SetActive(false);

		Time.timeScale = 1f;
		// Fading to the active build index reloads the current level.
		FadeBetweenScenes.instance.GetComponent<FadeBetweenScenes>().FadeOut(SceneManager.GetActiveScene().buildIndex);
	}
	public void SaveGameMenu()
	{
		SaveText.text = SceneManager.GetActiveScene().name + "\n" + System.DateTime.Now;
		NavigationMenu.SetActive(false);
		SaveMenu.SetActive(true);
		BugMenu.SetActive(false);
		// Selection moves only after controller input, so mouse and keyboard users get no
		// highlighted button. The Deselector target is still updated.
		if (CutomInput.Characterinput.LastInputType == BindingSourceType.DeviceBindingSource)
		{
			EventSystem.current.SetSelectedGameObject(SaveButton);
		}
		GetComponent<Deselector>().ControllerSelectObject = SaveButton;
	}

	public void ToNavigation()
	{
		NavigationMenu.SetActive(true);
		SaveMenu.SetActive(false);
		OptionsMenu.SetActive(false);
		QuitMenu.SetActive(false);
		BugMenu.SetActive(false);
		if (CutomInput.Characterinput.LastInputType == BindingSourceType.DeviceBindingSource)
		{
			EventSystem.current.SetSelectedGameObject(NavigationButton);
		}
		GetComponent<Deselector>().ControllerSelectObject = NavigationButton;
	}
	public void ToQuitRequest()
	{
		NavigationMenu.SetActive(false);
		SaveMenu.SetActive(false);
		OptionsMenu.SetActive(false);
		QuitMenu.SetActive(true);
		BugMenu.SetActive(false);
		if (CutomInput.Characterinput.LastInputType == BindingSourceType.DeviceBindingSource)
		{
			EventSystem.current.SetSelectedGameObject(QuitButton);
		}
		GetComponent<Deselector>().ControllerSelectObject = QuitButton;
	}
	public void ToNavigation(bool Playsound)
	{
		NavigationMenu.SetActive(true);
		SaveMenu.SetActive(false);
		OptionsMenu.SetActive(false);
		QuitMenu.SetActive(false);
		BugMenu.SetActive(false);
		if (CutomInput.Characterinput.LastInputType == BindingSourceType.DeviceBindingSource)
		{
			EventSystem.current.SetSelectedGameObject(NavigationButton);
		}
		GetComponent<Deselector>().ControllerSelectObject = NavigationButton;
	}
	public void openOptionsMenu()
	{
		NavigationMenu.SetActive(false);
		SaveMenu.SetActive(false);
		OptionsMenu.SetActive(true);
		QuitMenu.SetActive(false);
		BugMenu.SetActive(false);
		if (CutomInput.Characterinput.LastInputType == BindingSourceType.DeviceBindingSource)
		{
			EventSystem.current.SetSelectedGameObject(VideoOptionsButton);
		}
		GetComponent<Deselector>().ControllerSelectObject = VideoOptionsButton;
	}
	/// <summary>
	/// Unlike the other panel switches, this changes neither the selection nor the Deselector
	/// target.
	/// </summary>
	public void BugReportMenu()
	{
		NavigationMenu.SetActive(false);
		SaveMenu.SetActive(false);
		OptionsMenu.SetActive(false);
		QuitMenu.SetActive(false);
		BugMenu.SetActive(true);

	}

	public void Save()
	{
		// A missing key reads as 0 and is rejected; any other value up to 3 is used as the slot.
		if (PlayerPrefs.GetInt("currentUsedSave") <= 3 && PlayerPrefs.GetInt("currentUsedSave") != 0)
		{
			if (!System.IO.Directory.Exists(Application.persistentDataPath + "/images"))
			{
				System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/images");
			}
			int slotnumber = PlayerPrefs.GetInt("currentUsedSave");
			// This is null when the slot file is absent or unreadable, and then only this
			// session's time is stored.
			SaveData oldSave = SaveSystem.LoadData(slotnumber);
			// For example, slot 2 writes images/saveimage2.png under persistentDataPath, replacing
			// that slot's previous picture.
			string path = Application.persistentDataPath + "/images/saveimage" + slotnumber.ToString() + ".png";
			System.IO.File.WriteAllBytes(path, SaveScreenshot.EncodeToPNG());
			int timeElapsed;
			// Only the whole seconds played since this menu came up or since the last save are added;
			// the rest carries over to the next save. E.g. 125.7 s plus a stored 300 gives 425.
			int playedTime = (int)(Time.time - playTimeStart);
			playTimeStart += playedTime;
			if (oldSave != null)
			{
				timeElapsed = playedTime + oldSave.timeElapsed;
			}
			else
			{
				timeElapsed = playedTime;
			}
			string levelName = SceneManager.GetActiveScene().name;
			int levelIndex = SceneManager.GetActiveScene().buildIndex;
			SaveData newSave = new SaveData(path, timeElapsed, levelName, levelIndex);
			SaveSystem.SaveGame(newSave, slotnumber);

			StartCoroutine(GameSaved());
		}
		else
		{
			Debug.LogWarning("invalid currentused save in playerprefs. Start from mainmenu when you want to save or change the Playerprefkey :currentUsedSave:  to a number from 1 to 3");
		}
	}

	public void SendReport()
	{
		// A temporary component carries the subject and body from the input fields. Main is called
		// on it, and the component is then destroyed.
		mono_gmail gmailer = gameObject.AddComponent<mono_gmail>();
		gmailer.subject = BugSubject.text;
		gmailer.body = Bugbody.text;
		gmailer.Main();
		StartCoroutine(BugReported());
		Destroy(gmailer);
	}
	IEnumerator SetSaveImage()
	{
		// Waiting for the end of the frame lets the capture show the finished frame without the
		// menu, which only becomes active in SetPause.
		yield return new WaitForEndOfFrame();
		SaveScreenshot = ScreenCapture.CaptureScreenshotAsTexture();
		saveImage.texture = SaveScreenshot;
		StartCoroutine(SetPause());
	}
	IEnumerator SetPause()
	{
		if (CutomInput.Characterinput.LastInputType == BindingSourceType.DeviceBindingSource)
		{
			EventSystem.current.SetSelectedGameObject(NavigationButton);
		}
		GetComponent<Deselector>().ControllerSelectObject = NavigationButton;

		Cursor.lockState = CursorLockMode.Confined;
		Cursor.visible = true;
		pause.SetActive(true);
		// With scaled time at 0, GameSaved and BugReported wait in real seconds so their
		// two-second confirmations still end.
		Time.timeScale = 0f;
		yield return new WaitForEndOfFrame();
	}
	IEnumerator GameSaved()
	{
		// Child 1 is shown in place of child 0 for two seconds, and both are restored after the
		// menu returns to navigation.
		SaveMenu.transform.GetChild(0).gameObject.SetActive(false);
		SaveMenu.transform.GetChild(1).gameObject.SetActive(true);
		yield return new WaitForSecondsRealtime(2f);
		ToNavigation(false);
		SaveMenu.transform.GetChild(0).gameObject.SetActive(true);
		SaveMenu.transform.GetChild(1).gameObject.SetActive(false);
	}
	IEnumerator BugReported()
	{
		BugMenu.transform.GetChild(0).gameObject.SetActive(false);
		BugMenu.transform.GetChild(1).gameObject.SetActive(true);
		yield return new WaitForSecondsRealtime(2f);
		ToNavigation(false);
		BugMenu.transform.GetChild(0).gameObject.SetActive(true);
		BugMenu.transform.GetChild(1).gameObject.SetActive(false);
	}
}
