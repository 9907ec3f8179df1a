/*
 * Defines the V7 Brilemex record, an Id and a Path, and builds one from a V6 record by copying
 * both values unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V7
{
    
    public sealed class Brilemex
    {
        public int Id { get; set; }
        [JetBrains.Annotations.NotNull] public string Path { get; set; }

        public static Brilemex Upgrade([JetBrains.Annotations.NotNull] V6.Brilemex old) => new Brilemex()
        {
            Id = old.Id,
            Path = old.Path,
        };
    }
}
