/*
 * Builds mocap jobs from the part of the timeline between its In and Out points, then runs them as
 * a background loading task. ApplyMocapToClips keeps clips on unlocked, sampling tracks whose take
 * has a video. It converts each clip's overlap to take-local frames and groups the ranges per take
 * through an IntervalSet. CleanRoutine imports each range into fresh motion, foot-contact and face
 * objects. It applies the non-empty results as one command sequence, then optionally runs foot
 * lock and salient pose extraction on every clip that uses a processed take.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Brilemex
{
    public static class MocapTools {
        /// <summary>
        /// True for Best and Older, false only for Third.
        /// </summary>
        public static bool IsNotThirdVersion(MocapVersion version) {
            return !(version == MocapVersion.Third);
        }

        public static string GetVersionName(MocapVersion version) {
            switch (version) {
                case MocapVersion.Best:
                    return "Geppetto V2 (best)";
                case MocapVersion.Older:
                    return "Geppetto V1 (older)";
                case MocapVersion.Third:
                    return "Geppetto V3";
                default:
                    // Any value outside the three enum members throws.
                    throw new System.ArgumentOutOfRangeException("pipeline", version, null);
            }
        }

        public enum MocapVersion {
            Best = 0,
            Older = 1,
            Third = 2,
        }

        public static void ApplyMocapToClips(CurrentProject project) {
            int startFrame;
            {
                TimelineController timeline = project.Model;
                // A missing In point yields 0, so the range starts at the first frame.
                int number = timeline.In.GetValueOrDefault();
                startFrame = number;
            }
            int endFrame;
            {
                // A missing Out point falls back to Duration + 1, making the end exclusive just
                // past the last frame.
                int end = project.Model.Out ?? project.Model.Duration + 1;
                endFrame = end;
            }
            var clipRanges = new List<SnippetRange>();
            foreach (var track in project.Model.Tracks) {
                // Locked tracks and tracks with Sampling off contribute no clips.
                if (track.Locked || !track.Sampling) continue;
                // consider only clips within bounds
                foreach (var clip in track.Clips) {
                    // Keeps clips overlapping the range; a clip whose EndFrame equals startFrame
                    // is still kept.
                    if (clip.EndFrame < startFrame || clip.Begin >= endFrame) continue;
                    // Motion is tracked from the take's video; a take without one has none.
                    if (clip.Take.AnimationBundle.Video == null) continue;
                    // Both ends are clamped into the clip's cropped span, so a range wider than
                    // the clip maps to the clip's full cropped length.
                    var localStart = ToLocalFrame(startFrame, clip);
                    var localEnd = ToLocalFrame(endFrame, clip);
                    clipRanges.Add(new SnippetRange
                    {
                        Take = clip.Take,
                        StartFrame = localStart,
                        EndFrame = localEnd
                    });
                }
            }
            // With nothing to process, only a notification is shown and no task is started.
            if (clipRanges.Count == 0) {
                UI.Notification("There are no clips in the selected part of the timeline.");
                return;
            }
            var takeRanges = new List<SnippetRange>();
            // Grouping by take lets several clips that share one take feed a single IntervalSet,
            // so each take gets ranges from its Segments rather than one per clip.
            foreach (var group in clipRanges.GroupBy(s => s.Take)) {
                var intervalSet = new IntervalSet();
                intervalSet.ClearSegments();
                // these are in frame coordinates
                foreach (var snippet in group) {
                    intervalSet.Add(new IndexRange(snippet.StartFrame, snippet.EndFrame));
                }

                foreach (var range in intervalSet.Segments) {
                    takeRanges.Add(new SnippetRange
                    {
                        Take = group.Key,
                        StartFrame = range.From,
                        EndFrame = range.To
                    });
                }
            }
            // The task is handed to the layout to run.
            project.Layout.StartTask(CreateMocapTask(project, takeRanges));
        }

        private static ILoadingTask CreateMocapTask(CurrentProject project, List<SnippetRange> snippets) {
            var progress = new System.Progress<float>();
            var cancellationTokenSource = new System.Threading.CancellationTokenSource();
            // The runner owns the token source, while the routine only observes its token.
            return new CoroutineRunner2(CleanRoutine(project, snippets, progress, cancellationTokenSource.Token), "Performing mocap...", progress, cancellationTokenSource, false);
        }

        /// <summary>
        /// Holds a take and a frame range in that take's local frames, as produced by ToLocalFrame.
        /// </summary>
        public struct SnippetRange {
            private PlayableTake take;
            private int startFrame;
            private int endFrame;

            public PlayableTake Take { readonly get => take; set => take = value; }
            public int StartFrame { readonly get => startFrame; set => startFrame = value; }
            public int EndFrame { readonly get => endFrame; set => endFrame = value; }
        }

        private static IEnumerator CleanRoutine(CurrentProject project, List<SnippetRange> snippets, System.IProgress<float> progress = null, System.Threading.CancellationToken cancellationToken = default) {
            var results = new (HumanMotionClip, FootContactSchedule, FacePose)[snippets.Count];
            PerformanceMonitor.LogMessage("Before clean");
            for (var e = 0; e < snippets.Count; e++) {
                var snippet = snippets[e];
                var snippetIndex = e;
                // Scales each snippet's progress into its share of the whole. For example, a value
                // of 0.5 on the second of three snippets reports (1 + 0.5) / 3 = 0.5.
                var snippetProgress = new System.Progress<float>(x => progress?.Report((snippetIndex + x) / snippets.Count));
                // The secondary status is cleared to null when there is only one snippet.
                StatusContext.SetSecondary(snippets.Count > 1 ? $"Clip {e + 1} of {snippets.Count}" : null);
                // Fresh objects are created per snippet and passed to the import routine. The
                // later loops read these same objects.
                results[e] = (new HumanMotionClip(project.Avatar), new FootContactSchedule(), new FacePose());
                yield return MocapImporter.CreateImportRoutine(snippet, results[e], snippetProgress, cancellationToken);
            }
            PerformanceMonitor.LogMessage("After clean");

            var commands = new List<IUndoableAction>();
            for (var g = 0; g < snippets.Count; g++) {
                // Results with zero or negative duration get no swap command and raise a
                // notification instead.
                if (results[g].Item1.GetDuration() <= 0) {
                    UI.Notification("Clean returned an empty animation.");
                    continue;
                }
                commands.Add(
                    SwapTakeCommand.CreateForRange(snippets[g],
                        (results[g].Item1, results[g].Item2), results[g].Item3));
            }
            // All swaps go into one CommandSequence and run as a single command; nothing runs if
            // every result was empty.
            if (commands.Count > 0)
                UndoHistory.RunCommand(new CommandSequence(commands));

            // Foot lock runs as a separate command for each clip on any track whose take matches a
            // processed snippet.
            if (Settings.RunFootLockAfterClean) {
                for (var g = 0; g < snippets.Count; g++) {
                    if (results[g].Item1.GetDuration() == 0)
                        continue;
                    foreach (var track in project.ProjectData.Timeline.Tracks) {
                        foreach (var clip in track.Clips) {
                            if (clip.Take != snippets[g].Take)
                                continue;

                            UndoHistory.RunCommand(
                                new ReplaceClipStatesCommand(clip));
                        }
                    }
                }
            }

            // extract the motions
            if (Settings.RunSalientPoseAfterClean) {
                // Pose extraction scans every clip of every track for the snippet's take. A null
                // result is skipped, and any other result is queued on the layout.
                for (var g = 0; g < snippets.Count; g++) {
                    if (results[g].Item1.GetDuration() == 0)
                        continue;
                    var timeline = project.ProjectData.Timeline;
                    for (var h = 0; h < timeline.Tracks.Count; h++) {
                        for (var i = 0; i < timeline.Tracks[h].Clips.Count; i++) {
                            var clip = project.ProjectData.Timeline
                                .Tracks[h].Clips[i];
                            if (clip.Take != snippets[g].Take)
                                continue;
                            var motion = PoseExtractor
                                .ExtractPoses(clip, BoneGroups.ExtremityEndBones);
                            if (motion == null)
                                continue;
                            project.Layout.EnqueueTask(motion);
                        }
                    }
                }
            }

            yield break;
        }

        static int ToLocalFrame(int timelineFrame, RuntimeClip clip) {
            // Maps a timeline frame to take-local frames and clamps it to the cropped span. For
            // example, with Begin 100, CroppedStart 10 and CroppedEnd 60, frame 90 gives 0,
            // clamped to 10. Frame 200 gives 110, clamped to 60.
            return Mathf.Clamp(timelineFrame - clip.Begin + clip.CroppedStart, clip.CroppedStart, clip.CroppedEnd);
        }
    }
}
