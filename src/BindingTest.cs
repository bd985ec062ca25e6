/*
 * Lets the player rebind Jump on the keyboard and mouse side and save, load or reset the shared
 * bindings. Start must run after CutomInput.Awake has created CutomInput.Characterinput.
 * RebindKeys opens Bindwindow, starts listening and installs the callback that handles each
 * captured binding.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class BindingTest : MonoBehaviour
{
	static BindingListenOptions options;
	CustomPlayerInput Characterinput;
	public GameObject Bindwindow;
	public Text text;
	// Start is called before the first frame update
	void Start()
	{
		Characterinput = CutomInput.Characterinput;
		options = new BindingListenOptions();
		options.IncludeControllers = false;
		Characterinput.ListenOptions = options;
	}
	public void RebindKeys()
	{
		Bindwindow.SetActive(true);
		Characterinput.Jump.ListenForBinding();
		Characterinput.ListenOptions.OnBindingFound = (action, binding) =>
		{
			var type = binding.BindingSourceType;
			for (int i = 0; i < Characterinput.Jump.Bindings.Count; i++)
			{
				// Every other Jump binding of the same source type is removed, so a new key
				// replaces the old key while the controller binding stays.
				if (Characterinput.Jump.Bindings[i] != binding)
				{

					if (Characterinput.Jump.Bindings[i].BindingSourceType == type)
					{
						Debug.Log("Removed stuff");
						Characterinput.Jump.RemoveBinding(Characterinput.Jump.Bindings[i]);
					}
				}
			}
			Bindwindow.SetActive(false);
			// Escape cancels: Jump goes back to its defaults and the false result keeps Escape
			// from being added.
			if (binding == new KeyBindingSource(Key.Escape))
			{
				action.ResetBindings();
				action.StopListeningForBinding();
				return false;
			}
			return true;
		};
	}



	public void SaveBindings()
	{
		var data = Characterinput.Save();
		// This is the same PlayerPrefs key that CutomInput.LoadBindings reads at startup.
		PlayerPrefs.SetString("Bindings", data);
	}

	public void LoadBindings()
	{
		if (PlayerPrefs.HasKey("Bindings"))
		{
			var data = PlayerPrefs.GetString("Bindings");
			Characterinput.Load(data);
		}
	}

	public void ResetBindings()
	{
		Characterinput.Jump.ResetBindings();
	}
}
