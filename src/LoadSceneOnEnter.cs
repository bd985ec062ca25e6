/*
 * On the first player entry, a straight walk opposite to this trigger's forward begins, the camera
 * component is disabled and the screen fades out to the next scene by build index. The player
 * object must also carry MoveStraightAnimation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneOnEnter : MonoBehaviour
{
    private bool triggerOnce = true;
    private void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<Playermovement>() && triggerOnce)
        {
            col.GetComponent<MoveStraightAnimation>().PlayAnimation(transform.forward * -1);
            triggerOnce = false;
            bl_CameraBase orbit = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<bl_CameraBase>();
            orbit.enabled = false;
            FadeBetweenScenes.instance.GetComponent<FadeBetweenScenes>().FadeOut(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }

}
