/*
 * Lets a user pick humanoid bones through gizmos, edit the first selected clip's pose in a live
 * preview, and record the result as body keyframes. A derived flag decides whether editing is
 * allowed, and a reaction callback attaches the gizmos to the active avatar's pose visualizer or
 * detaches them and clears the picks. A clipboard pose plus bone list is filled from the
 * visualizer and written back at the current frame. Preview edits are bracketed:
 * CapturePreviewPose stores the pre-edit pose and bones, then CommitPreviewPose compares it with
 * the post-edit pose and runs an undoable key-edit command.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Brilemex.Serialization;

namespace Brilemex {
    public sealed class PoseEditor2 : IDisposable {
        /// <summary>
        /// Reads the clipboard bone list, not the picked bones, so it is true only after
        /// PasteClipboardPose has filled that list.
        /// </summary>
        public bool HasSelection => ClipboardBones.Count > 0;

        private readonly StateCell<PreviewMode> toolCell
            = new(PreviewMode.Disabled, null, "PoseEditing.Tool");

        private readonly StateCell<FullHumanPose> clipboardPoseCell = new(default, null, "PoseEditing.ClipboardPose");

        public FullHumanPose ClipboardPose {
            get => clipboardPoseCell.Value;
            set => clipboardPoseCell.Value = value;
        }

        public PreviewMode Tool {
            get => toolCell.Value;
            set => toolCell.Value = value;
        }

        private readonly DerivedCell<bool> editingEnabledCell;
        public bool EditingEnabled {
            get => editingEnabledCell.Value;
            set => editingEnabledCell.Value = value;
        }

        private readonly CurrentProject project;

        /// <summary>
        /// Bones written by StoreCurrentPose; when nothing was picked it holds every extremity
        /// bone.
        /// </summary>
        private TrackedList2<HumanBodyBones> ClipboardBones { get; } = new();
        /// <summary>
        /// Indexes the first selected clip, so callers must ensure at least one clip is selected.
        /// </summary>
        public RuntimeClip ActiveCharacter
            => project.ProjectData.SelectedClips[0];

        public readonly PoseEditor Gizmos;

        /// <summary>
        /// Initial capacity matches the extremity bone count.
        /// </summary>
        public TrackedList2<HumanBodyBones> PickedBones { get; }
            = new(BoneGroups.ExtremityBones.Count);

        private readonly UnityLikeCamera timelineCamera;

        private readonly Reaction reaction;

        private readonly HumanPoseSnapshot poseBeforeEdit = new();
        private readonly HumanPoseSnapshot poseAfterEdit = new();
        
        /// <summary>
        /// Set by CapturePreviewPose and read by CommitPreviewPose; previewCaptured records whether
        /// that pair is valid.
        /// </summary>
        private HashSet<HumanBodyBones> editedBones;
        private bool previewCaptured;

        public PoseEditor2( CurrentProject currentProject ) {
            project = currentProject;
            timelineCamera = GameObject.Find("UI Cameras/Edit cameras 2D/Timeline Camera Holder 2D").GetComponent<UnityLikeCamera>();

            // The checks run in order, so the selected-clip count is tested before ActiveCharacter
            // indexes the list.
            editingEnabledCell = new(
                () => {
                    if ( currentProject.Toolbar.IsPlaying ) {
                        return false;
                    } if ( currentProject.ProjectData.IsReadOnly ) {
                        return false;
                    } if ( currentProject.ProjectData.SelectedClips.Count == 0 ) {
                        return false;
                    } if ( ActiveCharacter.Track is { } track && ( !track.Visible || !track.Sampling ) ) {
                        return false;
                    } if ( ActiveCharacter.Avatar == null ) {
                        return false;
                    } return true;
                }, null, null, "PoseEditing.EditingAllowed"
            );

            Gizmos
                = new PoseEditor(PickedBones);

            // A click replaces the picks with that bone; holding either Shift key adds it to them.
            foreach ( var pair in Gizmos.Gizmos ) {
                pair.Value.Clicked += () => {
                    if ( !IsShiftHeld() ) {
                        PickedBones.Clear();
                    }
                    PickedBones.Add(pair.Key);
                };
            }

            reaction = new Reaction(
                () => {
                    // With editing off the gizmos get a null avatar and the picks are dropped.
                    Gizmos.SetAvatar(EditingEnabled ? ActiveCharacter.Avatar.PoseVisualizer : null);
                    if ( !EditingEnabled ) {
                        PickedBones.Clear();
                    }
                }, null, null);
        }

        public void PasteClipboardPose() {
            project.ActiveTake = BrilemexProject.Mode.Takes;

            // Does nothing unless a body keyframe exists at the current clip frame.
            if ( ActiveCharacter.SalientBundle[SalientRegion.Body].Poses.FirstOrDefault(IsAtCurrentFrame) is null ) {
                return;
            }

            FullHumanPose pose = ClipboardPose;
            // Fills the pose by reference from the visualizer; with no avatar the previous
            // clipboard pose is kept.
            ActiveCharacter.Avatar?.PoseVisualizer.FillFullPose(ref pose);
            ClipboardPose = pose;

            ClipboardBones.Clear();
            ClipboardBones.AddRange(PickedBones);
            if (ClipboardBones.Count == 0) {
                ClipboardBones.AddRange(BoneGroups.ExtremityBones);
            }
        }

        public void StoreCurrentPose() {
            project.ActiveTake = BrilemexProject.Mode.Takes;

            // Converts timeline time to a clip-local frame: time rounding to frame 120 with a
            // start offset of 20 gives frame 100.
            int currentFrame = ActiveCharacter.FrameRate.RoundToFrames(project.Model.CurrentTime) - ActiveCharacter.ClipStartOffset;

            ActiveCharacter.WritePose(currentFrame, ClipboardPose, ClipboardBones);
        }

        public bool HasKeyAtCurrentFrame() {
            int currentFrame = ActiveCharacter.FrameRate.RoundToFrames(project.Model.CurrentTime) - ActiveCharacter.ClipStartOffset;

            // A keyframe counts only when it holds an edited pose.
            if ( ActiveCharacter.SalientBundle[SalientRegion.Body].Poses.FirstOrDefault(p => p.Frame == currentFrame) is not { EditedPose: not null } ) {
                return false;
            }

            return true;
        }

        public void DeleteKeyAtCurrentFrame() {
            project.ActiveTake = BrilemexProject.Mode.Takes;

            int currentFrame = ActiveCharacter.FrameRate.RoundToFrames(project.Model.CurrentTime) - ActiveCharacter.ClipStartOffset;

            if ( ActiveCharacter.SalientBundle[SalientRegion.Body].Poses.FirstOrDefault(p => p.Frame == currentFrame) is { } data ) {
                // The command gets null for both pose and offset at the matched key's frame.
                UndoHistory.RunCommand(KeyEditCommand.CreateWithPoseOffset(ActiveCharacter, SalientRegion.Body, data.Frame, null, null));
            }
        }

        public void CapturePreviewPose() {
            // Cleared first so an avatar-less clip leaves no stale capture for CommitPreviewPose.
            previewCaptured = false;
            if ( ActiveCharacter.Avatar is not { } avatar ) {
                return;
            }
            var dtc = avatar.PoseVisualizer;

            poseBeforeEdit.Clear();
            poseBeforeEdit.CaptureFromAnimator(dtc.Animator);
            editedBones = PoseEdit.ExpandBones(PickedBones);
            previewCaptured = true;
        }

        public void CommitPreviewPose() {
            int currentFrame = ActiveCharacter.FrameRate.RoundToFrames(project.Model.CurrentTime) - ActiveCharacter.ClipStartOffset;
            var dtc = ActiveCharacter.Avatar.PoseVisualizer;

            HumanPoseOffset? pinningOffset = null;
            // Without a prior capture the full pose is keyed with no pinning offset.
            if ( previewCaptured ) {
                poseAfterEdit.Clear();
                poseAfterEdit.CaptureFromAnimator(dtc.Animator);

                // Samples the clip's pose offset motion at the frame's time, falling back to
                // identity when the clip has none.
                HumanPoseOffset position = ActiveCharacter.PoseOffsetMotion?.Sample(ActiveCharacter.FrameRate.FramesToSeconds(currentFrame)) ?? HumanPoseOffset.Identity;
                pinningOffset = PoseEdit.ApplyPoseEdit(poseBeforeEdit, poseAfterEdit, position, editedBones, out var debug);

                UnityEngine.Debug.Log($"{debug} Frame {currentFrame} of clip {ActiveCharacter.Take.Name}.");
                // Resetting the flag makes each capture usable by one commit only.
                previewCaptured = false;
            }

            UndoHistory.RunCommand(KeyEditCommand.CreateWithPoseOffset(ActiveCharacter, SalientRegion.Body, currentFrame, dtc.CaptureFullPose(), pinningOffset));
        }

        public void RefreshGizmos() {
            Gizmos.ApplyPose();
        }

        public void Dispose() {
            // Disposes the reaction before the gizmos it drives.
            reaction?.Dispose();
            Gizmos.Dispose();
        }

        private static bool IsShiftHeld()
            => Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        private static bool IsControlHeld()
            => Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);

        /// <summary>
        /// Uses the same clip-local frame formula as the other methods.
        /// </summary>
        private bool IsAtCurrentFrame( PoseKeyframe keyframe ) {
            return keyframe.Frame == ActiveCharacter.FrameRate.RoundToFrames(project.Model.CurrentTime) - ActiveCharacter.ClipStartOffset;
        }
    }
}
