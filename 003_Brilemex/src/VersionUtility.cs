using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Brilemex
{
    public static class VersionUtility
    {
        public static int[] GetAppVersion()
        {
            return ParseVersion(Application.version);
        }

        /// <summary>
        /// Attempts to parse the leading numbers of a version string and returns them as an array of <see cref="Int32"/>. <br/>
        /// Accepts the formats  x.y  and  x.y.z  at the start of the string; anything that follows them is ignored.
        /// </summary>
        /// <param name="versionString">A valid representation of an application version.</param>
        /// <returns>Two or three numbers, or null if the string doesn't start with a version.</returns>
        public static int[] ParseVersion(string versionString)
        {
            Match match = Regex.Match(versionString, @"^\[?(\d+)\.(\d+)(?:\.(\d+))?");

            if (!match.Success)
                return null;

            // int.Parse throws OverflowException for a group too large for Int32, such as
            // "99999999999.0".
            int major = int.Parse(match.Groups[1].Value),
                 minor = int.Parse(match.Groups[2].Value);

            if (!match.Groups[3].Success)         // Version is in the format "x.y"
                return new int[] { major, minor };

            return new int[] { major, minor, int.Parse(match.Groups[3].Value) };
        }

        /// <returns>A negative integer if the first version is less than the second version, positive if the first version is greater than the second version, and 0 if they are equal.</returns>
        public static int CompareVersions(int[] versionA, int[] versionB)
        {
            // Missing trailing parts count as zero, so [1,2] and [1,2,0] compare equal while [1,2]
            // is less than [1,2,1].
            int length = Math.Max(versionA.Length, versionB.Length);

            for (int i = 0; i < length; i++)
            {
                int numberA = (i < versionA.Length ? versionA[i] : 0),
                     numberB = (i < versionB.Length ? versionB[i] : 0);

                if (numberA != numberB)
                    return numberA.CompareTo(numberB);
            }

            return 0;
        }
    }
}
