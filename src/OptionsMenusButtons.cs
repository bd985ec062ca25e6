/*
 * Switches the options screen between its four tab panels. Whenever the object is enabled, it
 * opens the Video tab and selects the child button named Video.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenusButtons : MonoBehaviour
{
	public GameObject VideoTab;
	public GameObject SoundTab;
	public GameObject ControllsTab;
	public GameObject CreditsTab;
	void OnEnable()
	{
		Optionsmenu(1);
		// The button is found by exact GameObject name, so renaming it leaves nothing selected.
		Button[] buttons = gameObject.transform.GetComponentsInChildren<Button>();
		foreach (var item in buttons)
		{
			if (item.gameObject.name == "Video")
			{
				item.Select();
			}
		}
	}
	public void Optionsmenu(int tabnumber)
	{
		// 1 is video, 2 sound, 3 controls and 4 credits; any other number changes nothing.
		switch (tabnumber)
		{
			case 1:
				VideoTab.SetActive(true);
				SoundTab.SetActive(false);
				ControllsTab.SetActive(false);
				CreditsTab.SetActive(false);
				break;
			case 2:
				VideoTab.SetActive(false);
				SoundTab.SetActive(true);
				ControllsTab.SetActive(false);
				CreditsTab.SetActive(false);
				break;
			case 3:
				VideoTab.SetActive(false);
				SoundTab.SetActive(false);
				ControllsTab.SetActive(true);
				CreditsTab.SetActive(false);
				break;
			case 4:
				Debug.Log("4 was called");
				VideoTab.SetActive(false);
				SoundTab.SetActive(false);
				ControllsTab.SetActive(false);
				CreditsTab.SetActive(true);
				break;
			default:
				break;
		}
	}
}
