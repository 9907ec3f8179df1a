/*
 * Stores an asset as an id, a path and its raw bytes, and upgrades the V4 record by assigning the
 * same three values; the byte array is handed over without a copy being made here.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class Brilemex
    {
        public int Id { get; set; }
        
        [NotNull]
        public string Path { get; set; }
        
        [NotNull]
        public byte[] Bytes { get; set; }

        public static Brilemex Upgrade([NotNull] V4.Brilemex old)
        {
            return new Brilemex
            {
                Id = old.Id,
                Path = old.Path,
                Bytes = old.Bytes
            };
        }
    }
}
