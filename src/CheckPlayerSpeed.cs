/*
 * Once a Playermovement inside this trigger moves with a moveDirection magnitude above 5, the
 * gecko is marked scared and its Speed animator value is set to 1. From then on, Update slides the
 * gecko's local position from StartPoint toward Endpoint.
 */
using UnityEngine;

public class CheckPlayerSpeed : MonoBehaviour
{
    public float speed;

    public Vector3 StartPoint;
    public Vector3 Endpoint;

    bool scared;

    public Transform Gecko;
    private Animator GeckoAnimator;
    bool moveBackward;
    bool moveForward;
    bool returning;
    private float startTime;
    private float journeyLength;
    private void Awake()
    {
        GeckoAnimator = Gecko.GetComponent<Animator>();
    }
    private void OnTriggerStay(Collider other)
    {
            if (other.GetComponent<Playermovement>() && other.GetComponent<Playermovement>().moveDirection.magnitude > 5 )
        {
            if (!scared)
            {
                // Nothing shown resets scared, so the start time and path length are captured only
                // on the first qualifying frame.
                scared = true;

                startTime = Time.time;
                journeyLength = Vector3.Distance(StartPoint, Endpoint);
                GeckoAnimator.SetFloat("Speed", 1);
            }
        }
    }
    private void Update()
    {
        if (scared)
        {
       
            if (Gecko.localPosition.y <= Endpoint.y && !moveBackward )
            {
                moveForward = true;
                // Moves at speed × 3 units per second. With speed 2 and a 12-unit path that is 6
                // units per second, so fracJourney reaches 1 after 2 s; Lerp clamps there, holding
                // the gecko at Endpoint.
                float distCovered = (Time.time - startTime) * (speed * 3);
                float fracJourney = distCovered / journeyLength;
                Gecko.localPosition = Vector3.Lerp(StartPoint, Endpoint, fracJourney);
            }

        }
    }
}
