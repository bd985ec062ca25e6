/*
 * Shows the controller panel or the keyboard panel to match the last input type reported by
 * CutomInput.Characterinput. It listens for changes from Start until OnDestroy.
 */
using InControl;
using UnityEngine;

public class ChangeInputDisplay : MonoBehaviour
{
    [SerializeField]
    private GameObject controllerPanel;
    [SerializeField]
    private GameObject keyboardPanel;

    void Start()
    {
        CutomInput.Characterinput.OnLastInputTypeChanged += Characterinput_OnLastInputTypeChanged;
        // Applies the current input type at once, so the right panel shows before any change event
        // arrives.
        Characterinput_OnLastInputTypeChanged(CutomInput.Characterinput.LastInputType);
    }
    private void OnDestroy()
    {
        CutomInput.Characterinput.OnLastInputTypeChanged -= Characterinput_OnLastInputTypeChanged;

    }
    private void Characterinput_OnLastInputTypeChanged(BindingSourceType inputType)
    {
        // None and unlisted values leave both panels as they are. Mouse input counts as keyboard,
        // and an unknown device counts as a controller.
        switch (inputType)
        {
            case BindingSourceType.None:
                break;
            case BindingSourceType.DeviceBindingSource:
                controllerPanel.SetActive(true);
                keyboardPanel.SetActive(false);
                break;
            case BindingSourceType.KeyBindingSource:
                controllerPanel.SetActive(false);
                keyboardPanel.SetActive(true);
                break;
            case BindingSourceType.MouseBindingSource:
                controllerPanel.SetActive(false);
                keyboardPanel.SetActive(true);
                break;
            case BindingSourceType.UnknownDeviceBindingSource:
                controllerPanel.SetActive(true);
                keyboardPanel.SetActive(false);
                break;
            default:
                break;
        }
    }
}
