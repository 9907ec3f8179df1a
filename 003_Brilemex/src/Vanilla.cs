using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;

namespace Brilemex
{
    public struct PoseSet
    {
        public Vector3 Anchor { get; set; }
        public Quaternion Orientation { get; set; }

        public Vector3 Offset { get; set; }
        public Pose Grip { get; set; }
        public Vector3 Pivot { get; set; }
        public Pose Socket { get; set; }
        public Vector3 Tip { get; set; }
        public Pose Palm { get; set; }
        public Vector3 Knuckle { get; set; }
        public Pose Thumb { get; set; }
        public Quaternion Spin { get; set; }

        public PoseSet TransformBy(Pose offset)
        {
            PoseSet output = default;

            // Orientation is rotated by the offset, and Anchor is rotated and then moved by the
            // offset's position.
            output.Orientation = offset.rotation * Orientation;
            output.Anchor = offset.rotation * Anchor + offset.position;

            output.Offset = offset.rotation * Offset + offset.position;

            // Grip and Socket move their positions through the offset but keep their own rotations
            // unchanged, unlike Palm and Thumb, which are fully transformed.
            output.Grip = new Pose
            {
                position = offset.position + offset.rotation * Grip.position,
                rotation = Grip.rotation
            };

            output.Pivot = offset.rotation * Pivot + offset.position;

            output.Socket = new Pose
            {
                position = offset.position + offset.rotation * Socket.position,
                rotation = Socket.rotation
            };

            output.Tip = offset.rotation * Tip + offset.position;

            Pose orig = Palm;
            output.Palm = orig.GetTransformedBy(offset);

            output.Knuckle = offset.rotation * Knuckle + offset.position;

            orig = Thumb;
            output.Thumb = orig.GetTransformedBy(offset);

            output.Spin = offset.rotation * Spin;

            return output;
        }

        /// <summary>
        /// Applies the inverse offset, moving the set into the offset's local space.
        /// </summary>
        public PoseSet TransformRelative(Pose offset) =>
            TransformBy(PoseExtensions.Inverted(offset));
    }

    public sealed class Timebase
    {
        /// <summary>
        ///     Fired by <see cref="SetRate" /> with the previous rate.
        /// </summary>
        public event Action<decimal> Changed;

        /// <summary>
        /// Rate starts at zero until a constructor sets it; both constructors do.
        /// </summary>
        private readonly StateCell<decimal> _rate = new StateCell<decimal>(decimal.Zero, null, null);

        private static readonly StringBuilder _textBuilder = new StringBuilder(12);

        public Timebase() : this(30)
        {
        }

        public Timebase(decimal rate) =>
            Rate = rate;

        /// <summary>
        ///     The framerate in decimal form.
        /// </summary>
        public decimal Rate
        {
            get => _rate.Value;
            set => _rate.Value = value;
        }

        /// <summary>
        ///     Creates an instance of this object using the properties of an instance of <see cref="Serialization.FrameRate" />.
        /// </summary>
        public static Timebase FromFrameRate(Serialization.FrameRate wrapper) =>
            new Timebase(wrapper.Rate);

        /// <summary>
        ///     Helper to convert the given frame to the given time format.
        /// </summary>
        public static string FormatTimecode(int frame, decimal rate)
        {
            // Each field uses the remainder of the next larger unit, so hours are not wrapped and
            // a value over 99 prints with more digits.
            int hours = (int)Math.Floor(frame / (3600 * rate));
            int minutes = (int)Math.Floor(frame % (3600 * rate) / (60 * rate));
            int seconds = (int)Math.Floor(frame % (60 * rate) / rate);
            // Frames within the current second; with a fractional rate the floor drops the partial
            // frame. Example at 30: frame 3725 gives 00:02:04:05.
            int frames = (int)Math.Floor(frame % rate);

            // Use string builder seeing as we only have to allocate what we see down there. Also we can easily modify if
            // necessary.
            _textBuilder.Clear();
            _textBuilder.Append(hours.ToString("00"));
            _textBuilder.Append(":");
            _textBuilder.Append(minutes.ToString("00"));
            _textBuilder.Append(":");
            _textBuilder.Append(seconds.ToString("00"));
            _textBuilder.Append(":");
            _textBuilder.Append(frames.ToString("00"));

            return _textBuilder.ToString();
        }

        public double SnapSeconds(float seconds) =>
            Math.Round(seconds * (double)Rate) / (double)Rate;

        public decimal AsDecimal() =>
            Rate;

        public double AsDouble() =>
            (double)Rate;


        public float AsFloat() =>
            (float)Rate;

        /// <summary>
        /// Time is in seconds; a zero Rate makes the division-based methods below throw or produce
        /// infinity, depending on whether they use decimal or double.
        /// </summary>
        public int CeilToFrames(double time) =>
            (int)Math.Ceiling(time * (double)Rate);

