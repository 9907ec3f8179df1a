/*
 * Stores one or two clip lanes as read-only data: the first lane is filled by both constructors,
 * and the second lane, with its own time and blend weight, is filled only by the five-argument
 * constructor.
 */
using UnityEngine;

namespace Brilemex
{
    /// <summary>
        /// Immutable view of the two clip lanes. A null lane represents an empty clip.
        /// </summary>
        public readonly struct ClipMix
        {
            readonly TimedClip? first;
            readonly WeightedClip? second;

            public ClipMix(
                RuntimeClip firstClip,
                float firstTime)
            {
                first = new TimedClip(
                    firstClip,
                    firstTime);
                // Every readonly field must be assigned in the constructor, so the missing second
                // lane is set to null explicitly.
                second = null;
            }

            public ClipMix(
                RuntimeClip firstClip,
                float firstTime,
                RuntimeClip secondClip,
                float secondTime,
                float secondBlend)
            {
                first = new TimedClip(
                    firstClip,
                    firstTime);
                second = new WeightedClip(
                    secondClip,
                    secondTime,
                    secondBlend);
            }

            public TimedClip? FirstClip => first;

            /// <summary>
            /// Returns the whole second lane (clip, time and weight), or null when only one clip
            /// was given.
            /// </summary>
            public WeightedClip? SecondBlend => second;
        }
}
