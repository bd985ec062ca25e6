/*
 * Selects the back-to-main-menu button on start. Then, every frame, it unlocks and shows the
 * cursor if anything has locked, confined or hidden it.
 */
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;

public class activateMouse : MonoBehaviour
{
    public GameObject BackToMainmenuButton;
    private void Start()
    {
            EventSystem.current.SetSelectedGameObject(BackToMainmenuButton);
      
    }
    void Update()
    {
        if (Cursor.lockState == CursorLockMode.Locked || Cursor.lockState == CursorLockMode.Confined)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.lockState = CursorLockMode.None;
        }
        if (Cursor.visible == false)
        {
            Cursor.visible = true;
        }
    }


}
