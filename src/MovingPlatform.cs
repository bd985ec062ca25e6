/*
 * A platform moves its transform each physics step toward an aim point, going through the
 * waypoints in order and then to targetTransform. It moves when activated, when set to auto-move,
 * or while returning to its start after deactivation. Non-looping runs stop at the target, while
 * looping runs head back to the start and begin again, optionally waiting at each end. canMove,
 * toggled through PlatformCollisionCheck, halts forward motion but not the return. SaveProperties
 * and ResetPropertiestoTimeJump store and restore the position for time jumps, and FMOD one-shots
 * mark each stop.
 */
using FMODUnity;
using System.Collections;
using UnityEngine;

public class MovingPlatform : MonoBehaviour, IInteractable, IRewindable
{
    public float movementSpeed = 1f;

    [Tooltip("After reaching the target transform, wait that many seconds before proceeding with the declared movement behavior.")]
    public float waitTimeBeforeLoopBack = 0f;

    private float direction = 1f;

    /// <summary>
    /// Stops a looping platform from waiting at its start before it has reached the target once.
    /// </summary>
    private bool firstTimeAtStart = true;

    [SerializeField] private bool looping = false;
    /// <summary>
    /// Index after the current waypoint aim: k means the aim is waypoint k-1, and 0 means the aim
    /// is the target or the start.
    /// </summary>
    [HideInInspector] public int currentWayPointAim = 0;
    private bool isWaiting = false;
    private bool waitingCorroutineActive = false;
    [SerializeField, Tooltip("If the platform should automatically move without being activated by a pressure plate, check this as true.")] bool shouldAutoMove = false;
    [SerializeField] private Transform platformTransform;
    [SerializeField] private Transform targetTransform;

    [SerializeField, Header("Waypoints")]
    [Tooltip("Under MovingPlatform, create empty game objects and drag them all in here. From Element 0 to X , the platform will move along each position of the point and from the last point then move to targetTransform.")]

    private Transform[] waypoints;
    /// <summary>
    /// False when saved while activated, so a time jump leaves an active platform where it is.
    /// </summary>
    [HideInInspector] public bool shouldReset = true;
    [HideInInspector] public bool activatedObject;
    private Vector3 aim;
    /// <summary>
    /// Return point after deactivation and loop start; each activation that is not cancelling a
    /// return takes it again from the current position.
    /// </summary>
    private Vector3 startingPosition;
    private Vector3 resetPosition;
    private bool returningOnDeactivate = false;

    public bool canMove = true;
    [SerializeField] private StudioEventEmitter soundSource;
    private Transform previousPlayerParent, previousBoxParent;
    public bool PlaySounds = true;


    private bool playedSoundOnce;
    private FMOD.Studio.EventInstance eventInstance;
    private FMOD.ATTRIBUTES_3D platformAttributes;

    private void Awake()
    {
        startingPosition = platformTransform.position;
        resetPosition = startingPosition;
        SetStartAim();
        // Hides the target marker's mesh.
        targetTransform.GetComponent<MeshRenderer>().enabled = false;
    }

    private void SetStartAim()
    {
        // Aims at waypoint 0 and moves the index on to 1, or aims straight at the target when
        // there are no waypoints.
        if (waypoints.Length > 0)
        {
            currentWayPointAim = 0;
            aim = waypoints[currentWayPointAim].position;
            currentWayPointAim++;
        }
        else
        {
            aim = targetTransform.position;
        }
    }

