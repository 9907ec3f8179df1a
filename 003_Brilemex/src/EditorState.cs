/*
 * Holds the editor's shared state: most scalar values live in a StateCell, each created with an
 * initial value and a name, and are read and written through properties that forward to the cell's
 * Value. Recorded data is nested three levels deep, from frame groups to a fixed set of sample
 * frames per group to a growable list of cursor samples per frame. SelectedFrame and SelectedIndex
 * are plain fields instead of cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brilemex
{
    public sealed class EditorState
    {
        /// <summary>
        /// Each property below only forwards to its cell's Value, so this class does no range
        /// checking; any int, including negatives, is stored as given.
        /// </summary>
        public bool HighlightCaret
        {
            get => m_HighlightCaret.Value;
            set => m_HighlightCaret.Value = value;
        }

        public bool IsLoading
        {
            get => m_Loading.Value;
            set => m_Loading.Value = value;
        }

        public ConfidenceLevel Step
        {
            get => m_Step.Value;
            set => m_Step.Value = value;
        }

        public AxisKind Status
        {
            get => m_Status.Value;
            set => m_Status.Value = value;
        }

        public bool IsPlaying
        {
            get => m_Playing.Value;
            set => m_Playing.Value = value;
        }

        public int CurrentFrame
        {
            get => m_CurrentFrame.Value;
            set => m_CurrentFrame.Value = value;
        }

        /// <summary>
        /// CalibrationObject and CalibrationFrame start at -1, while ActiveObject starts at 0.
        /// </summary>
        public int CalibrationObject
        {
            get => m_CalibrationObject.Value;
            set => m_CalibrationObject.Value = value;
        }
        public int CalibrationFrame
        {
            get => m_CalibrationFrame.Value;
            set => m_CalibrationFrame.Value = value;
        }
        public Visibility ActiveTool
        {
            get => m_ActiveTool.Value;
            set => m_ActiveTool.Value = value;
        }
        public int ActiveObject
        {
            get => m_ActiveObject.Value;
            set => m_ActiveObject.Value = value;
        }

        /// <summary>
        /// Exposes the list instance itself, so callers add and remove groups on it directly; with
        /// no setter, the instance is never replaced.
        /// </summary>
        public TrackedList2<FrameGroup> FrameGroups => m_FrameGroups;
        /// <summary>
        /// These two bypass StateCell and are stored in ordinary int fields, which both start at
        /// -1.
        /// </summary>
        public int SelectedFrame { get => m_SelectedFrame; set => m_SelectedFrame = value; }
        public int SelectedIndex { get => m_SelectedIndex; set => m_SelectedIndex = value; }

        private readonly StateCell<bool> m_HighlightCaret = new StateCell<bool>(true, null, "HighlightCaret");
        private readonly StateCell<bool> m_Loading = new StateCell<bool>(false, null, "Loading");
        private readonly StateCell<ConfidenceLevel> m_Step = new StateCell<ConfidenceLevel>(ConfidenceLevel.Lowest, null, "Step");
        private readonly StateCell<AxisKind> m_Status = new StateCell<AxisKind>(AxisKind.Axis0, null, "Status");
        private readonly StateCell<bool> m_Playing = new StateCell<bool>(false, null, "Playing");
        private readonly StateCell<int> m_CurrentFrame = new StateCell<int>(0, null, "CurrentFrame");
        private readonly StateCell<int> m_CalibrationObject = new StateCell<int>(-1, null, "CalibrationObject");
        private readonly StateCell<int> m_CalibrationFrame = new StateCell<int>(-1, null, "CalibrationFrame");
        private readonly StateCell<Visibility> m_ActiveTool = new StateCell<Visibility>(Visibility.Visible, null, "ActiveTool");
        private readonly StateCell<int> m_ActiveObject = new StateCell<int>(0, null, "ActiveObject");
        private readonly TrackedList2<FrameGroup> m_FrameGroups = new TrackedList2<FrameGroup>();

        public sealed class FrameGroup
        {
            /// <summary>
            /// The Select lambda runs once per index, so each frame is its own SampleFrame with its
            /// own Samples list; frameCount 3 yields frames 0, 1 and 2. Zero gives an empty list,
            /// and a negative count makes Enumerable.Range throw ArgumentOutOfRangeException.
            /// </summary>
            public FrameGroup(int id, int frameCount)
            {
                Id = id;
                Frames = new FixedList<SampleFrame>(Enumerable.Range(0, frameCount)
                    .Select(_ => new SampleFrame()));
            }

            /// <summary>
            /// The frame count is set in the constructor, and the property has no setter.
            /// </summary>
            public IReadOnlyList<SampleFrame> Frames { get; }

            public int Id { get; }
        }

        public sealed class SampleFrame
        {
            public TrackedList2<CursorSample> Samples => m_Samples;

            private readonly TrackedList2<CursorSample> m_Samples = new TrackedList2<CursorSample>();
        }

        private int m_SelectedFrame = -1;
        private int m_SelectedIndex = -1;
    }

    /// <summary>
    /// Immutable value: changing a sample means storing a new CursorSample in its place.
    /// </summary>
    public readonly struct CursorSample
    {
        public CursorSample(Visibility type, Vector2 normalizedPosition, bool initial)
        {
            Type = type;
            NormalizedPosition = normalizedPosition;
            IsInitial = initial;
        }

        public bool IsInitial { get; }

        public Vector2 NormalizedPosition { get; }

        public Visibility Type { get; }
    }

}
