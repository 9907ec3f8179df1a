/*
 * Two undoable commands that replace state wholesale: each captures both the before and after
 * values when it is built, so Execute and Undo are plain assignments with no computation.
 * SwapTakeCommand exchanges the parts of a take's animation bundle (body, foot contacts, face,
 * video mocap and preview). Its two factories read the current bundle and derive the new parts,
 * either by splicing a replacement into a frame range or by resetting everything to empty.
 * ScaleRigCommand does the same for the rig scale through SetScale. Because old values are
 * captured at creation, Undo restores whatever the bundle or rig held at that moment.
 */
namespace Brilemex {
    public sealed class SwapTakeCommand : IUndoableAction {
        private readonly PlayableTake take;
        private readonly HumanMotionClip oldBody;
        private readonly FootContactSchedule oldFootContacts;
        private readonly FacePose oldFace;
        private readonly PoseTrack2? oldVideoMocap;
        private readonly HumanMotionClip? oldVideoPreview;

        private readonly HumanMotionClip newBody;
        private readonly FootContactSchedule newFootContacts;
        private readonly FacePose newFace;
        private readonly PoseTrack2? newVideoMocap;
        private readonly HumanMotionClip? newVideoPreview;

        public SwapTakeCommand(
            PlayableTake take,
            HumanMotionClip oldBody, FootContactSchedule oldFootContacts, FacePose oldFace, PoseTrack2? oldVideoMocap, HumanMotionClip? oldVideoPreview,
            HumanMotionClip newBody, FootContactSchedule newFootContacts, FacePose newFace, PoseTrack2? newVideoMocap, HumanMotionClip? newVideoPreview
        ) {
            this.take = take;
            this.oldBody = oldBody;
            this.oldFootContacts = oldFootContacts;
            this.oldFace = oldFace;
            this.oldVideoMocap = oldVideoMocap;
            this.oldVideoPreview = oldVideoPreview;
            this.newBody = newBody;
            this.newFootContacts = newFootContacts;
            this.newFace = newFace;
            this.newVideoMocap = newVideoMocap;
            this.newVideoPreview = newVideoPreview;
        }

        /// <summary>
        /// Converts the frame range to seconds and splices the replacement into body, foot contacts
        /// and, only when replacementFace is given, the face; otherwise the existing face object is
        /// kept as the new face.
        /// </summary>
        public static SwapTakeCommand CreateForRange(
            MocapTools.SnippetRange range,
            (HumanMotionClip body, FootContactSchedule footContacts) replacement,
            FacePose? replacementFace = null
        ) {
            PlayableTake take = range.Take;
            // The end time is taken as start plus the converted length of the range, not by
            // converting EndFrame directly.
            float duration = take.Playable.FramesToSeconds(range.EndFrame - range.StartFrame);

            HumanMotionClip body = take.AnimationBundle.Body;
            FootContactSchedule footContacts = take.AnimationBundle.FootContacts;
            FacePose face = take.AnimationBundle.Face;
            PoseTrack2? videoMocap = take.AnimationBundle.Video?.Mocap;
            HumanMotionClip? videoPreview = take.AnimationBundle.Video?.Preview;

            float start = take.Playable.FramesToSeconds(range.StartFrame);

            HumanMotionClip newBody = body.Splice(start, start + duration, replacement.body);
            FootContactSchedule newFootContacts = footContacts.ExcludeRange(start, start + duration, replacement.footContacts);
            FacePose newFace = replacementFace != null
                ? face.Splice(start, start + duration, replacementFace)
                : face;

            // The video mocap and preview are passed as both old and new values, so executing or
            // undoing this command writes the same video references back and leaves video
            // unchanged.
            return new SwapTakeCommand(
                take,
                body,
                footContacts,
                face,
                videoMocap,
                videoPreview,
                newBody,
                newFootContacts,
                newFace,
                videoMocap,
                videoPreview
            );
        }

        /// <summary>
        /// Builds a command that clears the take: the new body uses the bundle's frame rate, and
        /// foot contacts and face are fresh empty objects.
        /// </summary>
        public static SwapTakeCommand CreateFromTake(PlayableTake take) {
            AnimationSet bundle = take.AnimationBundle;
            return new SwapTakeCommand(
                take,
                bundle.Body,
                bundle.FootContacts,
                bundle.Face,
                bundle.Video?.Mocap,
                bundle.Video?.Preview,
                new HumanMotionClip(bundle.FrameRate),
                new FootContactSchedule(),
                new FacePose(),
                null,
                bundle.Video != null ? new HumanMotionClip(bundle.Video.FrameRate) : null
            );
        }

        public void Execute(CurrentProject _) {
            take.AnimationBundle.Body = newBody;
            take.AnimationBundle.FootContacts = newFootContacts;
            take.AnimationBundle.Face = newFace;

            // Video fields are written only if the bundle has video when Execute runs; without
            // video, the stored video values are ignored.
            if (take.AnimationBundle.Video != null) {
                take.AnimationBundle.Video.Mocap = newVideoMocap;
            }

            if (take.AnimationBundle.Video != null) {
                take.AnimationBundle.Video.Preview = newVideoPreview;
            }
        }

        public void Undo(CurrentProject _) {
            take.AnimationBundle.Body = oldBody;
            take.AnimationBundle.FootContacts = oldFootContacts;
            take.AnimationBundle.Face = oldFace;

            if (take.AnimationBundle.Video != null) {
                take.AnimationBundle.Video.Mocap = oldVideoMocap;
            }

            if (take.AnimationBundle.Video != null) {
                take.AnimationBundle.Video.Preview = oldVideoPreview;
            }
        }
    }

    public sealed class ScaleRigCommand : IUndoableAction {
        private readonly Brilemex brilemex;
        private readonly float oldScale;
        private readonly float newScale;

        public ScaleRigCommand(Brilemex brilemex, float oldScale, float newScale) {
            this.brilemex = brilemex;
            this.oldScale = oldScale;
            this.newScale = newScale;
        }

        /// <summary>
        /// The old scale is read from the rig now, so Undo returns to the scale in effect when the
        /// command was created.
        /// </summary>
        public static ScaleRigCommand CreateForRig(Brilemex brilemex, float newScale) {
            return new ScaleRigCommand(brilemex, brilemex.Rig.Scale, newScale);
        }

        /// <summary>
        /// The project argument is unused; the target rig comes from the stored brilemex instance.
        /// </summary>
        public void Execute(CurrentProject _) => brilemex.SetScale(newScale);

        public void Undo(CurrentProject _) => brilemex.SetScale(oldScale);
    }
}
