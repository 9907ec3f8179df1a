/*
 * Records a time and four float contact values for feet and toes. Upgrade copies all five floats
 * as they are.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class FootContact
    {
        public float LeftFoot { get; set; }
        public float LeftToes { get; set; }
        public float RightFoot { get; set; }
        public float RightToes { get; set; }
        public float Time { get; set; }

        /// <summary>
        /// AnimationBundle passes this method to Select, so it runs once per contact in list order.
        /// </summary>
        public static FootContact Upgrade(V40.FootContact old) =>
            new FootContact
            {
                Time = old.Time,
                LeftFoot = old.LeftFoot,
                LeftToes = old.LeftToes,
                RightFoot = old.RightFoot,
                RightToes = old.RightToes,
            };
    }
}
