/*
 * Drives two external Python helper modules over binary stdin/stdout pipes to turn sampled
 * humanoid animation into keyframes. ReducePoses collects per-frame local bone poses, streams them
 * to a fit process that is kept and reused across calls, yields progress as floats in the 0–1
 * range, and writes the returned weighted keys into the retargeter's rotation and position tracks.
 * StreamKeys starts a fresh select process per call, sends world positions of leading bones chunk
 * by chunk, gathers the key frames it returns and applies them to the clip through UndoHistory.
 * Both depend on a fixed write-then-read message order that must match the helper modules exactly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using UnityEngine;
using Brilemex.AnimationIO;
using Brilemex.Serialization;
using Debug = UnityEngine.Debug;

namespace Brilemex {
    public static class CurveFitter {
        /// <summary>
        /// Fit helper process shared by every ReducePoses call; it is replaced when absent, exited,
        /// or still marked busy by a run that did not finish.
        /// </summary>
        static Process reducerProcess;

        /// <summary>
        /// Codec over the current reducerProcess pipes; it is recreated whenever reducerProcess is
        /// replaced, so it always belongs to the live process.
        /// </summary>
        static BinaryStreamCodec reducerStream;

        /// <summary>
        /// Set before the first request write and cleared only after all keys are read back, so
        /// true on entry means the previous enumeration stopped mid-protocol and the pipe position
        /// is unknown.
        /// </summary>
        static bool reducerBusy;

        /// <summary>
        /// Frames sent per request in StreamKeys; a range of 650 frames goes out as chunks of 300,
        /// 300 and 50.
        /// </summary>
        private const int ChunkSize = 300;

        /// <summary>
        /// Throttle for ReducePoses progress yields: a value is yielded only when more than 250 ms
        /// passed since the last restart.
        /// </summary>
        private static readonly Stopwatch ProgressTimer = new Stopwatch();

        /// <summary>
        /// Iterator: keys are written only if the caller enumerates it to the end. Progress runs
        /// 0–0.5 for gathering poses, 0.5–0.75 for upload and 0.75–1 for fitting. If localPoses is
        /// empty, Medium and High rigs sample poses here and append them; otherwise the given list
        /// is used and must hold one entry per frame, starting at fromFrame.
        /// </summary>
        public static IEnumerable<float> ReducePoses(RuntimeClip clip, int fromFrame, int toFrame, RuntimeClip.SalientRegionPoses salientAnimation, CurveRetargeter animation, List<CurveFitting.BoneTrackBuffer> localPoses) {
            ProgressTimer.Restart();
            if (clip.Avatar == null || fromFrame >= toFrame) {
                yield break;
            }

            var human = clip.Avatar.PoseVisualizer;
            // Pre-supplied poses without any salient poses leave nothing to key, so nothing is
            // fitted.
            if (localPoses.Count > 0 && salientAnimation.Poses.Count == 0) {
                yield break;
            }

            int frameCount = toFrame - fromFrame;
            // Salient frames become relative to fromFrame and are clipped to the range; with
            // fromFrame 100, toFrame 160 and salient frames 90, 110, 159, frameCount is 60 and
            // keyIndices is 10, 59.
            int[] keyIndices = salientAnimation.Poses.Select(s => s.Frame - fromFrame).Where(f => f < frameCount && f >= 0).ToArray();
            // One buffer reused for every channel read back later; its length fixes how many keys
            // each channel receives.
            var keys = new Keyframe[keyIndices.Length];
            if (animation.Rig == Quality.High && human.DccRig.ConnectionManager.Session == null) {
                UI.Notification("Failed to fit curves: Not connected to DCC plugin.");
                Debug.LogError("Failed to fit curves: Not connected to DCC plugin.");
                yield break;
            }
            if (clip.RecordingSettings.HumanBoneFlags.All(enabled => !enabled)) {
                UI.Notification("Cannot run pose reduction on animation with all bones disabled.");
                Debug.LogError("Cannot run pose reduction on animation with all bones disabled.");
                yield break;
            }

            // Six channels per fitted bone, three rotation and three position; this count must
            // match the bones IsBoneFitted accepts below, since exactly those are streamed.
            int valueCount = CurveFitting.CountFittableBones(salientAnimation.Region, animation.Rig, clip) * 6;
            if (valueCount == 0) {
                yield break;
            }

            yield return 0f;

            // A busy flag left set means the old pipe may hold a partial exchange, so a new
            // process and codec are started.
            if (reducerProcess == null || reducerProcess.HasExited || reducerBusy) {
                reducerProcess?.Dispose();
                reducerProcess = PythonProcessLauncher.RunForceModule("fit", null, true, true, true, null);
                // Drains stderr in the background and logs any non-blank text once the stream
                // closes.
                reducerProcess.StandardError.ReadToEndAsync().ContinueWith(t => {
                    if (!string.IsNullOrWhiteSpace(t.Result)) {
                        Debug.Log(t.Result);
                    }
                });
                reducerStream = new BinaryStreamCodec(reducerProcess.StandardOutput.BaseStream, reducerProcess.StandardInput.BaseStream, 1024, 314572800);
            }

            reducerBusy = true;
            // Header in this order: channel count, frame count, key count.
            reducerStream.WriteInt32(valueCount);
            reducerStream.WriteInt32(frameCount);
            reducerStream.WriteInt32(keyIndices.Length);

            // Medium rig without supplied poses: the clip is sampled frame by frame inside Unity.
            if (animation.Rig == Quality.Medium && localPoses.Count == 0) {
                for (int i = fromFrame; i < toFrame; i++) {
                    var pose = new CurveFitting.BoneTrackBuffer();
                    float value = clip.FrameRate.FramesToSeconds(i);
                    human.PlayClip(clip, value, 1f, true);

                    // Bone indices run from Hips up to 58; bones that are not enabled keep default
                    // slots in the buffer.
                    for (var bone = DccBoneName.Hips; (int) bone < 59; bone++) {
                        if (CurveFitting.IsBoneEnabled(animation.Rig, clip, bone)) {
                            var b = clip.Avatar.PoseVisualizer.Animator.GetBoneTransform((HumanBodyBones) bone);
                            pose.EnabledBones[(int) bone] = true;
                            // Local position goes from Unity meters to centimeters in Blender
                            // coordinates, so 1 m becomes 100 cm.
                            pose.PositionKeys[(int) bone] = new PositionVector(b.localPosition, PositionUnit.Meter, CoordinateSystem.Unity)
                                .ConvertUnit(PositionUnit.Centimeter)
                                .ChangeCoordinateSystem(CoordinateSystem.Blender);
                            // Rotation is stored as Euler angles with the mapper's bone offset
                            // removed.
                            pose.RotationKeys[(int) bone] =
                                clip.Avatar.PoseVisualizer.RotationMapper.RemoveBoneOffsetAsEuler(b.localRotation, (HumanBodyBones) bone);
                        }
                    }
                    localPoses.Add(pose);
                }
            } else if (animation.Rig == Quality.High && localPoses.Count == 0) {
                // High rig: the DCC side retargets, and BeginCommand announces frameCount poses
                // before any are sent.
                human.DccRig.ConnectionManager.Session.BeginCommand(frameCount, true);
                for (int i = fromFrame; i < toFrame; i++) {
                    float frame = clip.FrameRate.FramesToSeconds(i);
                    human.PlayClip(clip, frame, 1f, true);
                    human.DccRig.Connection.Retarget(human, clip.RecordingSettings);
                    human.DccRig.ConnectionManager.Session.SendRigPose(human.DccRig.Connection);

                    // Sending spans progress 0 to 0.25.
                    if (ProgressTimer.Elapsed > TimeSpan.FromMilliseconds(250.0)) {
                        yield return 0.0f + (float) (i - fromFrame) / frameCount * 0.25f;
                        ProgressTimer.Restart();
                    }
                }

                float conversionProgress = 0.25f;
                // Progress<float> relays worker reports into conversionProgress, which the polling
                // loop yields; this phase spans 0.25 to 0.5.
                IProgress<float> progressCallback = new Progress<float>(p => conversionProgress = p);
                var connection = human.DccRig.ConnectionManager.Session;
                var rig = human.DccRig.Connection;
                // Receiving runs on a thread-pool task so the iterator can keep yielding while
                // each frame's pose is read back in send order.
                var conversion = Task.Run(() => {
                    var stopwatch = Stopwatch.StartNew();
                    var poses = new List<CurveFitting.BoneTrackBuffer>();
                    for (int i = fromFrame; i < toFrame; i++) {
                        if (stopwatch.ElapsedMilliseconds > 500L) {
                            progressCallback.Report(0.25f + (i - fromFrame) / (float) frameCount * 0.25f);
                            stopwatch.Restart();
                        }

                        poses.Add(connection.ReceiveAnimation(rig));
                    }

                    return poses;
                });

                // Each poll yields the latest reported value, so a caller enumerating once per
                // frame waits without blocking.
                while (!conversion.IsCompleted) {
                    yield return conversionProgress;
                }

                localPoses.AddRange(conversion.Result);
                // The command is closed only after every frame has been received.
                human.DccRig.ConnectionManager.Session.EndCommand();
            }

            // Last sent rotation per bone, blended into each new rotation of that bone.
            var previousRotations = new Rotation?[59];
            for (int index = 0; index < frameCount; index++) {
                // index starts at 0, so times are relative to the range start, matching the
                // relative keyIndices.
                float frame = clip.FrameRate.FramesToSeconds(index);

                for (var bone = DccBoneName.Hips; (int) bone < 59; bone++) {
                    if (!CurveFitting.IsBoneFitted(salientAnimation.Region, animation.Rig, clip, bone)) {
                        continue;
                    }

                    var rot = localPoses[index].RotationKeys[(int) bone];
                    var pos = localPoses[index].PositionKeys[(int) bone];
                    // Track metadata is overwritten from every sample, so the last fitted frame's
                    // order, unit and space remain.
                    animation.RotationTracks[(int) bone].Order = rot.Order;
                    animation.RotationTracks[(int) bone].Unit = rot.Unit;
                    animation.RotationTracks[(int) bone].Space = rot.System;
                    animation.BoneTracks[(int) bone].Unit = pos.Unit;
                    animation.BoneTracks[(int) bone].System = pos.CoordinateFrame;

                    var existing = previousRotations[(int) bone];
                    // Each rotation is averaged with the previously sent, already averaged
                    // rotation of the same bone, giving a running blend; a bone's first frame is
                    // sent unchanged.
                    if (existing is { } v) {
                        rot = RotationMath.AverageRotation(v, rot);
                    }

                    // Per frame and fitted bone, rotation x, y, z then position x, y, z go out as
                    // (time, value) pairs; the read-back below relies on this bone and channel
                    // order.
                    for (int i = 0; i < 3; i++) {
                        reducerStream.WriteSingle(frame);
                        reducerStream.WriteSingle(rot[i]);
                    }

                    previousRotations[(int) bone] = rot;

                    for (int i = 0; i < 3; i++) {
                        reducerStream.WriteSingle(frame);
                        reducerStream.WriteSingle(pos[i]);
                    }
                }

                // Upload spans progress 0.5 to 0.75.
                if (ProgressTimer.Elapsed > TimeSpan.FromMilliseconds(250.0)) {
                    yield return 0.5f + index / (float) frameCount * 0.25f;
                    ProgressTimer.Restart();
                }
            }

            // Key indices follow all samples, and Flush sends the whole request.
            foreach (int keyIndex in keyIndices) {
                reducerStream.WriteInt32(keyIndex);
            }

            reducerStream.Flush();

            // While the helper answers true it sends a fit fraction, mapped to 0.75–1; false marks
            // the start of the key data.
            while (reducerStream.ReadBool()) {
                float result = reducerStream.ReadSingle();
                yield return 0.75f + result * 0.25f;
            }

            // Keys come back in the same bone order and channel order the samples were written in.
            for (var bone = DccBoneName.Hips; (int) bone < 59; bone++) {
                if (CurveFitting.IsBoneFitted(salientAnimation.Region, animation.Rig, clip, bone)) {
                    animation.EnabledBones[(int) bone] = true;

                    for (int i = 0; i < 3; i++) {
                        for (int v = 0; v < keys.Length; v++) {
                            // Each key gets its salient frame's time relative to fromFrame and
                            // weights on both sides; the five floats arrive as in-tangent,
                            // in-weight, value, out-tangent, out-weight.
                            float time = clip.FrameRate.FramesToSeconds(keyIndices[v]);
                            keys[v].time = time;
                            keys[v].weightedMode = WeightedMode.Both;
                            keys[v].inTangent = reducerStream.ReadSingle();
                            keys[v].inWeight = reducerStream.ReadSingle();
                            keys[v].value = reducerStream.ReadSingle();
                            keys[v].outTangent = reducerStream.ReadSingle();
                            keys[v].outWeight = reducerStream.ReadSingle();
                        }

                        animation.RotationTracks[(int) bone][i].keys = keys;
                    }

                    for (int i = 0; i < 3; i++) {
                        for (int v = 0; v < keys.Length; v++) {
                            float time = clip.FrameRate.FramesToSeconds(keyIndices[v]);
                            keys[v].time = time;
                            keys[v].weightedMode = WeightedMode.Both;
                            keys[v].inTangent = reducerStream.ReadSingle();
                            keys[v].inWeight = reducerStream.ReadSingle();
                            keys[v].value = reducerStream.ReadSingle();
                            keys[v].outTangent = reducerStream.ReadSingle();
                            keys[v].outWeight = reducerStream.ReadSingle();
                        }

                        animation.BoneTracks[(int) bone][i].keys = keys;
                    }
                }
            }

            // Reached only after the full response was read, which lets the next call reuse the
            // process.
            reducerBusy = false;
        }

        /// <summary>
        /// Coroutine that replaces salient poses inside [fromFrame, toFrame) with keys chosen by a
        /// new select process, keeping poses outside the range. Cancellation is checked per sampled
        /// frame and per progress message, and progress is reported as a fraction of all chunks.
        /// </summary>
        public static IEnumerator StreamKeys([NotNull] RuntimeClip clip, [NotNull] HumanoidIkRig human, int fromFrame, int toFrame, [NotNull] RuntimeClip.SalientRegionPoses animation, [NotNull] IReadOnlyList<HumanBodyBones> leadingBones, [NotNull] Timebase frameRate, [CanBeNull] IProgress<float> progress = null, CancellationToken cancellationToken = default) {
            var keys = animation.Poses.ToList();
            // Walks backwards so RemoveAt does not shift entries still to be checked.
            for (int index = keys.Count - 1; index >= 0; index--) {
                if (keys[index].Frame >= fromFrame && keys[index].Frame < toFrame) {
                    keys.RemoveAt(index);
                }
            }

            using (var process = PythonProcessLauncher.RunForceModule("select", null, true, true, true, null)) {
                // Stderr is collected so its text can be attached to the WrapperException raised
                // on pipe failures.
                var errorOutput = StreamReaderExtensions.ReadToEndAsync(process.StandardError, cancellationToken);
                using (var stream = new BinaryStreamCodec(process.StandardOutput.BaseStream, process.StandardInput.BaseStream, 1024, 314572800)) {
                    yield return null;

                    var settings = clip.RecordingSettings;
                    int boneCount = settings.HumanBoneFlags.Count;
                    int enabledCount = 0;
                    int leadingCount = 0;
                    for (int i = 0; i < boneCount; i++) {
                        // A bone counts when it is enabled in the recording and the avatar has a
                        // transform for it; leadingCount is how many positions each frame carries.
                        if (settings.HumanBoneFlags[i] && human.Animator.GetBoneTransform((HumanBodyBones) i) != null) {
                            enabledCount++;
                            if (ReadOnlyListExtensions.IndexOf(leadingBones, (HumanBodyBones) i) >= 0) {
                                leadingCount++;
                            }
                        }
                    }

                    // Nothing to send: the using blocks dispose the codec and process, and no
                    // command is run.
                    if (enabledCount == 0 || leadingCount == 0) {
                        yield break;
                    }

                    int remaining = toFrame - fromFrame;
                    // With 650 frames, 650 / 300 rounds up to 3 chunks.
                    int chunkCount = Mathf.CeilToInt(remaining / (float)ChunkSize);
                    for (int chunk = 0; chunk < chunkCount; chunk++) {
                        // The try blocks are split around the yields because C# forbids yield
                        // return inside a try that has a catch clause.
                        try {
                            // Per chunk: leading bone count, frame count, then for each frame the
                            // world positions of leading bones in bone-index order.
                            stream.WriteInt32(leadingCount);
                            int chunkLength = remaining < ChunkSize ? remaining : ChunkSize;
                            remaining -= chunkLength;
                            stream.WriteInt32(chunkLength);
                            for (int j = 0; j < chunkLength; j++) {
                                // Absolute frame of the j-th frame in this chunk.
                                float frame = frameRate.FramesToSeconds(fromFrame + chunk * ChunkSize + j);
                                human.PlayClip(clip, frame, 1f, true);
                                for (int k = 0; k < boneCount; k++) {
                                    if (!settings.HumanBoneFlags[k])
                                        continue;

                                    Transform boneTransform = human.Animator.GetBoneTransform((HumanBodyBones) k);
                                    if (boneTransform != null && ReadOnlyListExtensions.IndexOf(leadingBones, (HumanBodyBones) k) >= 0) {
                                        stream.WriteVector3(boneTransform.position);
                                    }
                                }

                                cancellationToken.ThrowIfCancellationRequested();
                            }
                            stream.Flush();
                        } catch (IOException inner) {
                            // On pipe failure the helper is killed if still running, then its
                            // stderr text is awaited and wrapped with the IO error.
                            if (!process.HasExited) {
                                try {
                                    process.Kill();
                                } catch {
                                    // ignored
                                }
                            }
                            throw new WrapperException(errorOutput.Result, inner);
                        }

                        // Progress messages are read until the helper sends false; each carries a
                        // fraction within this chunk.
                        while (true) {
                            try {
                                if (!stream.ReadBool()) {
                                    break;
                                }
                                float chunkProgress = stream.ReadSingle();
                                cancellationToken.ThrowIfCancellationRequested();
                                // With 3 chunks, chunk 1 at 0.5 reports (1 + 0.5) / 3 = 0.5.
                                progress?.Report((chunk + chunkProgress) / chunkCount);
                            } catch (IOException inner) {
                                if (!process.HasExited) {
                                    try {
                                        process.Kill();
                                    } catch {
                                        // ignored
                                    }
                                }
                                throw new WrapperException(errorOutput.Result, inner);
                            }

                            yield return null;
                        }

                        try {
                            // Then a key count followed by (kind, index) pairs, where index is
                            // relative to the chunk start.
                            for (int keyCount = stream.ReadInt32(), l = 0; l < keyCount; l++) {
                                var kind = (KeyType) stream.ReadInt32();
                                int index = stream.ReadInt32();
                                // With fromFrame 100, chunk 1 and index 20, the key lands on frame
                                // 420.
                                int frame = fromFrame + chunk * ChunkSize + index;
                                keys.Add(new PoseKeyframe(frame, kind, null));
                            }
                        } catch (IOException inner) {
                            if (!process.HasExited) {
                                try {
                                    process.Kill();
                                } catch {
                                    // ignored
                                }
                            }
                            throw new WrapperException(errorOutput.Result, inner);
                        }
                    }

                    // Closing the writer tells the helper that no more chunks follow.
                    stream.CloseWriter();
                    // Runs only after every chunk succeeded; keys holds the kept poses followed by
                    // the new keys in arrival order.
                    UndoHistory.RunCommand(new ApplyPosesCommand(clip, animation.Region, animation.Poses.ToList(), keys));
                }
            }
        }
    }
}
