/*
 * Links a platform trigger to the player's recorder and to one echo. While the player stands in
 * the trigger, its PlayerRecording may rewind against this platform. Recorded waypoints collect in
 * splineVectors, and pathTransfer hands them to the echo, which starts following after a delay.
 */
using InControl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimePlatform : MonoBehaviour
{
    //container of waypoints to follow
    public List<EchoWaypoint> splineVectors = new List<EchoWaypoint>();

    public Coloring coloring;
    public GameObject belongingEcho;

    private InputDevice CurrentInputDevice;

    [SerializeField]
    private float EchoTimeOffest = 2;
    public CustomPlayerInput Characterinput { get; private set; }

    private void Awake()
    {
        // Gives the echo a back-reference to this platform during Awake, so it is set before any
        // Start runs.
        belongingEcho.GetComponent<FollowSpline>().belongingPlatform = gameObject;
        Characterinput = CutomInput.Characterinput;
    }

    private void OnTriggerStay(Collider other)
    {

        if (other.GetComponent<PlayerRecording>())
        {
            // Only a recorder that cannot rewind yet is claimed, so when platforms overlap the
            // recorder stays with the first one.
            if (!other.GetComponent<PlayerRecording>().canRewind)
            {
                other.GetComponent<PlayerRecording>().canRewind = true;
                other.GetComponent<PlayerRecording>().currentPlatform = this;
            }

        }
    }
    private void OnTriggerExit(Collider other)
    {
        // A recorder that is mid-recording keeps this platform after leaving the trigger.
        if (other.GetComponent<PlayerRecording>() && !other.GetComponent<PlayerRecording>().recording)
        {
            other.GetComponent<PlayerRecording>().canRewind = false;
            other.GetComponent<PlayerRecording>().currentPlatform = null;
        }
    }

    public void pathTransfer()
    {
        FollowSpline echo = belongingEcho.GetComponent<FollowSpline>();

        if (splineVectors.Count > 0)
        {
            echo.transform.position = splineVectors[0].positionVector;
        }
        // The list reference is shared, not copied, so a later ClearPath on the echo empties this
        // platform's list too.
        echo.splineVectors = splineVectors;
        echo.currentPoint = 0;
        StartCoroutine(allowFollowTimeOffest(echo));
    }

    IEnumerator allowFollowTimeOffest(FollowSpline echo)
    {
        echo.PlayDisolveAnimation();
        // The echo starts following EchoTimeOffest seconds after its shader ramp begins; the
        // default is 2.
        yield return new WaitForSeconds(EchoTimeOffest);
        echo.allowtoFollow = true;
    }

    public void ClearPath()
    {
        belongingEcho.GetComponent<FollowSpline>().ClearPath();
    }

    public void AddPoint(EchoWaypoint newPoint)
    {
        splineVectors.Add(newPoint);
    }

    public void ResteEchoPosition()
    {
        // States
        belongingEcho.GetComponent<FollowSpline>().allowtoFollow = false;
        belongingEcho.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Parks the echo far below the level instead of disabling it.
        belongingEcho.transform.position = new Vector3(0, -1000f, 0);
    }

    public string getColorOfPlatform()
    {
        // defaultColor and any unlisted value read as lightBlue.
        switch (coloring)
        {
            case Coloring.defaultColor:
                return "lightBlue";
            case Coloring.lightBlue:
                return "lightBlue";
            case Coloring.orange:
                return "orange";
            case Coloring.red:
                return "red";
            case Coloring.darkBlue:
                return "darkBlue";
            default:
                return "lightBlue";
        }
    }
}
