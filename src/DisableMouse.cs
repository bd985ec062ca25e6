/*
 * Locks the cursor and hides it once, when this object starts.
 */
using UnityEngine;

public class DisableMouse : MonoBehaviour
{
    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
}
