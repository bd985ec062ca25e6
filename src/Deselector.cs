using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
public class Deselector : MonoBehaviour
{
    [HideInInspector]
    public GameObject ControllerSelectObject;
    // Start is called before the first frame update
    void Start()
    {
        // Subscribed in Start but removed in OnDisable, so a re-enabled object no longer reacts.
        CutomInput.Characterinput.OnLastInputTypeChanged += Characterinput_OnLastInputTypeChanged;
    }
    public void OnDisable()
    {
        CutomInput.Characterinput.OnLastInputTypeChanged -= Characterinput_OnLastInputTypeChanged;

    }
    private void Characterinput_OnLastInputTypeChanged(BindingSourceType obj)
    {
        switch (obj)
        {
            // None keeps the current selection.
            case BindingSourceType.None:
                break;
            case BindingSourceType.DeviceBindingSource:
                EventSystem.current.SetSelectedGameObject(ControllerSelectObject);
                break;
            case BindingSourceType.KeyBindingSource:
                EventSystem.current.SetSelectedGameObject(ControllerSelectObject);
                break;
            // Mouse clears the selection so no button stays highlighted; every other known source
            // selects ControllerSelectObject.
            case BindingSourceType.MouseBindingSource:

                EventSystem.current.SetSelectedGameObject(null);

                break;
            case BindingSourceType.UnknownDeviceBindingSource:
                EventSystem.current.SetSelectedGameObject(ControllerSelectObject);
                break;
            default:
                break;
        }
    }
}
