/*
 * Min and max vertical and horizontal eye remap bounds, copied one-to-one from the V19 form.
 */
namespace Brilemex.Serialization.V20
{
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }
        
        /// <summary>
        /// Nothing checks that each min is below its max. A null old throws NullReferenceException.
        /// </summary>
        public static EyeRemapValues Upgrade(V19.EyeRemapValues old) =>
            new EyeRemapValues
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal
            };
    }
}
