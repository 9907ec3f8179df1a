// Stand-in for the Unity engine: Keyframe (28 bytes, Unity's field order), WeightedMode, WrapMode and
// AnimationCurve, which keeps its keys sorted by time and evaluates them as Unity documents (Hermite
// tangents, weighted Bezier segments, stepped segments on infinite tangents, pre/post wrap modes).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum WeightedMode
    {
        None = 0,
        In = 1,
        Out = 2,
        Both = 3,
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Keyframe
    {
        float m_Time;
        float m_Value;
        float m_InTangent;
        float m_OutTangent;
        int m_WeightedMode;
        float m_InWeight;
        float m_OutWeight;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent;
            m_WeightedMode = 0; m_InWeight = 0f; m_OutWeight = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent;
            m_WeightedMode = (int)WeightedMode.Both; m_InWeight = inWeight; m_OutWeight = outWeight;
        }

        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
        public float inWeight { get => m_InWeight; set => m_InWeight = value; }
        public float outWeight { get => m_OutWeight; set => m_OutWeight = value; }
        public WeightedMode weightedMode { get => (WeightedMode)m_WeightedMode; set => m_WeightedMode = (int)value; }
    }

    [Serializable]
    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        const float DefaultWeight = 1f / 3f;
        readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set
            {
                m_Keys.Clear();
                if (value != null) m_Keys.AddRange(value);
                // A stable sort, so keys at equal times keep their order.
                var sorted = new List<Keyframe>(m_Keys);
                m_Keys.Clear();
                foreach (var key in sorted) m_Keys.Insert(UpperBound(key.time), key);
            }
        }

        public int length => m_Keys.Count;
        public Keyframe this[int index] => m_Keys[index];

        int UpperBound(float time)
        {
            int i = m_Keys.Count;
            while (i > 0 && m_Keys[i - 1].time > time) i--;
            return i;
        }

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        // Returns the index of the added key, or -1 when a key already stands at that time.
        public int AddKey(Keyframe key)
        {
            for (int i = 0; i < m_Keys.Count; i++)
                if (m_Keys[i].time == key.time) return -1;
            int index = UpperBound(key.time);
            m_Keys.Insert(index, key);
            return index;
        }

        // Replaces the key at index and returns its new index; when another key already stands at the
        // new time, the move is refused and the old key stays at index.
        public int MoveKey(int index, Keyframe key)
        {
            if (index < 0 || index >= m_Keys.Count) throw new ArgumentException("Index out of bounds.");
            var old = m_Keys[index];
            m_Keys.RemoveAt(index);
            int added = AddKey(key);
            if (added != -1) return added;
            m_Keys.Insert(index, old);
            return index;
        }

        public void RemoveKey(int index)
        {
            if (index < 0 || index >= m_Keys.Count) throw new ArgumentException("Index out of bounds.");
            m_Keys.RemoveAt(index);
        }

        // Evens out the tangents of the key at index: both take the slope through its neighbours,
        // leaned towards the outgoing side by weight (-1..1); a weight of 0 weighs both sides alike.
        public void SmoothTangents(int index, float weight)
        {
            if (index < 0 || index >= m_Keys.Count || m_Keys.Count < 2) return;
            var key = m_Keys[index];
            float slopeIn = index > 0 ? Slope(m_Keys[index - 1], key) : Slope(key, m_Keys[index + 1]);
            float slopeOut = index < m_Keys.Count - 1 ? Slope(key, m_Keys[index + 1]) : slopeIn;
            float t = (Mathf.Clamp(weight, -1f, 1f) + 1f) * 0.5f;
            float tangent = slopeIn * (1f - t) + slopeOut * t;
            key.inTangent = tangent;
            key.outTangent = tangent;
            m_Keys[index] = key;
        }

        static float Slope(Keyframe a, Keyframe b)
        {
            float dt = b.time - a.time;
            return dt == 0f ? 0f : (b.value - a.value) / dt;
        }

        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0) return 0f;
            if (count == 1) return m_Keys[0].value;
            float start = m_Keys[0].time, end = m_Keys[count - 1].time;
            if (time < start) time = Wrap(time, start, end, preWrapMode);
            else if (time > end) time = Wrap(time, start, end, postWrapMode);
            if (time <= start) return m_Keys[0].value;
            if (time >= end) return m_Keys[count - 1].value;

            int i = 1;
            while (m_Keys[i].time < time) i++;
            return EvaluateSegment(m_Keys[i - 1], m_Keys[i], time);
        }

        static float Wrap(float time, float start, float end, WrapMode mode)
        {
            float span = end - start;
            if (span <= 0f) return start;
            switch (mode)
            {
                case WrapMode.Loop: return start + Mathf.Repeat(time - start, span);
                case WrapMode.PingPong: return start + Mathf.PingPong(time - start, span);
                default: return Mathf.Clamp(time, start, end);
            }
        }

        static float EvaluateSegment(Keyframe k0, Keyframe k1, float time)
        {
            float dx = k1.time - k0.time;
            if (dx <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;

            bool weighted = (k0.weightedMode & WeightedMode.Out) != 0 || (k1.weightedMode & WeightedMode.In) != 0;
            if (!weighted)
            {
                float t = (time - k0.time) / dx;
                float t2 = t * t, t3 = t2 * t;
                float m0 = k0.outTangent * dx, m1 = k1.inTangent * dx;
                return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0 + (t3 - t2) * m1 + (-2f * t3 + 3f * t2) * k1.value;
            }

            // Weighted keys: a cubic Bezier whose handles reach w * dx along each tangent.
            float w0 = (k0.weightedMode & WeightedMode.Out) != 0 ? k0.outWeight : DefaultWeight;
            float w1 = (k1.weightedMode & WeightedMode.In) != 0 ? k1.inWeight : DefaultWeight;
            float x0 = 0f, x1 = w0, x2 = 1f - w1, x3 = 1f;
            float y0 = k0.value, y1 = k0.value + w0 * dx * k0.outTangent, y2 = k1.value - w1 * dx * k1.inTangent, y3 = k1.value;
            float target = (time - k0.time) / dx;
            float lo = 0f, hi = 1f, u = target;
            for (int n = 0; n < 40; n++)
            {
                float x = Bezier(x0, x1, x2, x3, u);
                if (Math.Abs(x - target) < 1e-7f) break;
                if (x < target) lo = u; else hi = u;
                u = (lo + hi) * 0.5f;
            }
            return Bezier(y0, y1, y2, y3, u);
        }

        static float Bezier(float p0, float p1, float p2, float p3, float u)
        {
            float v = 1f - u;
            return v * v * v * p0 + 3f * v * v * u * p1 + 3f * v * u * u * p2 + u * u * u * p3;
        }

        public bool Equals(AnimationCurve other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (preWrapMode != other.preWrapMode || postWrapMode != other.postWrapMode || m_Keys.Count != other.m_Keys.Count) return false;
            for (int i = 0; i < m_Keys.Count; i++)
                if (!m_Keys[i].Equals(other.m_Keys[i])) return false;
            return true;
        }
        public override bool Equals(object o) => o is AnimationCurve c && Equals(c);
        public override int GetHashCode() => m_Keys.Count.GetHashCode();
    }
}
