/*
 * Extension helpers for editing a Unity AnimationCurve: adding, overwriting, blending and removing
 * keys, moving key times, and recomputing tangents. Several single-key edits end in SmoothAround,
 * which reruns ApplyTangent on that key and its direct neighbours, because an interior key's
 * tangent is derived from the values on both sides of it. ApplyTangent calls Tangent, which keeps
 * end keys and local peaks flat and otherwise picks a slope that does not overshoot a neighbour.
 * Bulk edits of key times read curve.keys, change that array and assign it back, because changes
 * to the array or to a Keyframe copy reach the curve only when written back.
 */
using System;
using UnityEngine;

namespace Brilemex
{
    public static class CurveKeyUtility
    {
        /// <summary>
        /// Unity's instance AddKey takes precedence over this extension inside the body, so this
        /// forwards to it and returns the new key's index, or -1 when a key already sits at that
        /// time.
        /// </summary>
        public static int AddKey(this AnimationCurve curve, float time, float value) => curve.AddKey(time, value);

        /// <summary>
        /// Adds a key or, when one already exists at that time, overwrites its value, then
        /// re-smooths the key and its neighbours.
        /// </summary>
        public static int SetKey(this AnimationCurve curve, float time, float value)
        {
            var index = AddKey(curve, time, value);
            if (index == -1)
            {
                // The -1 from AddKey means a key exists at this time, so its index is looked up
                // and its value replaced in place.
                index = FindKeyIndex(curve, time);
                SetKeyValue(curve, index, value);
            }
            SmoothAround(curve, index);
            return index;
        }

        public static int AddFlatKey(this AnimationCurve curve, float time, float value)
        {
            var index = curve.AddKey(time, value);

            // A key already exists at this time: overwrite its value
            if (index == -1)
            {
                index = FindKeyIndex(curve, time);
                SetKeyValue(curve, index, value);
            }

            // Keyframe is a struct, so this is a copy; its changes take effect only through
            // MoveKey below.
            var keyframe = curve[index];

            // Set the keyframe's position and flat tangents
            keyframe.time = time;
            keyframe.inTangent = 0;
            keyframe.outTangent = 0;

            // Only this key is flattened; neighbours keep their current tangents, and a brand-new
            // key gets no neighbour smoothing here.
            curve.MoveKey(index, keyframe);

            return index;
        }

        public static void SmoothTangents(this AnimationCurve curve)
        {
            for (int i = 0; i < curve.length; i++)
            {
                // ApplyTangent runs after Unity's SmoothTangents and sets both tangents itself, so
                // its slope is what each key ends up with.
                SmoothKeyTangents(curve, i);
            }
        }

        public static void ClearKeys(this AnimationCurve curve) => curve.keys = Array.Empty<Keyframe>();

        /// <summary>
        /// Relies on keys being in time order and returns the first key strictly later than time,
        /// or null when none is.
        /// </summary>
        public static Keyframe? FindNextKey(this AnimationCurve curve, float time)
        {
            var keyframes = curve.keys;
            foreach (var keyframe in keyframes)
                if (keyframe.time > time)
                    return keyframe;
            return null;
        }

        public static Keyframe? FindPreviousKey(this AnimationCurve curve, float time)
        {
            // Scans from the end so the first match is the latest key strictly before time; null
            // when no key is earlier.
            for (int i = curve.length - 1; i >= 0; i--)
            {
                var keyframe = curve[i];
                if (keyframe.time < time)
                    return keyframe;
            }
            return null;
        }

        /// <summary>
        /// Needs an exact float match and stops once a key is later than time, relying on time
        /// order; keys at 0, 1, 2 searched for 1.5 check 0 and 1, break at 2 and return -1.
        /// </summary>
        public static int FindKeyIndex(this AnimationCurve curve, float time)
        {
            var num = curve.length;

            for (var index = 0; index < num; ++index)
            {
                var t = curve[index].time;
                if (t == time) return index;
                if (t > time) break;
            }

            return -1;
        }

        public static bool HasKeyAtTime(this AnimationCurve curve, float time) => curve.FindKeyIndex(time) != -1;

        /// <summary>
        /// Removes only keys strictly between the two bounds, so keys at either bound stay; keys 0,
        /// 1, 2, 3 with ClearRange(1, 3) lose only the key at 2.
        /// </summary>
        public static void ClearRange(this AnimationCurve curve, float timeExclusive, float inclusiveThreshold)
        {
            // Walking backwards keeps the indices still to be visited valid after each removal and
            // allows stopping at the first key at or below the lower bound.
            for (int i = curve.length - 1; i >= 0; i--)
            {
                if (curve[i].time > timeExclusive && curve[i].time < inclusiveThreshold)
                    curve.RemoveKey(i);
                else if (curve[i].time <= timeExclusive)
                    break;
            }
        }

        public static void RemoveKeyAtTime(this AnimationCurve curve, float time)
        {
            var keys = curve.keys;
            for (int i = 0; i < keys.Length; i++)
            {
                // Only the first key with exactly this time is removed, through the extension
                // RemoveKey so the neighbours get new tangents.
                if (keys[i].time == time)
                {
                    RemoveKey(curve, i);
                    return;
                }
            }
        }

