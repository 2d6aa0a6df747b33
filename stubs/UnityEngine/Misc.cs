// Stand-ins for small Unity types: PlayerPrefs, AudioListener, TooltipAttribute, Texture,
// Texture2D (LoadImage reads a PNG's size) and ParticleSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values stay in memory for this run only, whereas Unity's PlayerPrefs saves them to disk
        /// between sessions.
        /// </summary>
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Takes the size from a PNG's header; false when the bytes are not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            // JPG data gives false here, whereas Unity's LoadImage also accepts JPG and loads the
            // pixels, not just the size.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("ParticleSystem " + name + " plays at " + transform.position);
        }
    }
}
