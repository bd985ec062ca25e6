/*
 * Plays a timeline camera shot when triggered. A virtual camera base is placed at the main
 * camera's pose, helper points and cameras are enabled, and player control is optionally paused.
 * After AnimationLengh seconds a coroutine undoes all of this, so cleanup follows that fixed delay
 * rather than the timeline's end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GotTrackingShot : MonoBehaviour, IInteractable
{
    public Transform VMCamBase;
    public Transform VMCamDolly;

    public bool disableMovement = true;
    public bool enableMovement = true;

    public Playermovement player;
    public MusicManager musicmanager;
    public List<GameObject> VMPoints=new List<GameObject>();

    bool waitformusic = false;
    int currenMS = 0;

    public float AnimationLengh = 10;

    public void ActivateObject(IInteractable source)
    {
        // Copying the main camera's pose makes the shot begin from the current view.
        VMCamBase.position = Camera.main.transform.position;
        VMCamBase.rotation = Camera.main.transform.rotation;

        foreach (var item in VMPoints)
        {
            item.SetActive(true);
        }

        VMCamBase.gameObject.SetActive(true);
        if (disableMovement) 
        {
            // IsMoving is cleared before the player is disabled, so the character does not stay in
            // its walk animation.
            player.animator.SetBool("IsMoving", false);
            player.enabled =false;
        }
        GetComponent<UnityEngine.Playables.PlayableDirector>().Play();
        StartCoroutine(WaitTillAnimationEnd());
            VMCamDolly.gameObject.SetActive(true);


    }

    IEnumerator WaitTillAnimationEnd()
    {
        yield return new WaitForSeconds(AnimationLengh);
        if (enableMovement)
        {
            player.enabled = true;
        }
        foreach (var item in VMPoints)
        {
            item.SetActive(false);
        }

        VMCamBase.gameObject.SetActive(false);
        VMCamDolly.gameObject.SetActive(false);

    }
    public void DeactivateObject(IInteractable source)
    {  
    }

    private void Update()
    {
    }

}
