using System.Collections.Generic;

namespace Brilemex {
    /// <summary>
    /// Hands out stable numeric ids for takes, brilemexs and clips, all drawn from one shared
    /// counter, so an id is unique across the three kinds, not just within one.
    /// </summary>
    public sealed class IdIndexer {
        private int nextId = 0;

        public IReadOnlyDictionary<RuntimeClip, int>
            ClipIndices => clipIndices;
        public IReadOnlyDictionary<Brilemex, int>
            BrilemexIndices => brilemexIndices;
        public IReadOnlyDictionary<PlayableTake, int>
            TakeIndices => takeIndices;

        public void IndexTake(
            PlayableTake take
        ) {
            // Indexing the same object twice is a no-op and keeps its first id; ids are assigned
            // in first-seen order.
            if (takeIndices.ContainsKey(take))
                return;

            takeIndices.Add(
                take, nextId++
            );
        }

        public void IndexBrilemex(
            Brilemex brilemex
        ) {
            if (brilemexIndices.ContainsKey(brilemex))
                return;

            brilemexIndices.Add(
                brilemex, nextId++
            );
        }

        public void IndexClip(
            RuntimeClip clip
        ) {
            if (clipIndices.ContainsKey(clip))
                return;

            clipIndices.Add(
                clip, nextId++
            );
        }

        private readonly Dictionary<RuntimeClip, int> clipIndices = new Dictionary<RuntimeClip, int>();
        private readonly Dictionary<Brilemex, int> brilemexIndices = new Dictionary<Brilemex, int>();
        private readonly Dictionary<PlayableTake, int> takeIndices = new Dictionary<PlayableTake, int>();
    }
}
