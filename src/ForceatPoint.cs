/*
 * A piston trigger collects Rigidbodies and knock-back targets standing on it and launches them
 * when AddForce is called. Entering adds the object to a list and plays the Piston animation;
 * exiting removes it. AddForce gives each listed body a fixed velocity change along the normalized
 * ShootingVector. Each knock-back target is placed above the piston, given an impact, stopped and
 * animated, and its first child is turned toward the launch direction. When the animation does not
 * play automatically, Start delays its first play by 2.5 seconds.
 */
using FMODUnity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForceatPoint : MonoBehaviour
{
    public Vector3 ShootingVector = new Vector3();
    public List<Rigidbody> objects = new List<Rigidbody>();
    public List<KnockBackScript> KBobjects = new List<KnockBackScript>();
    [SerializeField] float force;
    public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Rigidbody>())
        {
            if (!objects.Contains(other.gameObject.GetComponent<Rigidbody>()))
            {
                // Bodies parented to the piston's first child are not listed, yet their entry
                // still plays the animation and sound.
                if (other.transform.parent != transform.GetChild(0))
                {
                    objects.Add(other.gameObject.GetComponent<Rigidbody>());
                }
                GetComponent<Animation>().Play("Piston");
                RuntimeManager.PlayOneShot("event:/Interactables/Piston", transform.position);
            }
        }
        else if (other.GetComponent<KnockBackScript>())
        {
            KBobjects.Add(other.GetComponent<KnockBackScript>());
            GetComponent<Animation>().Play("Piston");
        }

    }

    public void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<Rigidbody>())
        {
            if (objects.Contains(other.gameObject.GetComponent<Rigidbody>()))
            {
                objects.Remove(other.gameObject.GetComponent<Rigidbody>());
            }

        }
        else if (other.GetComponent<KnockBackScript>())
        {
            KBobjects.Remove(other.GetComponent<KnockBackScript>());
        }

    }
    public void AddForce()
    {
        foreach (Rigidbody rb in objects)
        {
            // VelocityChange ignores mass, so every body gains 10 units per second: ShootingVector
            // (0, 3, 4) adds (0, 6, 8).
            rb.AddForce(10 * ShootingVector.normalized, ForceMode.VelocityChange);

        }
        foreach (KnockBackScript knockBack in KBobjects)
        {
            // Each launch starts from 0.4 above the piston's position, whatever the target's
            // position was.
            knockBack.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + 0.4f, transform.position.z);
            knockBack.AddImpact(ShootingVector, force);
            knockBack.GetComponent<Playermovement>().moveDirection = Vector3.zero;
            knockBack.GetComponent<Playermovement>().shotByPiston = true;
            knockBack.GetComponentInChildren<Animator>().SetTrigger("StartJump");
            knockBack.GetComponentInChildren<Animator>().SetBool("UseAPiston", true);

            // Rotates the horizontal part of ShootingVector by the parent's yaw: (0, 0, 1) with a
            // yaw of 90 becomes (1, 0, 0), so the model faces the world launch direction.
            Vector3 lookDirection = Quaternion.AngleAxis(transform.parent.rotation.eulerAngles.y, Vector3.up) * new Vector3(ShootingVector.x, 0, ShootingVector.z);
            knockBack.transform.GetChild(0).rotation = Quaternion.LookRotation(lookDirection, Vector3.up);
        }
    }

    private void Start()
    {
        if (!GetComponent<Animation>().playAutomatically)
        {

            StartCoroutine(startdelay());

        }
    }

    IEnumerator startdelay()
    {
        yield return new WaitForSeconds(2.5f);
        GetComponent<Animation>().Play();
    }
}