        public static void RemoveKey(this AnimationCurve curve, int index)
        {
            // Calls Unity's instance RemoveKey; afterwards the key that followed has slid into
            // index and the one before sits at index - 1.
            curve.RemoveKey(index);
            var prevIndex = index - 1;
            var nextIndex = index;
            if (nextIndex < curve.length)
                ApplyTangent(curve, nextIndex);
            // The earlier neighbour is retangented only when it is not the first key, so a first
            // key keeps its tangents.
            if (prevIndex > 0)
                ApplyTangent(curve, prevIndex);
        }

        public static void SetKeyValue(this AnimationCurve curve, int index, float value)
        {
            var key = curve[index];
            key.value = value;
            // The key is removed and re-added with the changed value; its time is unchanged, so it
            // lands back at the same index, which SmoothAround below relies on.
            curve.RemoveKey(index);
            curve.AddKey(key);
            SmoothAround(curve, index);
        }

        public static void SmoothKeyTangents(this AnimationCurve curve, int index)
        {
            curve.SmoothTangents(index, 0);
            ApplyTangent(curve, index);
        }

        /// <summary>
        /// Adds a key only where none exists at that time; an existing key keeps its value.
        /// </summary>
        public static int InsertKey(AnimationCurve curve, float time, float value)
        {
            // Uses the exact-time lookup, so a key even slightly off this time does not count as
            // existing.
            var index = FindKeyIndex(curve, time);
            if (index != -1) return index;
            index = curve.AddKey(time, value);
            SmoothAround(curve, index);
            return index;
        }

        /// <summary>
        /// A key already at this time gets the mean of its value and the new one; otherwise the
        /// value is added as a new key.
        /// </summary>
        public static int BlendKey(AnimationCurve curve, float time, float value)
        {
            var index = FindKeyIndex(curve, time);
            if (index == -1) return SetKey(curve, time, value);
            // The mean replaces the stored value: an existing key of 2 blended with 4 becomes 3.
            SetKeyValue(curve, index, (curve[index].value + value) * 0.5f);
            return index;
        }

        /// <summary>
        /// Adds offset to the value at this time, keying the curve there if it has no key yet.
        /// </summary>
        public static void OffsetKey(AnimationCurve curve, float time, float offset)
        {
            // The base is the curve's interpolated value at time, so between keys the new key
            // starts from what the curve currently shows there; a key of 5 with offset 2 becomes
            // 7.
            SetKey(curve, time, curve.Evaluate(time) + offset);
        }

        /// <summary>
        /// Moves every key at or after the given time later by offset (earlier when negative).
        /// </summary>
        public static void OffsetKeys(AnimationCurve curve, float time, float offset)
        {
            var keys = curve.keys;
            for (int i = 0; i < keys.Length; i++)
                if (keys[i].time >= time)
                    keys[i].time += offset;
            curve.keys = keys;
        }

        /// <summary>
        /// Every time is at least negative infinity, so all keys move.
        /// </summary>
        public static void ShiftKeys(AnimationCurve curve, float offset) => OffsetKeys(curve, float.NegativeInfinity, offset);

        /// <summary>
        /// Stretches the key times so the curve runs from 0 to the given time; the first key lands
        /// on 0 and the last on time.
        /// </summary>
        public static void SetTimeAll(AnimationCurve curve, float time)
        {
            var keys = curve.keys;
            if (keys.Length == 0) return;
            // Keys are taken in array order with the first as start and the last as end; keys at
            // 2, 3, 6 with time 8 give start 2, span 4 and new times 0, 2, 8.
            float start = keys[0].time, span = keys[keys.Length - 1].time - start;
            for (int i = 0; i < keys.Length; i++)
                keys[i].time = span > 0f ? (keys[i].time - start) / span * time : time;
            curve.keys = keys;
        }

        /// <summary>
        /// Keeps the keys from start to end (both inclusive) and moves them so start becomes 0.
        /// </summary>
        public static void TrimTime(AnimationCurve curve, float start, float end)
        {
            var kept = new System.Collections.Generic.List<Keyframe>();
            foreach (var key in curve.keys)
            {
                if (key.time < start || key.time > end) continue;
                // Kept keys are copies, shifted so start becomes 0: keys 0, 1, 2, 3 trimmed to
                // 1..2 become 0 and 1.
                var moved = key;
                moved.time -= start;
                kept.Add(moved);
            }
            curve.keys = kept.ToArray();
        }

        /// <summary>
        /// Shifts every key by dt and wraps it into [0, loopLength), so a looping curve can start
        /// anywhere in its cycle.
        /// </summary>
        public static void RemapKeys(AnimationCurve curve, float dt, float loopLength)
        {
            var keys = curve.keys;
            for (int i = 0; i < keys.Length; i++)
            {
                // C# float % keeps the sign of the dividend, so negative results are lifted by
                // loopLength: time 0.5 with dt -1 and loop 2 gives -0.5, then 1.5. A loopLength of
                // 0 makes every time NaN.
                var t = (keys[i].time + dt) % loopLength;
                keys[i].time = t < 0f ? t + loopLength : t;
            }
            // Wrapping can move late keys to the front, so the array is re-sorted by time before
            // it is written back.
            Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
            curve.keys = keys;
        }

