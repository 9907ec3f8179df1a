/*
 * Stores foot and toe contact values for one moment in time and upgrades them from V36 by copying
 * all five floats unchanged.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    public sealed class FootContact
    {
        public float Time { get; set; }
        public float LeftFoot { get; set; }
        public float LeftToes { get; set; }
        public float RightFoot { get; set; }
        public float RightToes { get; set; }

        public static FootContact Upgrade(V36.FootContact old) =>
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
