/*
 * An object can stop and restart the assigned MovingPlatform's forward motion by toggling its
 * canMove flag. BlockPushZone calls EnablePlatform when a box leaves it.
 */
using UnityEngine;

public class PlatformCollisionCheck : MonoBehaviour
{
    [SerializeField, Tooltip("The object that this script is attached to influences ANY platform that you can assign here. Use this for children that move with movingPlatforms etc.")] private MovingPlatform movingPlatform;

    public void DisablePlatform()
    {
        movingPlatform.canMove = false;
    }

    public void EnablePlatform()
    {
        movingPlatform.canMove = true;
    }

}
