// Stand-in for the FMOD for Unity audio package (FMODUnity, FMOD.Studio) and for the camera-orbit
// asset (bl_CameraBase, bl_CameraOrbit). No sound is played: one-shots are printed and recorded,
// event instances record whether they play, and buses keep their volume.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMODUnity
{
    public static class RuntimeManager
    {
        static readonly Dictionary<string, float> busVolumes = new Dictionary<string, float>();
        /// <summary>Every one-shot played, in order.</summary>
        public static readonly List<string> played = new List<string>();
        /// <summary>The paths of the event instances started and not yet stopped.</summary>
        public static readonly List<string> playing = new List<string>();

        public static void PlayOneShot(string path, Vector3 position = default)
        {
            Console.WriteLine("FMOD one-shot " + path);
            played.Add(path);
        }
        public static FMOD.Studio.Bus GetBus(string path)
        {
            busVolumes.TryAdd(path, 1);
            return new FMOD.Studio.Bus(path, busVolumes);
        }
        public static FMOD.Studio.EventInstance CreateInstance(string path) => new FMOD.Studio.EventInstance(path);
    }
    public class StudioEventEmitter : MonoBehaviour { }
}

namespace FMOD
{
    public enum RESULT { OK }
    public struct ATTRIBUTES_3D { }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }
    public struct Bus
    {
        readonly string path;
        readonly Dictionary<string, float> volumes;
        internal Bus(string path, Dictionary<string, float> volumes)
        {
            this.path = path;
            this.volumes = volumes;
        }
        public RESULT getVolume(out float volume, out float finalvolume)
        {
            volume = finalvolume = volumes[path];
            return RESULT.OK;
        }
        public RESULT setVolume(float volume)
        {
            volumes[path] = volume;
            return RESULT.OK;
        }
    }
    public struct EventInstance
    {
        readonly string path;
        internal EventInstance(string path) => this.path = path;
        public RESULT start()
        {
            Console.WriteLine("FMOD start " + path);
            FMODUnity.RuntimeManager.playing.Add(path);
            return RESULT.OK;
        }
        public RESULT stop(STOP_MODE mode)
        {
            FMODUnity.RuntimeManager.playing.Remove(path);
            return RESULT.OK;
        }
    }
}

public class bl_CameraBase : MonoBehaviour { }
public class bl_CameraOrbit : bl_CameraBase { }
