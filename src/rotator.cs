using UnityEngine;

public class rotator : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Turns two degrees per second around Y, whatever the frame rate.
        transform.eulerAngles += new Vector3(0, Time.deltaTime*2, 0);

    }

    
}
