using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V9 {
    /// <summary>
    /// A prop asset identified by its Id and asset path.
    /// </summary>
    public sealed class Prop {
        /// <summary>
        /// Unique prop ID. 
        /// </summary>
        public int Id {get;set;}

        /// <summary>
        /// Asset path.
        /// </summary>
        [NotNull]
        public string Path {get;set;}

        /// <summary>
        /// Convert a V8 prop into its V9 form. 
        /// </summary>
        public static Prop Upgrade([NotNull] V8.Prop old) {
            // Id and Path are copied unchanged, so references to a prop by Id still resolve after
            // upgrade.
            return new Prop {
                Id = old.Id,
                Path = old.Path
            };
        }
    }
}
