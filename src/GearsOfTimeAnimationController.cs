/*
 * Each activation fires the next numbered animator trigger: GearAnim01, then GearAnim02 and so on,
 * with no upper limit.
 */
using UnityEngine;

public class GearsOfTimeAnimationController : MonoBehaviour, IInteractable
{
    int currentAnimation = 1;

    public void ActivateObject(IInteractable source)
    {
        PlayGearAnimation();
    }
    public void DeactivateObject(IInteractable source)
    {
    }

    private void PlayGearAnimation()
    {
        GetComponent<Animator>().SetTrigger("GearAnim0" + currentAnimation);
        currentAnimation++;
    }
}
