/*
 * Creates and owns the single CustomPlayerInput that other scripts reach through the static
 * Characterinput field. The first instance survives scene loads, builds the action set and gives
 * every action a keyboard or mouse default and a controller default. It then applies any bindings
 * saved under the PlayerPrefs key Bindings, and any later copy destroys itself. Scripts that read
 * Characterinput in Start or later depend on this Awake having run first.
 */
using InControl;
using UnityEngine;
public class CutomInput : MonoBehaviour
{
	public static CustomPlayerInput Characterinput;
	static GameObject instance;
	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		if (instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = gameObject;
			Characterinput = new CustomPlayerInput();
			// Defaults must exist before Load applies the saved string, because ResetBindings
			// returns an action to them.
			SetupControlls();
			LoadBindings();
			if (!PlayerPrefs.HasKey("Bindings"))
			{
				Debug.Log("PlayerPrefs hat KEIN key");
			}
		}
	}
	void SetupControlls()
	{  //add all PlayerActions and Defaults here
		Characterinput.MoveLeft.AddDefaultBinding(Key.A);
		Characterinput.MoveLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
		Characterinput.MoveRight.AddDefaultBinding(Key.D);
		Characterinput.MoveRight.AddDefaultBinding(InputControlType.LeftStickRight);
		Characterinput.MoveForward.AddDefaultBinding(Key.W);
		Characterinput.MoveForward.AddDefaultBinding(InputControlType.LeftStickUp);
		Characterinput.MoveBackward.AddDefaultBinding(Key.S);
		Characterinput.MoveBackward.AddDefaultBinding(InputControlType.LeftStickDown);
		Characterinput.LookLeft.AddDefaultBinding(Mouse.NegativeX);
		Characterinput.LookLeft.AddDefaultBinding(InputControlType.RightStickLeft);
		Characterinput.LookRight.AddDefaultBinding(Mouse.PositiveX);
		Characterinput.LookRight.AddDefaultBinding(InputControlType.RightStickRight);
		Characterinput.LookUp.AddDefaultBinding(Mouse.NegativeY);
		Characterinput.LookUp.AddDefaultBinding(InputControlType.RightStickDown);
		Characterinput.LookDown.AddDefaultBinding(Mouse.PositiveY);
		Characterinput.LookDown.AddDefaultBinding(InputControlType.RightStickUp);
		Characterinput.Jump.AddDefaultBinding(Key.Space);
		Characterinput.Jump.AddDefaultBinding(InputControlType.Action1);
		Characterinput.Rewind.AddDefaultBinding(Key.F);
		Characterinput.Rewind.AddDefaultBinding(InputControlType.Action4);
		Characterinput.Pause.AddDefaultBinding(Key.Escape);
		Characterinput.Pause.AddDefaultBinding(InputControlType.Command);
	}

	void SaveBindings()
	{
		var data = Characterinput.Save();
		PlayerPrefs.SetString("Bindings", data);
	}
	void LoadBindings()
	{
		// Without the key, the defaults from SetupControlls stay in place.
		if (PlayerPrefs.HasKey("Bindings"))
		{
			var data = PlayerPrefs.GetString("Bindings");
			Characterinput.Load(data);
		}
	}
	void ResetBindings()
	{
		Characterinput.Jump.ResetBindings();
	}
}
