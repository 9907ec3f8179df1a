/*
 * Converts a version 10 prop to version 11 by copying its Id and Path unchanged.
 */
using JetBrains.Annotations;


namespace Brilemex.Serialization.V11 {
    public sealed class Prop {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }

        public static Prop Upgrade([NotNull] V10.Prop old) => new Prop {
            Id = old.Id,
            Path = old.Path,
        };
    }
}
