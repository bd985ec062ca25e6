/*
 * Moves a body along a list of timestamped waypoints each frame and drives its animator and a
 * shader float from that movement. Update first ramps the shader float, then calls FollowPath,
 * which sets the Rigidbody's velocity for the current segment and steps to the next waypoint once
 * the segment's time is used up. Update then sets walk and push flags from the last segment
 * velocity. Following starts when allowtoFollow is set, as TimePlatform does after handing over a
 * path, and ends with the body kinematic at the final waypoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class FollowSpline : MonoBehaviour
{

    #region Public Variables

    //container of waypoints to follow
    public List<EchoWaypoint> splineVectors = new List<EchoWaypoint>();
    /// <summary>
    /// Must be true, with at least two waypoints present, for FollowPath to move anything.
    /// </summary>
    public bool allowtoFollow = false;

    float timer = 0;
    public int currentPoint = 0;
    public List<Renderer> Meshrenderers = new List<Renderer>();

    public Coloring echoColor;
    #endregion

    public GameObject belongingPlatform;

    public GameObject Mesh;

    public bool IsPushing = false;
    public void AddPoint(EchoWaypoint newPoint)
    {

        splineVectors.Add(newPoint);
    }

    public void ClearPath()
    {
        splineVectors.Clear();
    }

    float materialState = 0;

    bool allowChangeMat;
    /// <summary>
    /// Resets the shader float on every renderer to 0, then lets Update raise it to 1 over two
    /// seconds.
    /// </summary>
    public void PlayDisolveAnimation()
    {


        foreach (Renderer item in Meshrenderers)
        {
            item.material.SetFloat("Vector1_4F576D2E", 0);
        }
        materialState = 0;
        GetComponent<Animation>().Play();

        allowChangeMat = true;
    }

    public void StopDisolveAnimation()
    {
        allowChangeMat = false;
    }

    Vector3 velocityFromPoint;

    [SerializeField]
    private Animator animator;
    public void FollowPath()
    {

        if (allowtoFollow && currentPoint < splineVectors.Count - 1)
        {
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            // Velocity is zeroed here and then set by the VelocityChange force below, so each
            // frame the body moves at exactly the segment velocity.
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            // Segment duration is the difference of the two waypoint timestamps, and velocity is
            // displacement divided by that duration. For example, going from (0,0,0) at 0 s to
            // (2,0,0) at 1 s gives (2,0,0) units per second.
            currentlerptime += Time.deltaTime;
            lerptime = splineVectors[currentPoint + 1].timestamp - splineVectors[currentPoint].timestamp;

            Vector3 segment = splineVectors[currentPoint + 1].positionVector - splineVectors[currentPoint].positionVector;

            float segmentLength = segment.magnitude;

            velocityFromPoint = segment / lerptime;

            // Only segments longer than 0.05 units turn the mesh, which then faces along the
            // horizontal part of the velocity.
            if (!GetComponent<Rigidbody>().isKinematic && segmentLength > 0.05f)
            {
                Mesh.transform.rotation = Quaternion.LookRotation(new Vector3(velocityFromPoint.x, 0, velocityFromPoint.z), Vector3.up);
            }
            if (velocityFromPoint.y >= 5 && animator.GetBool("IsGrounded"))
            {
                turningpoint = false;
                animator.SetTrigger("StartJump");
            }
            // Landing needs two qualifying frames after a jump: the first only sets turningpoint,
            // and a later one with near-zero vertical speed sets IsGrounded and clears IsPushing.
            if (velocityFromPoint.y < 0.5f && velocityFromPoint.y > -0.5f && !animator.GetBool("IsGrounded"))
            {
                if (turningpoint) { animator.SetBool("IsGrounded", true); animator.SetBool("IsPushing", false); }
                else
                    turningpoint = true;
            }

            GetComponent<Rigidbody>().AddForce(velocityFromPoint, ForceMode.VelocityChange);


            // Snapping to the waypoint once the segment time is used up removes drift between the
            // simulated motion and the recording.
            if (currentlerptime >= lerptime)
            {
                currentlerptime = 0;
                currentPoint = currentPoint + 1;
                GetComponent<Rigidbody>().MovePosition(splineVectors[currentPoint].positionVector);
            }

            // Reaching the last waypoint freezes the body and resets the counters, so TimeJumpDone
            // or a new path can start again from index 0.
            if (currentPoint >= splineVectors.Count - 1)
            {
                GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Discrete;
                GetComponent<Rigidbody>().isKinematic = true;
                currentlerptime = 0;
                currentPoint = 0;
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                animator.SetBool("IsMoving", false);
                animator.SetFloat("WalkSpeed", 0);
                allowtoFollow = false;
            }
        }
            else
            {
            animator.SetBool("IsMoving", false);
            animator.SetFloat("WalkSpeed", 0);
        }
    }


    bool turningpoint = false;

    public void Update()
    {
        if (allowChangeMat)
        {
            materialState += Time.deltaTime / 2;

            materialState = Mathf.Clamp01(materialState);
            foreach (Renderer item in Meshrenderers)
            {
                item.material.SetFloat("Vector1_4F576D2E", materialState);
            }
        }
        FollowPath();

        // velocityFromPoint keeps its last segment value after following stops; the kinematic test
        // below keeps that leftover value from setting walk flags.
        if (velocityFromPoint.magnitude <= 0)
        {
            animator.SetBool("IsPushing", false);
            IsPushing = false;
        }
        if ((velocityFromPoint.z != 0 || velocityFromPoint.x != 0) && !GetComponent<Rigidbody>().isKinematic)
        {
            if (IsPushing)
            {
                animator.SetBool("IsPushing", true);
            }
            else
            {
                animator.SetBool("IsPushing", false);
                animator.SetBool("IsMoving", true);
                animator.SetFloat("WalkSpeed", 1);
            }
        }
        else
        {
            animator.SetBool("IsMoving", false);
            animator.SetFloat("WalkSpeed", 0);
        }


    }



    float currentlerptime = 0;
    float lerptime = 0;

    /// <summary>
    /// Restarts the current path from its first waypoint without moving the body there.
    /// </summary>
    public void TimeJumpDone()
    {
        currentPoint = 0;

        allowtoFollow = true;
    }

}
