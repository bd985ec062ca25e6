using UnityEngine;

/// <summary>
/// Walks the player out of a level: input is off and the player walks along one direction until
/// the scene changes.
/// </summary>
public class MoveStraightAnimation : MonoBehaviour
{
    private Vector3 walkDirection;
    private bool walking;

    public void PlayAnimation(Vector3 direction)
    {
        walkDirection = direction.normalized;
        walking = true;
        GetComponent<Playermovement>().enabled = false;
        transform.GetChild(0).rotation = Quaternion.LookRotation(walkDirection, Vector3.up);
    }

    private void Update()
    {
        if (walking)
        {
            Playermovement player = GetComponent<Playermovement>();
            transform.position += walkDirection * player.walkSpeed * Time.deltaTime;
            player.animator.SetBool("IsMoving", true);
            player.animator.SetFloat("WalkSpeed", 1);
        }
    }
}
