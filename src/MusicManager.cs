using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the music of each loaded scene: levelMusic holds one FMOD event path per build index.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public string[] levelMusic;
    private FMOD.Studio.EventInstance music;

    public void CheckLevel(Scene scene, LoadSceneMode mode)
    {
        music.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        music = FMODUnity.RuntimeManager.CreateInstance(levelMusic[scene.buildIndex]);
        music.start();
    }
}