        /// <summary>
        ///     Converts a given frame to another frame using the current framerate.
        /// </summary>
        public double ConvertFrames(int frame, Timebase convertToFrameRate) =>
            (double)(frame / Rate * convertToFrameRate.Rate);

        public double SecondsToFrames(double time) =>
            time * (double)Rate;

        /// <summary>
        ///     Calculates which frame the given Time and the set FrameRate
        ///     are closest to (in the direction of the Time value).
        /// </summary>
        public int RebaseNext(int Time, Timebase convertToFrameRate)
        {
            // The decimal division throws when Rate is zero; the (int) casts throw on values
            // outside the int range.
            decimal FrameCalc = Time / Rate * convertToFrameRate.Rate;
            decimal NextFrame = Math.Truncate(FrameCalc);
            // A whole result is treated as already on a frame and moves one frame forward.
            // Example: 10 at rate 30 into 60 gives 20 exactly, so it returns 21; 11 into 60 gives
            // 22, returned as 22.
            return NextFrame != FrameCalc ? (int)Math.Ceiling(FrameCalc) : (int)NextFrame + 1;
        }

        /// <summary>
        ///     Calculates which frame the given frame and the set FrameRate
        ///     are closest to (in the direction of the numerically larger Frame).
        /// </summary>
        public int RebaseCeiling(int frame, Timebase snapToFrameRate) =>
            (int)Math.Ceiling(frame / Rate * snapToFrameRate.Rate);

        /// <summary>
        ///     Works like <see cref="RebaseNext" /> in reverse, using floor instead of ceiling and stepping back a frame
        ///     when the result is whole.
        /// </summary>
        public int RebasePrevious(int Time, Timebase convertToFrameRate)
        {
            decimal FrameCalc = Time / Rate * convertToFrameRate.Rate;
            decimal NextFrame = Math.Truncate(FrameCalc);
            // Mirrors RebaseNext: a whole result steps one frame back, otherwise the floor is
            // returned.
            return NextFrame != FrameCalc ? (int)Math.Floor(FrameCalc) : (int)NextFrame - 1;
        }

        public int RebaseFloor(int seconds, Timebase framerate) =>
            (int)Math.Floor(seconds / Rate * framerate.Rate);

        public int FloorToFrames(double seconds) =>
            (int)Math.Floor(seconds * (double)Rate);

        public float SnapUp(float seconds)
        {
            int frame = CeilToFrames(seconds);
            float snapped = FramesToSeconds(frame);
            // When the input already sits on a frame boundary, the next frame is returned, so the
            // result is always later than the input.
            return snapped != seconds ? snapped : FramesToSeconds(frame + 1);
        }

        public float SnapDown(float seconds)
        {
            int frame = FloorToFrames(seconds);
            float snapped = FramesToSeconds(frame);
            // Same rule downward: an input exactly on a frame returns the previous frame, which is
            // -1 frame when the input is zero.
            return snapped != seconds ? snapped : FramesToSeconds(frame - 1);
        }

        public int RoundToFrames(double seconds) =>
            (int)Math.Round(seconds * (double)Rate);

        public Serialization.FrameRate ToFrameRate() =>
            new Serialization.FrameRate { Rate = Rate };

        public void SetRate(decimal rate)
        {
            decimal previous = Rate;
            Rate = rate;
            // The handler gets the old rate; the new one is read from Rate.
            Changed?.Invoke(previous);
        }

        public string FormatSeconds(double seconds) =>
            FormatFrames(RoundToFrames(seconds));

        public string FormatFrames(int frames) =>
            FormatTimecode(frames, Rate);

        /// <summary>
        ///     Use this to convert a frame count to a pure int in ms of the corresponding time.
        /// </summary>
        public int FramesToMilliseconds(int value) =>
            Mathf.RoundToInt(FramesToSeconds(value) * 1000f);

        /// <summary>
        ///     Converts a given duration in frames to seconds.
        /// </summary>
        /// <param name="value">The duration in frames.</param>
        /// <returns>The duration in seconds.</returns>
        public float? ToNullableSeconds(int? value) =>
            value.HasValue ? FramesToSeconds(value.Value) : (float?)null;

        public float FramesToSeconds(int value) =>
            (float)(value / (double)Rate);
    }

    /// <summary>
    /// Every member is a plain settable reference, and none is created here, so each stays null
    /// until assigned.
    /// </summary>
    public sealed class TrackRegistry
    {
        private Dictionary<int, RuntimeClip> m_entries;
        private Timebase m_timing;
        private Dictionary<int, Brilemex> m_owners;
        private Dictionary<int, PlayableTake> m_handles;
        public Dictionary<int, RuntimeClip> Entries { get => m_entries; set => m_entries = value; }
        public Timebase Timing { get => m_timing; set => m_timing = value; }
        public Dictionary<int, Brilemex> Owners { get => m_owners; set => m_owners = value; }
        public Dictionary<int, PlayableTake> Handles { get => m_handles; set => m_handles = value; }
    }
}
