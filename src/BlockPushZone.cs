/*
 * A trigger volume under a box pushes that box along one horizontal axis when a player or a spline
 * follower moves into the box from this zone's side. Awake turns the serialized side into an
 * outward unit vector. Entering hands that vector to the player and starts its push state. Each
 * physics step inside the zone, the intruder's motion sign is checked, and MoveBlock writes an
 * axis-restricted velocity to the box's Rigidbody. Leaving clears the player's push state, may
 * re-enable the box's recorded platform and stores the box's reset position.
 */
using UnityEngine;

public class BlockPushZone : MonoBehaviour
{
    /// <summary>
    /// Found on the parent in Awake, so the zone must be a direct child of the Box object.
    /// </summary>
    private Box boxParent;
    /// <summary>
    /// Outward vector of this side, e.g. NegX gives (-1, 0, 0); the player receives it as BoxVector
    /// on entry.
    /// </summary>
    public Vector3 movedirection;

    public BlockPushZone opposingPushzone;
    [SerializeField] private PushDirection direction;

    /// <summary>
    /// In this file the flag is only cleared, when a non-trigger collider without FollowSpline
    /// leaves. MoveBlock in the opposite zone reads it to decide whether a push may apply.
    /// </summary>
    public bool isColliding;

    private void Awake()
    {
        boxParent = transform.parent.GetComponent<Box>();
        switch (direction)
        {
            case PushDirection.NegX:
                movedirection = Vector3.left;
                break;
            case PushDirection.NegZ:
                movedirection = Vector3.back;
                break;
            case PushDirection.PosX:
                movedirection = Vector3.right;
                break;
            case PushDirection.PosZ:
                movedirection = Vector3.forward;
                break;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // Enter, stay and MoveBlock all return at once while the recording rewinds, so replayed
        // motion never pushes the box.
        if(FindObjectOfType<PlayerRecording>().rewinding){
            return;
        }
        if (other.GetComponent<Playermovement>())
        {
            other.GetComponent<Playermovement>().BoxVector = movedirection;
            other.GetComponent<Playermovement>().Pushing();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Spline followers and trigger colliders leaving do not count as ending a collision here.
        if(!other.GetComponent<FollowSpline>() && !other.isTrigger){
            isColliding = false;
        }
        // With the zone clear, the box kinematic and no longer touching its platform by collision,
        // the platform last recorded on the box may move again.
        if(!isColliding
        && transform.parent.GetComponent<Rigidbody>().isKinematic
        && boxParent.collidingPlatform != null
        && !boxParent.isCollidingWithPlatform){
            boxParent.collidingPlatform.EnablePlatform();
        }
        if(other.GetComponent<Playermovement>()){
           other.GetComponent<Playermovement>().BoxVector = Vector3.zero;
           other.GetComponent<Playermovement>().ExitPushing();
        }
        // Outside recording and rewinding, a non-spline collider leaving makes the box's current
        // position its new reset point for the next time jump.
        if(!other.GetComponent<FollowSpline>() && !FindObjectOfType<PlayerRecording>().recording && !FindObjectOfType<PlayerRecording>().rewinding){
            boxParent.SaveProperties();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(FindObjectOfType<PlayerRecording>().rewinding){
            return;
        }
        if(other.GetComponent<Playermovement>()){

       
        // Each case needs the player's motion on the zone's axis to point opposite the outward
        // vector, into the box: a NegX zone is pushed by positive x motion.
        switch (direction)
        {
            case PushDirection.NegX:
                if (other.GetComponent<Playermovement>().moveDirection.x > 0)
                {
                    MoveBlock(other);
                }
                break;
            case PushDirection.NegZ:
                if (other.GetComponent<Playermovement>().moveDirection.z > 0)
                {
                    MoveBlock(other);
                }
                break;
            case PushDirection.PosX:
                if (other.GetComponent<Playermovement>().moveDirection.x < 0)
                {
                    MoveBlock(other);
                }
                break;
            case PushDirection.PosZ:
                if (other.GetComponent<Playermovement>().moveDirection.z < 0)
                {
                    MoveBlock(other);
                }
                break;
            default:
                break;
        }
        }
        else if(other.GetComponent<FollowSpline>()){
            // Spline followers are judged by their Rigidbody velocity instead of player input,
            // using the same sign rule as above.
            switch (direction)
        {
            case PushDirection.NegX:
                if (other.GetComponent<Rigidbody>().velocity.x > 0)
                {
                    MoveBlock(other);
                }
                break;
            case PushDirection.NegZ:
                if (other.GetComponent<Rigidbody>().velocity.z > 0)
                {
                    MoveBlock(other);
                }
                break;
            case PushDirection.PosX:
                if (other.GetComponent<Rigidbody>().velocity.x < 0)
                {
                    MoveBlock(other);
                }
                break;
            case PushDirection.PosZ:
                if (other.GetComponent<Rigidbody>().velocity.z < 0)
                {
                    MoveBlock(other);
                }
                break;
            default:
                break;
        }
        }
    }

    private void MoveBlock(Collider other)
    {
        if(FindObjectOfType<PlayerRecording>().rewinding){
            return;
        }
        Vector3 pushVelocity = Vector3.zero;
        if (other.GetComponent<Playermovement>())
        {
            // Only the zone's axis is kept: moveDirection (2, 1, 0.5) on a PosX zone becomes (2,
            // 0, 0), so the box slides straight.
            pushVelocity = other.GetComponent<Playermovement>().moveDirection;
            pushVelocity.y = 0;
            if (direction == PushDirection.NegX || direction == PushDirection.PosX) pushVelocity.z = 0;
            else pushVelocity.x = 0;
        }
        else
        {
            // Marks the follower as pushing, then scales its velocity by 1.19, e.g. an x velocity
            // of -1 becomes -1.19 on the box.
            other.GetComponent<FollowSpline>().IsPushing = true;
            pushVelocity = other.GetComponent<Rigidbody>().velocity * 1.19f;
            pushVelocity.y = 0;
            if (direction == PushDirection.NegX || direction == PushDirection.PosX) pushVelocity.z = 0;
            else pushVelocity.x = 0;
        }
        // While the zone on the opposite face is flagged, the box's velocity is not overwritten.
        if (!opposingPushzone.isColliding)
        {
            transform.parent.GetComponent<Rigidbody>().velocity = pushVelocity;
        }
    }

    public enum PushDirection
    {
        NegX,
        NegZ,
        PosX,
        PosZ
    }


}
