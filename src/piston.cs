using UnityEngine;
using UnityEngine.SceneManagement;

public class piston : MonoBehaviour
{
    public GameObject Floor;
    public Rigidbody rb;
    public Vector3 Startpoint;
    public Vector3 Endpoint;
    void Awake()
    {
        Physics.IgnoreCollision(GetComponent<BoxCollider>(), Floor.GetComponent<MeshCollider>(), true);
        Startpoint = transform.position;
        // Fixed once, in world space, when Awake runs.
        Endpoint = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z - 1);
    }

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }
    void FixedUpdate()
    {
        // Vector3 equality tolerates tiny differences, so force is applied until the position
        // comes that close to Endpoint.
        if (transform.position != Endpoint)
        {
            Debug.Log(" added force");
            rb.AddForce(transform.forward * -2000);
        }
        else if (transform.position == Endpoint)
        {
            rb.velocity = Vector3.zero;
        }
    }

    public void test()
    {

    }
}
