/*
 * A trigger makes the player, and optionally a box's parent object, children of this zone or of
 * its parent, so they ride along with a moving platform; on exit the earlier parent is restored. A
 * static map shared by all zones records each collider's parent from before any zone claimed it.
 * Moving straight from one zone into another therefore keeps the original parent, not the previous
 * zone.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReparentOnEnter : MonoBehaviour
{
    /// <summary>
    /// Shared by every zone: collider to its parent from before the first zone took it. Entries
    /// stay after exit.
    /// </summary>
    public static Dictionary<Collider, Transform> reparentedColliders = new Dictionary<Collider, Transform>();
    /// <summary>
    /// One slot each per zone, so a second player or box entering overwrites what was saved for the
    /// first.
    /// </summary>
    Transform previousPlayerParent, previousBoxParent;
    [SerializeField, Tooltip("Set a check here if the trigger zone is not the main object you want to parent the player on.")]
    bool toTransformsParentInstead;

    [SerializeField, Tooltip("If cubes should BLOCK platforms with this scipt on a trigger, DISABLE this option.")]
    bool reparentCubes = true;

    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.GetComponent<Playermovement>())
        {
            if (reparentedColliders.ContainsKey(other))
            {
                // Already held by a zone: reuse its stored original parent and re-add it, since
                // Add throws on an existing key.
                previousPlayerParent = reparentedColliders[other];
                reparentedColliders.Remove(other);
            }
            else
            {
                previousPlayerParent = other.transform.parent;
            }

            reparentedColliders.Add(other, previousPlayerParent);
            if (toTransformsParentInstead)
            {
                other.transform.SetParent(transform.parent);
            }
            else
            {
                other.transform.SetParent(transform);
            }

        }
        if (other.gameObject.GetComponent<Box>() && reparentCubes)
        {

            
            if (reparentedColliders.ContainsKey(other))
            {
                previousBoxParent = reparentedColliders[other];
                reparentedColliders.Remove(other);
            }
            else
            {
                // The box collider sits on a child, so the box object itself is reparented.
                // Collider C under box B under level L stores L, and B becomes the zone's child.
                previousBoxParent = other.transform.parent.parent;
            }


            reparentedColliders.Add(other, previousBoxParent);
            if (toTransformsParentInstead)
            {
                other.transform.parent.SetParent(transform.parent);
            }
            else
            {
                other.transform.parent.SetParent(transform);
            }

        }
    }



    void OnTriggerExit(Collider other)
    {
        ResetParent(other);
    }

    private void ResetParent(Collider other)
    {
        // Only while this zone still carries it: a zone entered since then keeps it.
        Transform carrier = toTransformsParentInstead ? transform.parent : transform;
        if (other.gameObject.GetComponent<Playermovement>() && other.transform.parent == carrier)
        {
            other.transform.SetParent(previousPlayerParent);
        }
        // Boxes are checked through the collider's grandparent, the same object that was
        // reparented on entry.
        if (other.gameObject.GetComponent<Box>() && reparentCubes && other.transform.parent.parent == carrier)
        {
            other.transform.parent.SetParent(previousBoxParent);
        }
    }
}
