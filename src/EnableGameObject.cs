/*
 * When interacted with, waits time seconds, then hides DeaktivateObject if one is set and
 * activates every object in children; deactivation does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnableGameObject : MonoBehaviour, IInteractable
{
    public List<GameObject> children;

    public GameObject DeaktivateObject;

    public float time = 7.5f;


    public void ActivateObject(IInteractable source)
    {
        // Every call starts its own timer, so two activations run the reveal twice.
        StartCoroutine(SetChildrenActive());
       
    }
    public void DeactivateObject(IInteractable source)
    {

    }

    IEnumerator SetChildrenActive()
    {
        yield return new WaitForSeconds(time);

        if(DeaktivateObject!=null)
        {
            DeaktivateObject.SetActive(false);
        }

        foreach(var child in children)
        {
            child.SetActive(true);
        }
    }

}
