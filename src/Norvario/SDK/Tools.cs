/*
 * Small helpers of the maker's SDK: colours, Unix timestamps, deep copies, time and random text.
 */
using System;
using System.Text;
using UnityEngine;

namespace Norvario.SDK
{
    public static class Tools
    {
        /// <summary>
        /// Callers pass either bytes (0-255, as GetColor(35, 51, 51, 255)) or Unity's 0-1 channels
        /// (as GetColor(color.r, color.g, color.b, 0)). When any argument is above 1 all four are
        /// read as bytes.
        /// </summary>
        public static Color GetColor(float r, float g, float b, float a)
        {
            if (r > 1 || g > 1 || b > 1 || a > 1)
            {
                return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
            }
            return new Color(r, g, b, a);
        }

        /// <summary>
        /// Now, in Unix seconds, from the device clock.
        /// </summary>
        public static long Timestamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Unix seconds of a local time (a time of unspecified kind is read as local).
        /// </summary>
        public static long GetTimeStamp(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeSeconds();
        }

        /// <summary>
        /// A copy through a JSON round trip, so T must be [Serializable] with public fields.
        /// </summary>
        public static T DeepCopy<T>(T obj)
        {
            return JsonUtility.FromJson<T>(JsonUtility.ToJson(obj));
        }

        /// <summary>
        /// Seconds as "hh:mm:ss", for example 3723 as "01:02:03".
        /// </summary>
        public static string FormatTime(int seconds)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }

        private static readonly System.Random m_Random = new System.Random();

        /// <summary>
        /// Random letters, with digits mixed in when withNumbers is true.
        /// </summary>
        public static string RandomString(int length, bool withNumbers)
        {
            string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz" + (withNumbers ? "0123456789" : "");
            StringBuilder sb = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                sb.Append(chars[m_Random.Next(chars.Length)]);
            }
            return sb.ToString();
        }
    }
}
