// Stand-in for Dark Tonic's Master Audio: sound calls are printed (no audio output here).
using System;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class SoundGroupAttribute : Attribute
    {
    }

    public static class MasterAudio
    {
        public static void PlaySound(string sType) => Debug.Log($"MasterAudio: play {sType}");

        public static void PlaySound3DAtVector3(string sType, Vector3 sourcePosition) => Debug.Log($"MasterAudio: play {sType} at {sourcePosition}");

        public static void PlaySound3DFollowTransform(string sType, Transform sourceTrans) => Debug.Log($"MasterAudio: play {sType} following {sourceTrans.name}");

        public static void StopSoundGroupOfTransform(Transform sourceTrans, string sType) => Debug.Log($"MasterAudio: stop {sType} of {sourceTrans.name}");

        public static void StopAllSoundsOfTransform(Transform sourceTrans) => Debug.Log($"MasterAudio: stop all sounds of {sourceTrans.name}");
    }
}
