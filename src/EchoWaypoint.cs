/*
 * Serializable pair of a timestamp and a position vector, both set through the constructor.
 */
using UnityEngine;

[System.Serializable]
public class EchoWaypoint
{
    public float timestamp;
    public Vector3 positionVector;
    public EchoWaypoint(float time, Vector3 position)
    {
        timestamp = time;
        positionVector = position;
    }
}
