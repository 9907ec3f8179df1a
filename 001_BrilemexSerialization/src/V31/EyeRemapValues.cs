/*
 * Holds the vertical and horizontal min and max remap bounds for one eye, copied from V30;
 * Brilemex.Upgrade calls it once per eye.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }

        /// <summary>
        /// A null old value throws NullReferenceException at the first property read.
        /// </summary>
        public static EyeRemapValues Upgrade(V30.EyeRemapValues old)
        {
            return new EyeRemapValues
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal
            };
        }
    }
}
