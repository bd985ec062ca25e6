/*
 * Opens and closes a gate by playing one GateAnim clip forwards from its start or backwards from
 * its end; only opening plays a sound. The rewind hooks are empty.
 */
using UnityEngine;

public class GateAnimation : MonoBehaviour, IInteractable, IRewindable
{

    [SerializeField]
    private bool autoActivate;

    public void ActivateObject(IInteractable source)
    {
        GetComponent<Animation>()["GateAnim"].speed = 1;
        GetComponent<Animation>()["GateAnim"].time = 0;
        GetComponent<Animation>().Play();
        FMODUnity.RuntimeManager.PlayOneShot("event:/Interactables/Gate", transform.position);
    }
    public void DeactivateObject(IInteractable source)
    {
        GetComponent<Animation>()["GateAnim"].speed = -1;
        // Starting at the clip length with speed -1 plays the clip in reverse back to frame zero.
        GetComponent<Animation>()["GateAnim"].time = GetComponent<Animation>()["GateAnim"].length;
        GetComponent<Animation>().Play();
    }

    private void Start()
    {
        // autoActivate opens the gate silently when the scene starts.
        if (autoActivate)
        {
            GetComponent<Animation>()["GateAnim"].speed = 1;
            GetComponent<Animation>()["GateAnim"].time = 0;
            GetComponent<Animation>().Play();
        }
    }

    public void ResetPropertiestoTimeJump()
    {

    }

    public void SaveProperties()
    {

    }


}
