/*
 * Turns off gravity on the parent Rigidbody when another collider enters this trigger and turns it
 * back on when one leaves. The parent's own BoxCollider is ignored.
 */
using UnityEngine;

public class BoxGravityCheck : MonoBehaviour
{
    private void OnTriggerExit(Collider other)
    {
        if (other != GetComponentInParent<BoxCollider>())
        {
            GetComponentInParent<Rigidbody>().useGravity = true;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other != GetComponentInParent<BoxCollider>())
        {
            GetComponentInParent<Rigidbody>().useGravity = false;
        }
    }
}
