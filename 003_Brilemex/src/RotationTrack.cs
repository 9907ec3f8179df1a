using System.Collections.Generic;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// A rotation over time kept as four quaternion component curves; the quaternion twin of
    /// PositionCurves. Keys are added on all four curves at the same times, so key indices line up.
    /// </summary>
    public sealed class RotationTrack
    {
        private AnimationCurve _x = new();
        private AnimationCurve _y = new();
        private AnimationCurve _z = new();
        private AnimationCurve _w = new();

        public RotationTrack()
        {
        }

        /// <summary>
        /// The curves are stored by reference, not copied.
        /// </summary>
        public RotationTrack([NotNull] AnimationCurve x, [NotNull] AnimationCurve y, [NotNull] AnimationCurve z, [NotNull] AnimationCurve w)
        {
            _x = x;
            _y = y;
            _z = z;
            _w = w;
        }

        public RotationTrack([NotNull] RotationTrack other)
        {
            _x.keys = other._x.keys;
            _y.keys = other._y.keys;
            _z.keys = other._z.keys;
            _w.keys = other._w.keys;
        }

        [NotNull] public AnimationCurve X => _x;
        [NotNull] public AnimationCurve Y => _y;
        [NotNull] public AnimationCurve Z => _z;
        [NotNull] public AnimationCurve W => _w;

        private IEnumerable<AnimationCurve> Curves
        {
            get
            {
                yield return _x;
                yield return _y;
                yield return _z;
                yield return _w;
            }
        }

        [NotNull]
        public static RotationTrack FromRotationAnimation([NotNull] RotationAnimation a) => new RotationTrack(a.X, a.Y, a.Z, a.W);

        /// <summary>
        /// The returned object holds these same curve instances.
        /// </summary>
        [NotNull]
        public RotationAnimation ToRotationAnimation() => new RotationAnimation { X = _x, Y = _y, Z = _z, W = _w };

        public RotationTrack Clone() => new RotationTrack(this);

        /// <summary>
        /// Evaluates the four curves and normalizes the result; a track with no keys gives identity.
        /// </summary>
        public Quaternion Evaluate(float time)
        {
            if (_w.length == 0) return Quaternion.identity;
            var q = new Quaternion(_x.Evaluate(time), _y.Evaluate(time), _z.Evaluate(time), _w.Evaluate(time));
            float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m > 0f ? new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m) : Quaternion.identity;
        }

        /// <summary>
        /// Keys the rotation at the time, overwriting a key already there. The sign is flipped to
        /// the hemisphere of the value just before it, so interpolation takes the short way.
        /// </summary>
        public void SetKey(float time, Quaternion rotation)
        {
            if (_w.length > 0)
            {
                var before = Evaluate(time);
                if (before.x * rotation.x + before.y * rotation.y + before.z * rotation.z + before.w * rotation.w < 0f)
                    rotation = new Quaternion(-rotation.x, -rotation.y, -rotation.z, -rotation.w);
            }
            CurveKeyUtility.SetKey(_x, time, rotation.x);
            CurveKeyUtility.SetKey(_y, time, rotation.y);
            CurveKeyUtility.SetKey(_z, time, rotation.z);
            CurveKeyUtility.SetKey(_w, time, rotation.w);
        }

        public void Add(float time, Quaternion rotation) => SetKey(time, rotation);

        public void AddRotation(float time, Quaternion rotation) => SetKey(time, rotation);

        public void AddSample(float time, Quaternion rotation) => SetKey(time, rotation);

        public Quaternion GetKeyValue(int index) => new Quaternion(_x[index].value, _y[index].value, _z[index].value, _w[index].value);

        public void SetKeyValue(int index, Quaternion rotation)
        {
            CurveKeyUtility.SetKeyValue(_x, index, rotation.x);
            CurveKeyUtility.SetKeyValue(_y, index, rotation.y);
            CurveKeyUtility.SetKeyValue(_z, index, rotation.z);
            CurveKeyUtility.SetKeyValue(_w, index, rotation.w);
        }

        public void RemoveKey(int index)
        {
            foreach (var curve in Curves) CurveKeyUtility.RemoveKey(curve, index);
        }

        public void OffsetKeys(float time, float offset)
        {
            foreach (var curve in Curves) CurveKeyUtility.OffsetKeys(curve, time, offset);
        }

        public void SetTimeAll(float time)
        {
            foreach (var curve in Curves) CurveKeyUtility.SetTimeAll(curve, time);
        }

        public void TrimTime(float start, float end)
        {
            foreach (var curve in Curves) CurveKeyUtility.TrimTime(curve, start, end);
        }

        /// <summary>
        /// Keys of this track outside [begin, end] stay; inside, the other track's keys replace them.
        /// </summary>
        public void ReplaceRange(float begin, float end, [NotNull] RotationTrack other)
        {
            _x.keys = Splice(begin, end, _x, other._x);
            _y.keys = Splice(begin, end, _y, other._y);
            _z.keys = Splice(begin, end, _z, other._z);
            _w.keys = Splice(begin, end, _w, other._w);
        }

        /// <summary>
        /// Like ReplaceRange, but with open bounds: keys exactly on begin or end stay from this track.
        /// </summary>
        public void AppendTrackRange(float begin, float end, [NotNull] RotationTrack other)
        {
            _x.keys = Splice(begin, end, _x, other._x, false);
            _y.keys = Splice(begin, end, _y, other._y, false);
            _z.keys = Splice(begin, end, _z, other._z, false);
            _w.keys = Splice(begin, end, _w, other._w, false);
        }

        public void SortKeys()
        {
            foreach (var curve in Curves) CurveKeyUtility.SortKeys(curve);
        }

        public void ResetTangents()
        {
            foreach (var curve in Curves) CurveKeyUtility.ResetTangents(curve);
        }

        public void SmoothTangents()
        {
            foreach (var curve in Curves) CurveKeyUtility.SmoothTangents(curve);
        }

        /// <summary>
        /// Removes every key.
        /// </summary>
        public void Reset()
        {
            foreach (var curve in Curves) CurveKeyUtility.ClearKeys(curve);
        }

        private static Keyframe[] Splice(float begin, float end, AnimationCurve own, AnimationCurve other, bool inclusive = true)
        {
            var keys = new List<Keyframe>();
            foreach (var key in own.keys)
                if (inclusive ? key.time < begin || key.time > end : key.time <= begin || key.time >= end)
                    keys.Add(key);
            foreach (var key in other.keys)
                if (inclusive ? key.time >= begin && key.time <= end : key.time > begin && key.time < end)
                    keys.Add(key);
            keys.Sort((a, b) => a.time.CompareTo(b.time));
            return keys.ToArray();
        }
    }
}
