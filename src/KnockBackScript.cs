using UnityEngine;

/// <summary>
/// Moves the player by impacts that fade away; once they have faded the player is no longer shot
/// by a piston, even when a death zone has already taken its Playermovement.
/// </summary>
public class KnockBackScript : MonoBehaviour
{
    private Vector3 impact = Vector3.zero;

    public void AddImpact(Vector3 direction, float force)
    {
        impact += direction.normalized * force;
    }

    private void Update()
    {
        if (impact.magnitude > 0.2f)
        {
            transform.position += impact * Time.deltaTime;
            impact = Vector3.Lerp(impact, Vector3.zero, 5 * Time.deltaTime);
        }
        else if (impact != Vector3.zero)
        {
            impact = Vector3.zero;
            GetComponentInChildren<Animator>().SetBool("UseAPiston", false);
            Playermovement movement = GetComponent<Playermovement>();
            if (movement)
            {
                movement.shotByPiston = false;
            }
        }
    }
}
