/*
 * Plain data record holding one player's device details, build version, average frame rate, total
 * play time, latest level played and per-level times.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets
{
    public class GameInformation
    {
        public string UID;
        public string versionNumber;
        public string OSName;
        public string GPUName;
        public string Resolution;

        public string CPUName;
        public float averageFPS;

        public float playTime;
        public string latestLevelPlayed;
        public Dictionary<string, float> levelTimes;
    }

}