        public static void SortKeys(AnimationCurve curve)
        {
            var keys = curve.keys;
            Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
            curve.keys = keys;
        }

        /// <summary>
        /// Flattens every key's tangents.
        /// </summary>
        public static void ResetTangents(AnimationCurve curve)
        {
            for (int i = 0; i < curve.length; i++)
            {
                var key = curve[i];
                key.inTangent = key.outTangent = 0f;
                // MoveKey with the unchanged time leaves the key at the same index, so the loop
                // index stays valid.
                curve.MoveKey(i, key);
            }
        }

        /// <summary>
        /// Gives the key at the index the smooth tangent used for new keys.
        /// </summary>
        public static void SetTangentMode(AnimationCurve curve, int index) => ApplyTangent(curve, index);

        /// <summary>
        /// Refreshes the key and its neighbours, since each neighbour's smooth tangent depends on
        /// this key's value; keys past either end are skipped.
        /// </summary>
        static void SmoothAround(AnimationCurve curve, int index)
        {
            if (!IsAtFirst(curve, index))
                ApplyTangent(curve, index - 1);

            ApplyTangent(curve, index);

            if (!IsAtLast(curve, index))
                ApplyTangent(curve, index + 1);
        }

        static float Tangent(float prevValue, float prevTime, float value, float currentTime, float nextValue,
            float nextTime)
        {
            // The span is floored at 0.0001 so keys with equal neighbour times do not divide by
            // zero.
            float prevToNextTime = Mathf.Max(0.0001f, nextTime - prevTime);
            float deltaTotal = nextValue - prevValue;
            float deltaIn = value - prevValue;
            float deltaOut = nextValue - value;

            // Local extremum: keep the key flat
            if (deltaIn >= 0 && deltaOut <= 0 || deltaIn <= 0 && deltaOut >= 0)
                return 0;

            // Past the extremum test deltaIn and deltaOut share a strict sign, so deltaTotal is
            // nonzero and position lies strictly between 0 and 1; both one-sided slopes are taken
            // over the full prev-to-next span.
            float outTangent = deltaOut / prevToNextTime;
            float inTangent = deltaIn / prevToNextTime;
            float averageTangent = deltaTotal / prevToNextTime;
            float smoothTangent = averageTangent;

            float position = deltaIn / deltaTotal;
            if (deltaTotal > 0)
            {
                // In the outer third nearest a neighbour the slope is blended toward the smaller
                // one-sided slope; with prev (0,0), key (1,1), next (2,10): average 5, in 0.5,
                // position 0.1, v about 0.7, giving about 1.85.
                if (position < 0.333f)
                {
                    float v = 1 - position / 0.333f;
                    float tan = Mathf.Lerp(averageTangent, inTangent, v);
                    smoothTangent = Mathf.Min(smoothTangent, tan);
                }
                if (position > 0.667f)
                {
                    float v = (position - 0.667f) / 0.333f;
                    float tan = Mathf.Lerp(averageTangent, outTangent, v);
                    smoothTangent = Mathf.Min(smoothTangent, tan);
                }
            }
            else
            {
                // On a falling curve all slopes are negative, so Max picks the shallower one,
                // mirroring the Min used when rising.
                if (position < 0.333f)
                {
                    float v = 1 - position / 0.333f;
                    float tan = Mathf.Lerp(averageTangent, inTangent, v);
                    smoothTangent = Mathf.Max(smoothTangent, tan);
                }
                if (position > 0.667f)
                {
                    float v = (position - 0.667f) / 0.333f;
                    float tan = Mathf.Lerp(averageTangent, outTangent, v);
                    smoothTangent = Mathf.Max(smoothTangent, tan);
                }
            }
            return smoothTangent;
        }

        static void ApplyTangent(this AnimationCurve curve, int index)
        {
            var current = curve[index];
            // End keys get flat tangents; interior keys get one slope on both sides, so the curve
            // has no corner at the key.
            if (IsAtFirst(curve, index) || IsAtLast(curve, index))
            {
                current.inTangent = 0;
                current.outTangent = 0;
            }
            else
            {
                var prev = curve[index - 1];
                var next = curve[index + 1];

                var smoothTangent = Tangent(
                    prev.value, prev.time,
                    current.value, current.time,
                    next.value, next.time);

                current.inTangent = current.outTangent = smoothTangent;
            }

            // Writes the changed copy back; MoveKey with the same time keeps the key at its index.
            curve.MoveKey(index, current);
        }

        static bool IsAtFirst(AnimationCurve curve, int index) => curve.length > 0 && index == 0;

        static bool IsAtLast(AnimationCurve curve, int index) => curve.length > 0 && index == curve.length - 1;
    }
}
