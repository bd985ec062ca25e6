/*
 * A gate passes activation to its outputs only when every input has activated it. Start builds the
 * input map, so no input may call in before it runs. In responsiv mode any single deactivation
 * turns the outputs off again; otherwise they stay on.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogicGates : MonoBehaviour, IInteractable
{

    public Dictionary<IInteractable, bool> inputDictionary;
    public List<GameObject> input = new List<GameObject>();
    public List<GameObject> output = new List<GameObject>();

    public Switchtype type;

    private bool active;
    void Start()
    {
        inputDictionary = new Dictionary<IInteractable, bool>();
        foreach (GameObject go in input)
        {
            // Each entry is keyed by an input's IInteractable; two inputs resolving to the same
            // component would make Add throw.
            inputDictionary.Add(go.GetComponent<IInteractable>(), false);
        }
    }

    public void ActivateObject(IInteractable source)
    {
        // The indexer also adds a source that is not in the input list, and that source then
        // counts as another required input.
        inputDictionary[source] = true;
        // With inputs A and B, A alone leaves B false and returns; once B activates too, no false
        // remains and the outputs fire.
        if (inputDictionary.ContainsValue(false))
        {
            return;
        }

        foreach (GameObject go in output)
        {
            go.GetComponent<IInteractable>().ActivateObject(this);
            active = true;
        }

    }

    public void DeactivateObject(IInteractable source)
    {
        inputDictionary[source] = false;

        if (type == Switchtype.responsiv && active == true)
        {
            foreach (GameObject go in output)
            {
                go.GetComponent<IInteractable>().DeactivateObject(this);
                active = false;
            }
        }
    }
}
