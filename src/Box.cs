/*
 * A pushable box remembers a reset position and tracks whether it touches a
 * PlatformCollisionCheck. SaveProperties runs in Awake and from push zones to fix the position
 * that ResetPropertiestoTimeJump restores. The collision callbacks record the platform, which
 * BlockPushZone reads to re-enable it.
 */
using UnityEngine;

public class Box : MonoBehaviour, IInteractable, IRewindable
{

    [HideInInspector] public bool isCollidingWithPlatform;
    [HideInInspector] public PlatformCollisionCheck collidingPlatform;
    private Vector3 resetPos;

    private bool playedFallingSound;

    private void Awake()
    {
        SaveProperties();
    }
    public void ActivateObject(IInteractable source)
    {
    }


    public void DeactivateObject(IInteractable source)
    {

    }

    public void SaveProperties()
    {
        resetPos = transform.position;
    }

    public void ResetPropertiestoTimeJump()
    {
         transform.position = resetPos;
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.GetComponent<PlatformCollisionCheck>())
        {
            isCollidingWithPlatform = true;
            // The reference is kept after exit, so the push zone can still reach this platform
            // once the flag is false.
            collidingPlatform = col.gameObject.GetComponent<PlatformCollisionCheck>();
        }
    }
    private void OnCollisionExit(Collision col)
    {
        if (col.gameObject.GetComponent<PlatformCollisionCheck>())
        {
            isCollidingWithPlatform = false;
        }
    }
}
