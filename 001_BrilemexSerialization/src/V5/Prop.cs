using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    /// <summary>
    /// A prop asset stored as its path plus raw bytes, like Brilemex.
    /// </summary>
    public sealed class Prop
    {
        public int Id { get; set; }
        
        [NotNull]
        public string Path { get; set; }
        
        [NotNull]
        public byte[] Bytes { get; set; }
        
        /// <summary>
        /// Bytes is the same array instance as in the old object.
        /// </summary>
        public static Prop Upgrade([NotNull] V4.Prop old)
        {
            return new Prop
            {
                Id = old.Id,
                Path = old.Path,
                Bytes = old.Bytes
            };
        }
    }
}
