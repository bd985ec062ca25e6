/*
 * An Animator-driven door opens and closes through IInteractable by firing configured triggers and
 * playing FMOD one-shot sounds. Awake caches the Animator before Start, so AutoActivate can open
 * the door at startup. Its rewind methods do nothing, so a time jump leaves the door as it is.
 */
using FMODUnity;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Door : MonoBehaviour, IInteractable, IRewindable
{
    [SerializeField]
    private bool isMuted;

    private Animator animator;

    public bool AutoActivate;

    public string openAnimationTrigger;

    public string closeAnimationTrigger;

    private float currentState = 0f;

    private void Start()
    {
        if(AutoActivate)
        {
            ActivateObject(this);
        }
    }

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void ActivateObject(IInteractable source)
    {
        // A frozen animator (speed 0) ignores the request entirely, sound included; closing
        // follows the same rule.
        if (animator.speed == 0)
        {
            return;
        }
        animator.SetTrigger(openAnimationTrigger);

        // isMuted only silences the sound; the trigger is still set.
        if (!isMuted)
        {
            RuntimeManager.PlayOneShot("event:/Interactables/DoorOpen", transform.position);
        }
    }
    public void DeactivateObject(IInteractable source)
    {
        if (animator.speed == 0)
        {
            return;
        }
        animator.SetTrigger(closeAnimationTrigger);
        if (!isMuted)
        {
            RuntimeManager.PlayOneShot("event:/Interactables/DoorClose", transform.position);
        }
    }
    public void SaveProperties() { }

    public void ResetPropertiestoTimeJump()
    {
    }
}
