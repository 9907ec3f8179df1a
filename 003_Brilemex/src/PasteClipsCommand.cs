/*
 * Builds copies of the given clips and queues a ClipMoveCommand for each copy, placing the copies
 * on their source clips' tracks. The constructor works out the layout, moves the current time and
 * selects the copies at once, but the copies reach the tracks only when Execute runs. Undo
 * reverses each queued move.
 */
using JetBrains.Annotations;
using System.Collections.Generic;

namespace Brilemex
{
    public sealed class PasteClipsCommand : IUndoableAction
    {
        [NotNull] private readonly List<ClipMoveCommand> clipsActions = new List<ClipMoveCommand>();

        public PasteClipsCommand([NotNull] CurrentProject currentProject,
            [NotNull] RuntimeClip[] clipsToPaste)
        {
            clipsActions.Clear();

            var newClips = new RuntimeClip[clipsToPaste.Length];

            // Only clips on an unlocked, visible track count toward the bounds. minX is the
            // earliest begin and maxX is the latest end among those clips.
            var minX = float.MaxValue;
            var maxX = 0f;
            var maxTrackEndX = 0f;
            foreach (var clip in clipsToPaste)
            {
                if (clip.Track != null && !clip.Track.Locked && clip.Track.Visible)
                {
                    if (minX > clip.BeginSeconds) minX = clip.BeginSeconds;
                    if (maxX < clip.EndSeconds) maxX = clip.EndSeconds;

                    // maxTrackEndX is the latest end of any clip on those tracks. It is the
                    // fallback paste point.
                    foreach (var clipOnTrack in clip.Track.Clips)
                    {
                        if (maxTrackEndX < clipOnTrack.EndSeconds) maxTrackEndX = clipOnTrack.EndSeconds;
                    }
                }
            }

            // When no clip counts, the offset base falls back to zero.
            if (minX == float.MaxValue) minX = 0f;

            var length = maxX - minX;

            var startX = currentProject.Model.FrameRate.FramesToSeconds(currentProject.Model.In.GetValueOrDefault());

            // The copies go at the In point only if no clip on those tracks begins inside the
            // pasted span. A clip that begins there, including a source clip, sends the paste
            // after the last track end.
            var replace = true;
            foreach (var clip in clipsToPaste)
            {
                if (clip.Track != null && !clip.Track.Locked && clip.Track.Visible)
                {
                    foreach (var clipOnTrack in clip.Track.Clips)
                    {
                        // Example: sources at 2–4 s and 3–6 s give a length of 4. With In at 10 s,
                        // any track clip that begins between 10 and 14 s blocks the replace.
                        if (clipOnTrack.BeginSeconds >= startX && clipOnTrack.BeginSeconds <= startX + length)
                        {
                            replace = false;
                            break;
                        }
                    }

                    if (!replace)
                    {
                        break;
                    }
                }
            }

            var newX = 0f;

            for (var i = 0; i < clipsToPaste.Length; i++)
            {
                var clip = clipsToPaste[i];
                // Each copy keeps its offset from the earliest source. With the example above and
                // replace, the copies start at 10 s and 11 s. Otherwise, with maxTrackEndX at 20
                // s, they start at 20 s and 21 s.
                var newClip = new RuntimeClip(clip);
                newClips[i] = newClip;

                if (replace)
                {
                    newX = startX + (clip.BeginSeconds - minX);
                }
                else
                {
                    newX = maxTrackEndX + (clip.BeginSeconds - minX);
                }

                clipsActions.Add(ClipMoveCommand.CreateMoveAt(newClip, clip.Track,
                    newClip.FrameRate.RoundToFrames(newX)));
            }

            // newX still holds the last copy's start, so the playhead moves there.
            currentProject.Model.SetCurrentTime(newX);

            currentProject.ProjectData.ClearSelectedClips();

            foreach (var newClip in newClips)
            {
                currentProject.ProjectData.AddSelectedClip(newClip);
            }
        }

        public void Execute(CurrentProject currentProject)
        {
            foreach (var clipsAction in clipsActions)
            {
                clipsAction.Execute(currentProject);
            }
        }

        public void Undo(CurrentProject currentProject)
        {
            // The moves are undone in the same order they were executed.
            foreach (var clipsAction in clipsActions)
            {
                clipsAction.Undo(currentProject);
            }
        }
    }
}
