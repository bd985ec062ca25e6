/*
 * Each physics step, StaticCube is placed on top of movingCube, offset by the moving cube's local
 * BoxCollider height. Collisions between the two are ignored so this placement does not push them
 * apart.
 */
using UnityEngine;

public class movePlayerWithBox : MonoBehaviour
{

    public Transform StaticCube;
    public Transform movingCube;

    private void Awake()
    {
        Physics.IgnoreCollision(movingCube.GetComponent<Collider>(), StaticCube.GetComponent<Collider>());
    }

    void FixedUpdate()
    {
        // Uses the collider's unscaled size, e.g. a size.y of 1 puts the static cube 1 unit
        // higher.
        float heightMovingCube = movingCube.GetComponent<BoxCollider>().size.y;
        StaticCube.position = movingCube.position + new Vector3(0, heightMovingCube, 0);
    }
}
