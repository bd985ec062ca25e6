/*
 * When a player launched by a piston enters, an impact of strengh is added toward this object's
 * position. A collider carrying KnockBackScript is assumed to also carry Playermovement.
 */
using UnityEngine;

public class Seesaw_attractor : MonoBehaviour
{
    public float strengh;

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<KnockBackScript>() && other.GetComponent<Playermovement>().shotByPiston)

        {
            Vector3 dir = transform.position - other.transform.position;
            other.GetComponent<KnockBackScript>().AddImpact(dir.normalized, strengh);
        }
    }
}
