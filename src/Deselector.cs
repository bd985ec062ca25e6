/*
 * Keeps the EventSystem selection in step with the input type. Keyboard, controller and unknown
 * devices select ControllerSelectObject, while mouse input clears the selection. The handler is
 * hooked only while the component is enabled.
 */
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
public class Deselector : MonoBehaviour
{
    [HideInInspector]
    public GameObject ControllerSelectObject;
    /// <summary>
    /// OnEnable runs before Start on the first enable. This flag stops that call from subscribing,
    /// so Start's subscription is not doubled.
    /// </summary>
    bool started;
    // Start is called before the first frame update
    void Start()
    {
        // Subscribed first in Start, once CutomInput's Awake has made Characterinput; OnDisable
        // removes it and OnEnable adds it again.
        CutomInput.Characterinput.OnLastInputTypeChanged += Characterinput_OnLastInputTypeChanged;
        started = true;
    }
    void OnEnable()
    {
        if (started)
        {
            CutomInput.Characterinput.OnLastInputTypeChanged += Characterinput_OnLastInputTypeChanged;
        }
    }
    public void OnDisable()
    {
        CutomInput.Characterinput.OnLastInputTypeChanged -= Characterinput_OnLastInputTypeChanged;

    }
    private void Characterinput_OnLastInputTypeChanged(BindingSourceType inputType)
    {
        switch (inputType)
        {
            case BindingSourceType.None:
                break;
            case BindingSourceType.DeviceBindingSource:
                EventSystem.current.SetSelectedGameObject(ControllerSelectObject);
                break;
            case BindingSourceType.KeyBindingSource:
                EventSystem.current.SetSelectedGameObject(ControllerSelectObject);
                break;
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
