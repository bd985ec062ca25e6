/*
 * Only on the device whose unique identifier equals a fixed string, plays a scripted sequence with
 * the character in child 0; on any other device the object destroys itself in Start. PlayAnimation
 * hides the pause menu and plays the Animation twice over five seconds. It then raises this object
 * by 18 units, stops camera orbit and player movement, and aims the camera at the character.
 * EnabeleEverything reverses those steps and destroys the object. The remaining public methods
 * each pick eye and mouth materials by index and play one Animator state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckForPC : MonoBehaviour
{

    Playermovement playermovement;
    Camera camera;
    GameObject pausemenu;
    public GameObject CameraPosition;
    GameObject Resetti;
    public SkinnedMeshRenderer Eyes;
    public SkinnedMeshRenderer Mouth;
    public List<Material> MouthMaterials= new List<Material>();
    public List<Material> EyeMaterials= new List<Material>();

    // Start is called before the first frame update
    void Start()
    {
        if (SystemInfo.deviceUniqueIdentifier != "DEVICE_UNIQUE_IDENTIFIER_PLACEHOLDER")
        {
            Destroy(gameObject);
            return;
        }
        // Child 0 is the animated character; it is switched on just below.
        Resetti = transform.GetChild(0).gameObject;
        camera = Camera.main;
        pausemenu = FindObjectOfType<Pausemenu>().gameObject;
        playermovement = FindObjectOfType<Playermovement>();


        transform.GetChild(0).gameObject.SetActive(true);
        StartCoroutine(PlayAnimation());
    }

    IEnumerator PlayAnimation()
    {
        pausemenu.SetActive(false);
        yield return new WaitForSeconds(4.8f);
        GetComponent<Animation>().Play();
        yield return new WaitForSeconds(0.2f);
        transform.position += new Vector3(0, 18, 0);
        GetComponent<Animation>().Play();
        camera.GetComponent<bl_CameraOrbit>().enabled = false;
        camera.transform.position = CameraPosition.transform.position;
        // Aims the camera at a point 5 units above the character.
        camera.transform.LookAt(Resetti.transform.position + new Vector3(0, 5, 0), Vector3.up);
        playermovement.enabled = false;
    }
    public void EnabeleEverything()
    {
        // Lowers the object by the same 18 units PlayAnimation raised it. It returns to its start
        // height only if the coroutine has already done its raise.
        transform.position += new Vector3(0, -18, 0);
        playermovement.enabled = true;
        camera.GetComponent<bl_CameraOrbit>().enabled = true;
        pausemenu.SetActive(true);
           Destroy(gameObject);
    }

    /// <summary>
    /// These methods index up to EyeMaterials[7] and MouthMaterials[5], so the lists need at least
    /// 8 and 6 entries or the calls throw.
    /// </summary>
    public void RageAnimation()
    {
        Eyes.material = EyeMaterials[5];
        Mouth.material = MouthMaterials[5];
        Resetti.GetComponent<Animator>().Play("Rage");
    }
    public void NoseAnimation()
    {
        Eyes.material = EyeMaterials[2];
        Mouth.material = MouthMaterials[2];
        Resetti.GetComponent<Animator>().Play("NoseWhip");

    }
    public void StartAnimation()
    {
        Eyes.material = EyeMaterials[0];
        Mouth.material = MouthMaterials[0];
        Resetti.GetComponent<Animator>().Play("startanim");

    }
    public void agreeAnimation()
    {
        Eyes.material = EyeMaterials[4];
        Mouth.material = MouthMaterials[3];
        Resetti.GetComponent<Animator>().Play("agree");
    }
    public void LaughAnimation()
    {
        Eyes.material = EyeMaterials[0];
        Mouth.material = MouthMaterials[5];
        Resetti.GetComponent<Animator>().Play("laughing");
    }
    public void SupriseAnimation()
    {
        Eyes.material = EyeMaterials[6];
        Mouth.material = MouthMaterials[2];
        Resetti.GetComponent<Animator>().Play("suprise");
    }
    public void ThinkAnimation()
    {
        Eyes.material = EyeMaterials[7];
        Mouth.material = MouthMaterials[1];
        Resetti.GetComponent<Animator>().Play("thinking");
    }
}
