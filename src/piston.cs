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
        // Force is applied until the piston has come as far from Startpoint as Endpoint lies, so a
        // step past Endpoint stops it too.
        if (Vector3.Distance(transform.position, Startpoint) < Vector3.Distance(Endpoint, Startpoint))
        {
            Debug.Log(" added force");
            rb.AddForce(transform.forward * -2000);
        }
        else
        {
            rb.velocity = Vector3.zero;
        }
    }

    public void test()
    {

    }
}
