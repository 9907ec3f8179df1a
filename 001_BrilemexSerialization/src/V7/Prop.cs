using JetBrains.Annotations;

namespace Brilemex.Serialization.V7
{
    
    public sealed class Prop
    {
        public int Id { get; set; }
        [JetBrains.Annotations.NotNull] public string Path { get; set; }

        /// <summary>
        /// Same one-to-one copy as Brilemex, so Id values keep any references to them valid.
        /// </summary>
        public static Prop Upgrade([JetBrains.Annotations.NotNull] V6.Prop old) => new Prop()
        {
            Id = old.Id,
            Path = old.Path,
        };
    }
}
