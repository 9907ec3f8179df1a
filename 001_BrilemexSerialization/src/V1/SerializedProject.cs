/*
 * Forms the root of a saved project: counters for the next id and take number, the animatables,
 * the ids of visible animatables, the takes, and the timeline. Each reference is annotated never
 * null.
 */
using System.Collections.Generic;
using  JetBrains.Annotations;

namespace Brilemex.Serialization.V1
{
    public class SerializedProject
    {
        public int NextAvailableId { get; set; }
        public int NextAvailableTakeNumber { get; set; }
        
        [NotNull]
        public List<Animatable> Animatables { get; set; }

        [NotNull]
        public List<int> VisibleAnimatableIds { get; set; }

        [NotNull]
        public List<Take> Takes { get; set; }

        [NotNull]
        public Timeline Timeline { get; set; }
    }
}
