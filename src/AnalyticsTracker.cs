/*
 * Gathers hardware details and play statistics into one GameInformation record. Each time a scene
 * unloads, it writes the record as a comma-separated text file in the persistent data path. On
 * quit, it runs DataSender.exe from the data folder with that file's path as its argument and
 * waits for it to exit. Awake copies the executable into persistent data and keeps a single
 * tracker alive across scene loads. Start builds the record and hooks LevelTime to scene unloads.
 * Update refreshes FPS and play time every frame, so the file holds the values from the last
 * unload.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnalyticsTracker : MonoBehaviour
{
    /// <summary>
    /// Holds the first tracker's GameObject. Any later tracker finds this set and destroys itself
    /// in Awake.
    /// </summary>
    public static GameObject instance;
    private Assets.GameInformation Information;
    private int frameCount = 0;
    private float dt = 0.0f;
    private float fps = 0.0f;
    /// <summary>
    /// The FPS sample window is 1 / updateRate, here 0.25 seconds.
    /// </summary>
    private float updateRate = 4.0f;  // 4 updates per sec.
    private float LevelStartTime;
    /// <summary>
    /// Starts at -1 so the first unloaded scene, with a build index of 0 or more, always replaces
    /// it.
    /// </summary>
    private int latestLevelIndex = -1;

    private void Awake()
    {
        File.Copy(Application.dataPath + "/DataSender.exe", Application.persistentDataPath + "/DataSender.exe",true);
        DontDestroyOnLoad(gameObject);
        if (instance == null)
        {
            instance = gameObject;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    private void OnApplicationQuit()
    {
        Process dataSender;
        dataSender = new Process();
        dataSender.StartInfo = new ProcessStartInfo(Application.dataPath + "/DataSender.exe", Application.persistentDataPath + "/Info.csv");
        dataSender.StartInfo.CreateNoWindow = true;
        dataSender.Start();
        // Unhooks LevelTime so the unloads that happen during shutdown don't rewrite the file
        // while the sender reads it.
        SceneManager.sceneUnloaded -= LevelTime;

        // Blocks the quit until the sender process has exited.
        dataSender.WaitForExit();
    }


    private void LevelTime(Scene scene)
    {
        // The main menu is skipped, and only the first unload of each level is kept, so a replayed
        // level keeps its earlier time.
        if (scene.name != "Mainmenu"&& !Information.levelTimes.ContainsKey(scene.name))
        {
            Information.levelTimes.Add(scene.name,Time.timeSinceLevelLoad);
        }
        // Keeps the name of the level with the highest build index seen so far, and that index, as
        // the level is no longer loaded.
        if (scene.buildIndex > latestLevelIndex ||string.IsNullOrEmpty(Information.latestLevelPlayed) )
        {
            latestLevelIndex = scene.buildIndex;
            Information.latestLevelPlayed = scene.name;
        }
        string outputstring = ClassToString(Information);
        // Overwrites the whole file on each unload rather than appending to it.
        File.WriteAllText(Application.persistentDataPath + "/Info.csv", outputstring);
    }

    string ClassToString(Assets.GameInformation GameInformation)
    {
        string output = string.Empty;
        System.Type type = typeof(Assets.GameInformation);
        // Only public instance fields are written; properties and static fields are left out.
        System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
        for (int i = 0; i < fields.Length; i ++)
        {
            // One "name,value" line for each public instance field of GameInformation; the level
            // times as "level:seconds" pairs separated by semicolons.
            object value = fields[i].GetValue(GameInformation);
            // For example, a dictionary holding Level1 → 12.5 and Level2 → 30 gives
            // "levelTimes,Level1:12.5;Level2:30". Other values use their ToString, and a null
            // value leaves nothing after the comma.
            output += fields[i].Name + "," + (value is Dictionary<string, float> times ? string.Join(";", times.Select(t => t.Key + ":" + t.Value)) : value) + "\n";
        }
        return output;
    }

    void Start()
    {
        SetupInfoFile();
        // Subscribes only after SetupInfoFile, so Information exists before LevelTime can run.
        SceneManager.sceneUnloaded +=LevelTime;

    }
    void SetupInfoFile()
    {
        Information = new Assets.GameInformation();
        Information.UID = SystemInfo.deviceUniqueIdentifier;
        Information.versionNumber = "Pre Alpha";
        Information.CPUName = SystemInfo.processorType;
        Information.GPUName = SystemInfo.graphicsDeviceName;
        Information.OSName = SystemInfo.operatingSystem;
        Information.Resolution = Screen.currentResolution.width.ToString() + "x" + Screen.currentResolution.height.ToString();
        Information.levelTimes = new Dictionary<string, float> ();
    }
    void UpdateGameplayInformation()
    {
        Information.averageFPS = UpdateAvgFramesPerSecond();
        // Time.time counts seconds since the application started, so this is total play time, not
        // time in the current level.
        Information.playTime = Time.time;

    }

    void Update()
    {
        UpdateGameplayInformation();
    }
    float UpdateAvgFramesPerSecond()
    {
        frameCount++;
        dt += Time.deltaTime;
        // With updateRate 4, 16 frames totalling 0.26 s give fps = 16 / 0.26 ≈ 61.5, leaving dt at
        // 0.01. The overshoot carries into the next window while the frame count restarts at zero.
        if (dt > 1.0 / updateRate)
        {
            fps = frameCount / dt;
            frameCount = 0;
            dt -= 1.0f / updateRate;
        }
        return fps;
    }


}
