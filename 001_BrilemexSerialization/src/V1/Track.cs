/*
 * A named track that holds a list of Clips, both annotated never null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V1
{
    public class Track
    {
        [NotNull]
        public string Name { get; set; }

        [NotNull]
        public List<Clip> Clips { get; set; }
    }
}
