/*
 * Shared base for the xunit test classes; the assembly attribute runs tests one at a time because
 * Engine, the FMOD lists and static instances such as FadeBetweenScenes.instance and
 * CutomInput.Characterinput are process-wide. Its constructor resets Engine, points
 * Application.persistentDataPath at a new temporary folder and empties the recorded FMOD event
 * lists. Dispose resets again and deletes the folder. The static helpers build game objects, tap
 * controls across two frames, register and load scenes, and write save slots in the folder layout
 * the game reads.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game anew with a save folder of its own, as a host would.</summary>
public abstract class Host : IDisposable
{
    /// <summary>
    /// A separate temporary folder for each test instance, so saves written in one test are not
    /// seen by another.
    /// </summary>
    protected readonly string dir = Directory.CreateTempSubdirectory().FullName;

    protected Host()
    {
        // The data path is set after the reset, the same order the rebind test uses when it
        // simulates a restart.
        Engine.Reset();
        Application.persistentDataPath = dir;
        // Tests assert on these two lists of started and still-playing event paths, so both start
        // empty.
        FMODUnity.RuntimeManager.played.Clear();
        FMODUnity.RuntimeManager.playing.Clear();
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(dir, true);
    }

    protected static GameObject Make(string name = "", GameObject parent = null)
    {
        var go = new GameObject(name);
        // For a root object parent is null and parent?.transform passes null.
        go.transform.SetParent(parent?.transform);
        return go;
    }

    /// <summary>
    /// The object is named after the component type; Add&lt;ReparentOnEnter&gt;() gives an object
    /// named "ReparentOnEnter", which the platform test reads back as a parent name.
    /// </summary>
    protected static T Add<T>(GameObject parent = null) where T : Component => Make(typeof(T).Name, parent).AddComponent<T>();

    /// <summary>
    /// Press, frame, release, frame: the control is held down for exactly one frame and is up again
    /// on the next, so scripts reacting to either edge get a frame to see it.
    /// </summary>
    protected static void Tap(Enum control)
    {
        Engine.Press(control);
        Engine.Frame();
        Engine.Release(control);
        Engine.Frame();
    }

    protected static CustomPlayerInput Controls()
    {
        // Adding CutomInput fills the static CutomInput.Characterinput that is returned here.
        Add<CutomInput>();
        return CutomInput.Characterinput;
    }

    /// <summary>Registers scene index (named "Level" + index) with its builder and loads it.</summary>
    protected static void Load(int index, Action build = null)
    {
        // A null builder becomes an empty one, so the scene loads with no objects.
        Engine.AddScene(index, "Level" + index, build ?? (() => { }));
        SceneManager.LoadSceneAsync(index);
        // One frame runs after the load starts; callers read the loaded scene's objects right
        // after.
        Engine.Frame();
    }

    protected static void ChangeScene()
    {
        // Runs a frame after the fader's ChangeScene, so a scene change it started has taken
        // effect before the test reads the active scene.
        FadeBetweenScenes.instance.GetComponent<FadeBetweenScenes>().ChangeScene();
        Engine.Frame();
    }

    /// <summary>A save of this app version in the slot, with a 4 x 2 screenshot.</summary>
    protected void WriteSave(int slot, int seconds, string level, int index)
    {
        // The version file marks stored saves as current; a test replaces its text to make them
        // count as another version.
        File.WriteAllText(dir + "/savedata.txt", Application.version);
        Directory.CreateDirectory(dir + "/images");
        string image = dir + "/images/saveimage" + slot + ".png";
        // A 4 x 2 image, so tests can tell a loaded screenshot (width 4) from the 1 x 1 default
        // texture.
        File.WriteAllBytes(image, new Texture2D(4, 2).EncodeToPNG());
        SaveSystem.SaveGame(new SaveData(image, seconds, level, index), slot);
    }

    protected static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    protected static GameObject Selected => UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

    /// <summary>
    /// The Animator is added before FadeBetweenScenes; the helper returns the fader's animator
    /// field.
    /// </summary>
    protected static Animator Fader() => Make().AddComponent<Animator>().gameObject.AddComponent<FadeBetweenScenes>().animator;

    protected static Playermovement Player()
    {
        GameObject player = Make("Player");
        Add<Animator>(player);
        player.AddComponent<Collider>();
        player.AddComponent<KnockBackScript>();
        player.AddComponent<MoveStraightAnimation>();
        player.AddComponent<PlayerRecording>();
        return player.AddComponent<Playermovement>();
    }
}