    void FixedUpdate()
    {

        // Idle unless activated, auto-moving or returning.
        if (!activatedObject && !shouldAutoMove && !returningOnDeactivate)
        {
            return;
        }
        // canMove blocks only forward motion; a return still runs.
        if (!canMove && !returningOnDeactivate)
        {
            return;
        }
        if (returningOnDeactivate)
        {
            // MoveTowards returns the goal itself once it is within one step, so this comparison
            // detects arrival.
            if (platformTransform.position == startingPosition)
            {
                if (!playedSoundOnce && PlaySounds)
                {
                    soundSource.gameObject.SetActive(false);
                    RuntimeManager.PlayOneShot("event:/Interactables/MovingPlatformFinish", soundSource.transform.position);
                    playedSoundOnce = true;
                }
                // Ends the return and resets firstTimeAtStart, so the next loop does not wait at
                // the start first.
                returningOnDeactivate = false;
                firstTimeAtStart = true;
                return;
            }
            if (platformTransform.position != startingPosition)
            {
                // The return step is taken here; the shared move at the end is skipped while
                // returning.
                platformTransform.position = Vector3.MoveTowards(platformTransform.position, startingPosition, movementSpeed * Time.deltaTime);
            }
        }
        else if (looping)
        {
            if (platformTransform.position == startingPosition)
            {
                // A wait at the start happens only after the platform has been to the target, and
                // only if no wait is already running.
                if (waitTimeBeforeLoopBack > 0 && !waitingCorroutineActive && !firstTimeAtStart)
                {
                    StartCoroutine(PlatformWaitForSeconds(waitTimeBeforeLoopBack));

                    waitingCorroutineActive = true;
                }
                if (waypoints.Length > 0)
                {

                    // At the start the loop always heads for the first waypoint, however many frames it stays there.
                    currentWayPointAim = 0;
                    // Assigned again every frame spent at the start, which always resets the run
                    // to the first waypoint.
                    aim = waypoints[currentWayPointAim].position;
                    currentWayPointAim++;

                }
                else
                {
                    aim = targetTransform.position;
                    currentWayPointAim = 0;
                }

            }
            else if (platformTransform.position == targetTransform.position)
            {
                platformTransform.GetComponent<MeshRenderer>().material.color = Color.red;
                if (waitTimeBeforeLoopBack > 0 && !waitingCorroutineActive)
                {
                    StartCoroutine(PlatformWaitForSeconds(waitTimeBeforeLoopBack));
                    waitingCorroutineActive = true;
                }
                // The loop goes straight back to the start, not through the waypoints in reverse.
                aim = startingPosition;
                firstTimeAtStart = false;
            }
            else if((currentWayPointAim != 0 && platformTransform.position == waypoints[currentWayPointAim - 1].position))
            {

                // On reaching waypoint k-1, the aim moves to the next waypoint, or to the target
                // after the last. With 3 waypoints, arriving at waypoint 2 at index 3 aims at the
                // target and sets the index to 0.
                if (currentWayPointAim < waypoints.Length)
                {
                    aim = waypoints[currentWayPointAim].position;
                    currentWayPointAim++;
                }
                else
                {
                    aim = targetTransform.position;
                    currentWayPointAim = 0;
                }
            }
        }
        else
        {
            // A non-looping platform stops at the target, plays the finish sound once, and skips
            // the move below.
            if (!looping && platformTransform.position == targetTransform.position)
            {
                if (!playedSoundOnce && PlaySounds)
                {
                    soundSource.gameObject.SetActive(false);
                    RuntimeManager.PlayOneShot("event:/Interactables/MovingPlatformFinish", soundSource.transform.position);
                    playedSoundOnce = true;
                }
                return;
            }

            else if((currentWayPointAim != 0 && platformTransform.position == waypoints[currentWayPointAim - 1].position))
            {
                if (currentWayPointAim < waypoints.Length)
                {
                    aim = waypoints[currentWayPointAim].position;
                    currentWayPointAim++;
                }
                else
                {
                    aim = targetTransform.position;
                    currentWayPointAim = 0;
                }
            }
        }
        // While a wait is running the platform holds still; clearing playedSoundOnce lets the next
        // stop play its sound again.
        if (!isWaiting && !returningOnDeactivate)
        {
            if (playedSoundOnce)
        {
            playedSoundOnce = false;
        }
            platformTransform.position = Vector3.MoveTowards(platformTransform.position, aim, movementSpeed * Time.deltaTime);
            // Cleared on every moving step, so the next arrival can start a new wait.
            waitingCorroutineActive = false;
        }


    }

    /// <summary>
    /// isWaiting holds for waitTime seconds. The emitter is off and the finish sound plays at the
    /// start, and the emitter comes back on at the end.
    /// </summary>
    IEnumerator PlatformWaitForSeconds(float waitTime)
    {
        isWaiting = true;
        if (PlaySounds)
        {
            soundSource.gameObject.SetActive(false);
            RuntimeManager.PlayOneShot("event:/Interactables/MovingPlatformFinish", soundSource.transform.position);
        }

        yield return new WaitForSeconds(waitTime);
        if (PlaySounds) {
            soundSource.gameObject.SetActive(true);
        }
        isWaiting = false;
    }

    public void ActivateObject(IInteractable source)
    {
        // Every activation restarts the aim at the first waypoint or at the target.
        SetStartAim();
        activatedObject = true;
        if (PlaySounds)
        {
            soundSource.gameObject.SetActive(true);
        }
        // A fresh activation takes the current position as the new start. Activating during a
        // return keeps the old start and only cancels the return.
        if (!returningOnDeactivate)
        {
            startingPosition = platformTransform.position;
            resetPosition = startingPosition;
        }
        else
        {
            returningOnDeactivate = false;
            return;
        }
    }

    public void DeactivateObject(IInteractable source)
    {
        returningOnDeactivate = true;
        // Cancels any wait so the return starts at once; a wait coroutine already running still
        // clears isWaiting when it ends.
        isWaiting = false;
        waitingCorroutineActive = false;
        activatedObject = false;
    }

    public void SaveProperties()
    {
        if (activatedObject)
        {
            shouldReset = false;
        }
        else
        {
            shouldReset = true;
        }
        // The position is stored in both cases; shouldReset decides whether it is used.
        resetPosition = platformTransform.position;
    }

    public void ResetPropertiestoTimeJump()
    {
            // Skipped for a platform saved while active; otherwise it returns to the saved
            // position with a fresh aim and canMove restored.
            if (!shouldReset)
            {
                return;
            }
            if (PlaySounds)
            {
                soundSource.gameObject.SetActive(false);
            }
            SetStartAim();
            platformTransform.position = resetPosition;
            canMove = true;
    }
}
