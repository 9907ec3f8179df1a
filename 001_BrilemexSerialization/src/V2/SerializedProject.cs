/*
 * Holds a version-2 project snapshot and builds one from a V1 snapshot. Upgrade copies the id and
 * take counters, converts each animatable, each take and the timeline through their own V2 Upgrade
 * methods, and keeps list order.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V2 {
    public sealed class SerializedProject {
        public int NextAvailableId { get; set; }
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Animatable> Animatables { get; set; }
        [NotNull] public List<int> VisibleAnimatableIds { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }

        [NotNull]
        public static SerializedProject Upgrade([NotNull] V1.SerializedProject old) {
            return new SerializedProject {
                NextAvailableId = old.NextAvailableId,
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Animatables = old.Animatables.Select(Animatable.Upgrade).ToList(),
                VisibleAnimatableIds = old.VisibleAnimatableIds,
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline)
            };
        }
    }
}
