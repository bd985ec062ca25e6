using UnityEngine;

/// <summary>
/// Walks the player by the Move input. moveDirection is the walking velocity in world units a
/// second.
/// </summary>
public class Playermovement : MonoBehaviour
{
    public float walkSpeed = 6f;
    public Vector3 moveDirection;
    public Animator animator;
    public Vector3 BoxVector;
    public bool shotByPiston;

    private void Awake()
    {
        // The player's model is child 0 and carries the animator.
        animator = transform.GetChild(0).GetComponent<Animator>();
    }

    private void Update()
    {
        moveDirection = new Vector3(CutomInput.Characterinput.Move.X, 0, CutomInput.Characterinput.Move.Y) * walkSpeed;
        transform.position += moveDirection * Time.deltaTime;
        animator.SetBool("IsMoving", moveDirection.magnitude > 0);
        animator.SetFloat("WalkSpeed", moveDirection.magnitude / walkSpeed);
    }

    public void Pushing()
    {
        animator.SetBool("IsPushing", true);
    }

    public void ExitPushing()
    {
        animator.SetBool("IsPushing", false);
    }
}
