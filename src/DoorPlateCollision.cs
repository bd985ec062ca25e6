/*
 * A trigger on one side of a door halts that side's animation while a box is inside it. Start
 * picks the animator float named after the side. A Box entering sets that float from 1 to 0, and
 * leaving sets it from 0 back to 1, so any other value is left alone.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DoorPlateCollision : MonoBehaviour
{
    public GameObject doorParent;

    private enum doorSide { left, right};
    [SerializeField]private doorSide side;

    /// <summary>
    /// Filled in Start, so triggers before Start read an empty parameter name.
    /// </summary>
    private string animatorSpeedParameter = "";
    private void Start()
    {
            switch (side)
            {
                case doorSide.left:
                    animatorSpeedParameter = "doorLeftSpeed";
                    break;
                case doorSide.right:
                    animatorSpeedParameter = "doorRightSpeed";
                    break;
                default:
                    Debug.LogError("There has no door side been set for object" + name + "; deleting its script to prevent Null Errors...");
                    // Destroys only this component, not its game object.
                    Destroy(this);
                    break;
            }

    }
    private void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.GetComponent<Box>())
        {
            // Compares exactly with 1, so a speed set to some other value is never overwritten
            // here.
            if (doorParent.GetComponent<Animator>().GetFloat(animatorSpeedParameter) == 1)
            {
                doorParent.GetComponent<Animator>().SetFloat(animatorSpeedParameter, 0);
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.GetComponent<Box>())
        {
            if (doorParent.GetComponent<Animator>().GetFloat(animatorSpeedParameter) == 0)
            {
                doorParent.GetComponent<Animator>().SetFloat(animatorSpeedParameter, 1);
            }
        }
    }
}
