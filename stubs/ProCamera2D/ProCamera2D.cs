// Stand-in for ProCamera2D's camera shake (Com.LuisPedroFonseca.ProCamera2D): shakes are printed.
using System;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ShakePreset : ScriptableObject
    {
    }

    /// <summary>
    /// A plain object made on first use; the real shake is a camera component.
    /// </summary>
    public class ProCamera2DShake
    {
        static ProCamera2DShake instance;
        public static ProCamera2DShake Instance => instance ??= new ProCamera2DShake();

        public void Shake(ShakePreset preset) => Debug.Log("ProCamera2DShake: shake " + (preset == null ? "(no preset)" : preset.name));
    }

    public class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float min, float max) { }
    }
}
