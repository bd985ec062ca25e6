using System.Linq;
using UnityEngine;

/// <summary>
/// On a time platform, Rewind starts recording the player's path; Rewind again makes the time jump:
/// the player and every IRewindable go back to the recording's start and the platform's echo
/// replays the path.
/// </summary>
public class PlayerRecording : MonoBehaviour
{
    public bool canRewind;
    public TimePlatform currentPlatform;
    public bool recording;
    public bool rewinding;

    private Vector3 recordingStartPosition;
    private float recordingStartTime;

    private void Update()
    {
        if (canRewind && CutomInput.Characterinput.Rewind.WasPressed)
        {
            if (recording)
            {
                TimeJump();
                return;
            }
            StartRecording();
        }
        if (recording)
        {
            currentPlatform.AddPoint(new EchoWaypoint(Time.time - recordingStartTime, transform.position));
        }
    }

    private static IRewindable[] Rewindables()
    {
        return FindObjectsOfType<MonoBehaviour>().OfType<IRewindable>().ToArray();
    }

    private void StartRecording()
    {
        recording = true;
        recordingStartPosition = transform.position;
        recordingStartTime = Time.time;
        foreach (IRewindable rewindable in Rewindables())
        {
            rewindable.SaveProperties();
        }
        currentPlatform.ClearPath();
        currentPlatform.ResteEchoPosition();
    }

    private void TimeJump()
    {
        rewinding = true;
        transform.position = recordingStartPosition;
        foreach (IRewindable rewindable in Rewindables())
        {
            rewindable.ResetPropertiestoTimeJump();
        }
        foreach (FollowSpline echo in FindObjectsOfType<FollowSpline>())
        {
            if (echo.belongingPlatform != currentPlatform.gameObject && echo.splineVectors.Count > 0)
            {
                echo.TimeJumpDone();
            }
        }
        currentPlatform.pathTransfer();
        recording = false;
        rewinding = false;
    }
}
