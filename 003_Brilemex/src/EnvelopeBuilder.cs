using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    public static class EnvelopeBuilder
    {
        public struct Envelope
        {
            public float HoldStart { get; set; } // Time where the value reaches its maximum: Animation start time + reach duration
            public float HoldEnd { get; set; } // Time where the value starts releasing: Animation end time - release duration
            public float FadeInStart { get; set; } // Time where the value starts having effect (transition duration): HoldStart - transition duration
            public float FadeOutEnd { get; set; } // Time where the value ends having effect (transition duration): HoldEnd + transition duration

            /// <summary>
            /// Calculates the "reached" state, meaning from and to do not take effect on the value.
            /// </summary>
            /// <param name="transitionDuration">How long to transition to an inert constant value</param>
            /// <param name="reachDuration">How long it takes to reach the inert start value</param>
            /// <param name="releaseDuration">How long it takes from transitioning away from</param>
            /// <param name="from">Start time of the animation</param>
            /// <param name="to">End time of the animation</param>
            public Envelope(float from, float to, float transitionDuration, float reachDuration, float releaseDuration) : this()
            {
                // Example: from 2, to 5, transition 0.5, reach 0.2, release 0.3 gives HoldStart
                // 2.2, HoldEnd 4.7, FadeInStart 1.7 and FadeOutEnd 5.2. If reach + release exceeds
                // to - from, the hold is negative, and RemoveShort drops it.
                HoldStart = from + reachDuration;
                HoldEnd = to - releaseDuration;
                FadeInStart = HoldStart - transitionDuration;
                FadeOutEnd = HoldEnd + transitionDuration;
            }
            
            public Envelope(float from, float to, float transitionFrom, float transitionTo) : this()
            {
                HoldStart = from;
                HoldEnd = to;
                FadeInStart = transitionFrom;
                FadeOutEnd = transitionTo;
            }

            /// <summary>
            /// True if the time point falls into the area where the value has an effect.
            /// </summary>
            /// <param name="t">Time as elapsed seconds since the start of the animation</param>
            public bool IsActiveAt(float t)
            {
                return FadeInStart <= t && t <= FadeOutEnd;
            }

            /// <summary>
            /// Returns a transition value at any point on the curve.
            /// </summary>
            /// <param name="t">Time as elapsed seconds since the start of the animation</param>
            public float Evaluate(float t)
            {
                if (t < FadeInStart)
                    return 0;

                if (FadeInStart <= t && t <= HoldStart)
                {
                    // A fade of zero or negative length counts as already at full value, which
                    // avoids dividing by zero.
                    var denom = HoldStart - FadeInStart;
                    if (denom <= 0)
                        return 1;
                    return (t - FadeInStart) / denom;
                }
                
                // The boundaries are shared with the fade branches, but each gives 1 at HoldStart
                // and HoldEnd, so the result is continuous.
                if (HoldStart <= t && t <= HoldEnd)
                    return 1;

                if (HoldEnd <= t && t <= FadeOutEnd)
                {
                    var denom = FadeOutEnd - HoldEnd;
                    if (denom <= 0)
                        return 1;
                    return 1 - (t - HoldEnd) / denom;
                }
                    
                // t > FadeOutEnd
                return 0;
            }
        }

        [NotNull]
        public static List<Envelope> CreateEnvelopes([NotNull] IReadOnlyList<FootContactSample> samples,
            float transitionDuration, float reachDuration, float releaseDuration, float length, float threshold = 0.5f)
        {
            var envelopes = FindActiveRanges(samples, threshold)
                .Select(t => new Envelope(t.Start, t.End, transitionDuration, reachDuration, releaseDuration)).ToList();
            
            RemoveShort(envelopes, 0.1f);
            ResolveOverlaps(envelopes, length);
            MergeOverlapping(envelopes);

            return envelopes;
        }

        /// <summary>
        /// Ensures a minimum duration for each envelope
        /// </summary>
        /// <param name="envelopes"></param>
        /// <param name="minDuration"></param>
        public static void RemoveShort([NotNull] List<Envelope> envelopes, float minDuration)
        {
            // Iterating backwards keeps indices of unvisited items valid after RemoveAt. Only the
            // hold length counts, not the fades.
            for (var i = envelopes.Count - 1; i >= 0; i--)
            {
                if (envelopes[i].HoldEnd - envelopes[i].HoldStart < minDuration)
                {
                    envelopes.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Cuts the fades of neighbouring envelopes at their middle and keeps all times inside the given length.
        /// </summary>
        /// <param name="envelopes"></param>
        /// <param name="length">Length of the animation</param>
        public static void ResolveOverlaps([NotNull] IList<Envelope> envelopes, float length)
        {
            for (var i = 0; i < envelopes.Count; i++)
            {
                var envelope = envelopes[i];
                Envelope? previous = null;
                int? previousIndex = null;
                Envelope? next = null;
                int? nextIndex = null;

                for (var j = 0; j < envelopes.Count; j++)
                {
                    if (i == j)
                        continue;

                    var other = envelopes[j];
                    // The nearest previous envelope is the one with the largest HoldEnd before
                    // this hold. The nearest next is the one with the smallest HoldStart after it.
                    // An envelope whose hold overlaps this one is neither, so it is left for
                    // MergeOverlapping.
                    if (other.HoldEnd < envelope.HoldStart)
                    {
                        if (previous.HasValue && !(previous.Value.HoldEnd < other.HoldEnd))
                            continue;
                        previous = other;
                        previousIndex = j;
                    }
                    else if (other.HoldStart > envelope.HoldEnd)
                    {
                        if (next.HasValue && !(next.Value.HoldStart > other.HoldStart))
                            continue;
                        next = other;
                        nextIndex = j;
                    }
                }

                var overlapsPrevious = previous.HasValue && previous.Value.FadeOutEnd > envelope.FadeInStart;
                var overlapsNext = next.HasValue && next.Value.FadeInStart < envelope.FadeOutEnd;

                if (overlapsPrevious)
                {
                    // The overlapping fades are cut at the midpoint between the two holds, with a
                    // 0.001 gap so they never touch. Example: previous HoldEnd 3, this HoldStart
                    // 4, middle 3.5, so this fade-in starts at 3.501 and the previous fade-out
                    // ends at 3.499. Min/Max keep a fade from moving inside its own hold.
                    var middle = (previous.Value.HoldEnd + envelope.HoldStart) / 2f;
                    envelopes[i] = new Envelope(envelope.HoldStart, envelope.HoldEnd,
                        Math.Min(middle + 0.001f, envelope.HoldStart), envelope.FadeOutEnd);
                    envelopes[previousIndex.Value] = new Envelope(previous.Value.HoldStart, previous.Value.HoldEnd,
                        previous.Value.FadeInStart, Math.Max(middle - 0.001f, previous.Value.HoldEnd));
                }

                if (overlapsNext)
                {
                    var middle = (envelope.HoldEnd + next.Value.HoldStart) / 2f;
                    // This reads envelopes[i].FadeInStart rather than envelope.FadeInStart, so a
                    // fade-in already trimmed in the previous block is kept and not overwritten by
                    // the stale copy.
                    envelopes[i] = new Envelope(envelope.HoldStart, envelope.HoldEnd,
                        envelopes[i].FadeInStart, Math.Max(middle - 0.001f, envelope.HoldEnd));
                    envelopes[nextIndex.Value] = new Envelope(next.Value.HoldStart, next.Value.HoldEnd,
                        Math.Min(middle + 0.001f, next.Value.HoldStart), next.Value.FadeOutEnd);
                }

                // Envelope is a struct, so the clamped copy must be written back. All times are
                // kept within [0.001, length - 0.001], with hold start and fade-in at least 0.001
                // before the end. If length is below about 0.004, the upper bounds are applied
                // last and win over the lower ones.
                envelope = envelopes[i];
                if (envelope.FadeInStart < 0.001f)
                    envelope.FadeInStart = 0.001f;
                if (envelope.HoldStart < 0.001f)
                    envelope.HoldStart = 0.001f;
                if (envelope.HoldEnd < 0.002f)
                    envelope.HoldEnd = 0.002f;
                if (envelope.FadeOutEnd < 0.002f)
                    envelope.FadeOutEnd = 0.002f;
                if (envelope.FadeInStart > length - 0.002f)
                    envelope.FadeInStart = length - 0.002f;
                if (envelope.HoldStart > length - 0.002f)
                    envelope.HoldStart = length - 0.002f;
                if (envelope.HoldEnd > length - 0.001f)
                    envelope.HoldEnd = length - 0.001f;
                if (envelope.FadeOutEnd > length - 0.001f)
                    envelope.FadeOutEnd = length - 0.001f;
                envelopes[i] = envelope;
            }
        }

        /// <summary>
        /// Collects the time ranges in which the foot value lies above the threshold.
        /// </summary>
        /// <param name="samples">Foot contact samples in time order</param>
        /// <param name="threshold">Foot values above this count as contact</param>
        [NotNull]
        private static List<FloatRange> FindActiveRanges([NotNull] IReadOnlyList<FootContactSample> samples, float threshold = 0.8f)
        {
            var ranges = new List<FloatRange>();
            float? rangeStart = null;
            foreach (var sample in samples)
            {
                // A sample exactly at the threshold neither starts nor ends a range. A range ends
                // at the time of the first sample below the threshold.
                if (sample.Foot > threshold && rangeStart == null)
                {
                    rangeStart = sample.Time;
                }
                
                if (sample.Foot < threshold && rangeStart.HasValue)
                {
                    ranges.Add(new FloatRange(rangeStart.Value, sample.Time));
                    rangeStart = null;
                }
            }

            // With no samples, rangeStart stays null, so the last-sample lookup is never reached.
            // A contact on only the final sample gives a zero-length range.
            if (rangeStart != null)
            {
                // Contact lasts until the last sample
                ranges.Add(new FloatRange(rangeStart.Value, samples[samples.Count - 1].Time));
            }

            return ranges;
        }

        /// <summary>
        /// Fuses envelopes whose hold areas overlap until no overlap is left.
        /// </summary>
        /// <param name="envelopes"></param>
        public static void MergeOverlapping([NotNull] List<Envelope> envelopes)
        {
            while (true)
            {
                int? first = null;
                int? second = null;
                for (var i = 0; i < envelopes.Count; i++)
                {
                    var current = envelopes[i];
                    for (var j = 0; j < envelopes.Count; j++)
                    {
                        if (i == j)
                            continue;

                        var other = envelopes[j];
                        // Holds that merely touch (equal end and start) count as overlapping and
                        // are merged.
                        if (current.HoldEnd >= other.HoldStart && current.HoldStart <= other.HoldEnd ||
                            other.HoldEnd >= current.HoldStart && other.HoldStart <= current.HoldEnd)
                        {
                            first = i;
                            second = j;
                            break;
                        }
                    }

                    if (first.HasValue && second.HasValue)
                        break;
                }

                if (!first.HasValue || !second.HasValue)
                    break;

                // The merged envelope takes the widest hold and widest fades of the pair. It is
                // stored at the first index before the second is removed, and the search restarts
                // from scratch after each merge until no pair overlaps.
                envelopes[first.Value] = new Envelope(
                    Mathf.Min(envelopes[first.Value].HoldStart, envelopes[second.Value].HoldStart),
                    Mathf.Max(envelopes[first.Value].HoldEnd, envelopes[second.Value].HoldEnd),
                    Mathf.Min(envelopes[first.Value].FadeInStart, envelopes[second.Value].FadeInStart),
                    Mathf.Max(envelopes[first.Value].FadeOutEnd, envelopes[second.Value].FadeOutEnd));
                envelopes.RemoveAt(second.Value);
            }
        }
    }
}
