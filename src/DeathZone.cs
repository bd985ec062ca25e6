/*
 * On the first player entry, the player's movement component can be removed to start a shader fade
 * of clothes and hair. The camera orbit component is then disabled, and FadeBetweenScenes reloads
 * the active scene by build index. triggerOnce keeps any later entry from repeating this.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathZone : MonoBehaviour
{
    public SkinnedMeshRenderer[] playerCloths;
    public MeshRenderer Hair;
    private float Invis = 0f;
    private bool enableFade;
    private bool triggerOnce = true;


    [SerializeField] private bool stopMovement = true;

    private void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<Playermovement>() && triggerOnce)
        {
            triggerOnce = false;
            if (stopMovement)
            {
                // Removing the component stops all further input; the fade only runs when this
                // option is on.
                Destroy(col.GetComponent<Playermovement>());
                enableFade = true;
            }
          
            bl_CameraOrbit orbit = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<bl_CameraOrbit>();
            orbit.enabled = false;
            FadeBetweenScenes.instance.GetComponent<FadeBetweenScenes>().FadeOut(SceneManager.GetActiveScene().buildIndex);
        }

    }


    void Update()
    {
        if (enableFade)
        {
            // Invis grows by elapsed seconds each frame and is written to every listed material's
            // _PlayerFade, e.g. 0.5 after half a second; it is not clamped here.
            Invis += Time.deltaTime;
            foreach(SkinnedMeshRenderer sm in playerCloths){
                sm.material.SetFloat("_PlayerFade", Invis);

            }
            Hair.material.SetFloat("_PlayerFade", Invis);
        }
    }

}
