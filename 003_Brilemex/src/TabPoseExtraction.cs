/*
 * Drives a Unity UI tab that extracts poses from the selected clip's mocap, applies the clip's
 * salient-region poses as one undoable command, and sends the clip to a connected DCC. Start wires
 * the button and toggle listeners, presets the bone selection, and registers three Reaction
 * objects that keep the curve-fitting toggle, the DCC preview toggle and the connection-dependent
 * controls in step; OnDestroy disposes them. Copying runs as a coroutine whose handle in
 * _copyPoseCoroutine stops a second copy from starting until the running one clears it. For a
 * "UNITY" rig the body is sampled into raw per-frame curves; for other rigs each salient region is
 * curve-fitted and retargeted, with progress shown in a loading overlay. Export time is reserved
 * before sending and recorded only after a send completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Brilemex.AnimationIO;
using Brilemex.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TabPoseExtraction : Tab
    {
        [field: SerializeField] private BoneSelectionVisualization BoneSelectionVizPreset { get; set; }
        [field: SerializeField] private Button BtnCopyClip { get; set; }
        [field: SerializeField] private GameObject DccIntegrationLabel { get; set; }
        [field: SerializeField] private Button ExtractClip { get; set; }
        [field: SerializeField] private Button ExtractScene { get; set; }
        [field: SerializeField] private Toggle ToggleCurveFitting { get; set; }
        [field: SerializeField] private OnHoverPrefabTooltip[] OnHoverTooltips { get; set; }
        [field: FormerlySerializedAs("previewTimelineInDcc")]
        [field: SerializeField] private Toggle ToggleDccConnection { get; set; }
        /// <summary>
        /// Taken from Project.Filter in Start unless already set; it supplies the DCC connection,
        /// its session and the preview settings commit/undo.
        /// </summary>
        private ClipFilter _filter;
        /// <summary>
        /// Non-null while a copy is running; CopyClip only starts a coroutine when this is null.
        /// </summary>
        private Coroutine _copyPoseCoroutine;
        private TimelinePlayback _playback;
        /// <summary>
        /// Looked up on every access, including inactive objects, rather than cached.
        /// </summary>
        private static CurrentProject Project => FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        /// <summary>
        /// Null when nothing is selected; re-read on every access, so it follows the current
        /// selection each time it is used.
        /// </summary>
        private RuntimeClip Clip => Project.ProjectData.SelectedClips.FirstOrDefault();
        /// <summary>
        /// Holds the Reactions made in Start so OnDestroy can dispose each of them.
        /// </summary>
        private readonly List<Reaction> _disposables = new();

        /// <summary>
        /// Turns on exactly the toggles whose bone is in ExtremityEndBones and turns every other
        /// toggle off; setting isOn notifies any listeners on those toggles.
        /// </summary>
        private static void SetPreset(BoneSelectionVisualization bsv)
        {
            foreach (var bs in bsv.SelectedBones)
            {
                bs.Toggle.isOn = BoneGroups.ExtremityEndBones.Contains(bs.Bone);
            }
        }

        private void Start()
        {
            // ??= keeps a playback or filter that was already assigned and only falls back to the
            // project's.
            _playback ??= Project.Timeline;
            if (_filter == null)
            {
                _filter = Project.Filter;
            }
            ExtractClip.onClick.AddListener(ExtractClipPose);
            ExtractScene.onClick.AddListener(ExtractScenePose);
            BtnCopyClip.onClick.AddListener(CopyClip);
            ToggleDccConnection.onValueChanged.AddListener(ToggleDccConnectionOnValueChanged);
            SetPreset(BoneSelectionVizPreset);
            ToggleCurveFitting.onValueChanged.AddListener(ToggleCurveFittingOnValueChanged);

            // Each Reaction wraps one sync method below; they are kept so they can be disposed
            // with this component.
            _disposables.Add(new Reaction(SyncCurveFittingToggle, null, null));
            _disposables.Add(new Reaction(SyncDccConnectionToggle, null, null));
            _disposables.Add(new Reaction(Tab_OnDccConnectionChange, null, null));
        }

        private void OnDestroy()
        {
            foreach (var disposable in _disposables)
            {
                disposable.Dispose();
            }
            _disposables.Clear();
        }

        private void CopyClip()
        {
            // The null-conditional makes a missing clip take the notification branch as well as a
            // clip whose take has no body motion.
            if (Clip?.Take.AnimationBundle.Body != null)
            {
                // A click while a copy is still running leaves the existing coroutine alone
                // instead of starting a second one.
                _copyPoseCoroutine ??= StartCoroutine(CopyPoseCoroutine());
            }
            else
            {
                UI.Notification("Cannot copy a clip without mocap.");
            }
        }

        private IEnumerator CopyPoseCoroutine()
        {
            // StartCoroutine runs the first step at once: waiting a frame lets CopyClip set the
            // handle before any exit below clears it.
            yield return null;
            if (Clip.Avatar == null)
            {
                UI.Notification("The selected clip does not have rig attached.");
                _copyPoseCoroutine = null;
                yield break;
            }
            var session = _filter.ConnectionManager.Session;
            var rig = _filter.Connection;
            if (session == null)
            {
                UI.Notification("Not connected to a DCC.");
                _copyPoseCoroutine = null;
                yield break;
            }
            // The range is the clip's span narrowed to the playback in/out marks, then shifted to
            // clip-local frames; In and Out are nullable, and a comparison with null is false, so
            // an unset mark keeps the clip bound. Example: Begin 100, EndFrame 200, In 120, Out
            // 180, ClipStartOffset 100 gives firstFrame 20 and lastFrame 80.
            var leftFrame = Clip.Begin;
            if (_playback is not null && _playback.State.In > leftFrame) leftFrame = _playback.State.In.Value;
            var rightFrame = Clip.EndFrame;
            if (_playback is not null && _playback.State.Out < rightFrame) rightFrame = _playback.State.Out.Value;
            var firstFrame = leftFrame - Clip.ClipStartOffset;
            var lastFrame = rightFrame - Clip.ClipStartOffset;
            // The duration covers lastFrame - firstFrame frames, the same count that is sampled
            // below.
            var exportTime = TimeSpan.FromSeconds(_playback.Converter.FramesToSeconds(lastFrame - firstFrame));
            // When the reservation is refused the coroutine exits without a notification of its
            // own.
            if (!ExportLimitPolicy.TryReserveExportTime(Project, exportTime))
            {
                _copyPoseCoroutine = null;
                yield break;
            }
            if (rig.PluginType == "UNITY")
            {
                var x = HumanTrait.MuscleName;
                // Layout: five effectors with seven curves each (three position, then four
                // rotation) fill slots 0 to 34, and one curve per muscle follows from 35. Position
                // k of effector i sits at i*7+k and rotation k at i*7+3+k; for example LeftHand (i
                // 1) rotation w (k 3) is slot 13, path "LeftHandQ.w".
                var timelines = new (string Path, Keyframe[] Keyframe)[35 + x.Length];
                for (var i = 0; i < 5; ++i)
                {
                    var interimChild = i switch
                    {
                        0 => "Root",
                        1 => "LeftHand",
                        2 => "RightHand",
                        3 => "LeftFoot",
                        4 => "RightFoot",
                        _ => throw new ArgumentOutOfRangeException(),
                    };
                    for (var j = 0; j < 3; ++j)
                    {
                        var xyz = j switch
                        {
                            0 => ".x",
                            1 => ".y",
                            2 => ".z",
                            _ => throw new ArgumentOutOfRangeException(),
                        };
                        // One key slot per frame in the half-open range, so a 60-frame range gives
                        // arrays of length 60 indexed by i - firstFrame.
                        timelines[i * 7 + j].Keyframe = new Keyframe[lastFrame - firstFrame];
                        timelines[i * 7 + j].Path = $"{interimChild}T" + xyz;
                    }
                    for (var j = 0; j < 4; ++j)
                    {
                        var xyzw = j switch
                        {
                            0 => ".x",
                            1 => ".y",
                            2 => ".z",
                            3 => ".w",
                            _ => throw new ArgumentOutOfRangeException(),
                        };
                        timelines[i * 7 + 3 + j].Keyframe = new Keyframe[lastFrame - firstFrame];
                        timelines[i * 7 + 3 + j].Path = $"{interimChild}Q" + xyzw;
                    }
                }
                for (var i = 0; i < x.Length; ++i)
                {
                    timelines[35 + i].Keyframe = new Keyframe[lastFrame - firstFrame];
                    // Muscle names become curve paths, with finger muscles rewritten by
                    // ReplaceHandBoneInAnimator.
                    timelines[35 + i].Path = ReplaceHandBoneInAnimator(x[i]);
                }
                var pose = new FullHumanPose();
                // firstFrame is included and lastFrame excluded, matching the array length.
                for (var i = firstFrame; i < lastFrame; ++i)
                {
                    var time = Clip.FrameRate.FramesToSeconds(i);
                    // The take's body motion is sampled at the clip-local time into a full human
                    // pose. Key times are then re-based so the exported curve starts at zero.
                    Clip.Take.AnimationBundle.Body.EvaluateFull(time, ref pose);
                    var t = Clip.FrameRate.FramesToSeconds(i - firstFrame);
                    for (var j = 0; j < 5; ++j)
                    {
                        for (var k = 0; k < 3; ++k)
                        {
                            var v = j switch
                            {
                                0 => pose.body.bodyPosition[k],
                                1 => pose.leftHand.position[k],
                                2 => pose.rightHand.position[k],
                                3 => pose.leftFoot.position[k],
                                4 => pose.rightFoot.position[k],
                                _ => throw new ArgumentOutOfRangeException(),
                            };
                            // Zero tangents and weights with WeightedMode.None make every key
                            // flat.
                            timelines[j * 7 + k].Keyframe[i - firstFrame] = new Keyframe
                            {
                                time = t,
                                value = v,
                                inTangent = 0,
                                outTangent = 0,
                                inWeight = 0,
                                outWeight = 0,
                                weightedMode = WeightedMode.None,
                            };
                        }
                        for (var k = 0; k < 4; ++k)
                        {
                            var v = j switch
                            {
                                0 => pose.body.bodyRotation[k],
                                1 => pose.leftHand.rotation[k],
                                2 => pose.rightHand.rotation[k],
                                3 => pose.leftFoot.rotation[k],
                                4 => pose.rightFoot.rotation[k],
                                _ => throw new ArgumentOutOfRangeException(),
                            };
                            timelines[j * 7 + 3 + k].Keyframe[i - firstFrame] = new Keyframe
                            {
                                time = t,
                                value = v,
                                inTangent = 0,
                                outTangent = 0,
                                inWeight = 0,
                                outWeight = 0,
                                weightedMode = WeightedMode.None,
                            };
                        }
                    }
                    // Slot j holds muscle j - 35, matching the order of HumanTrait.MuscleName used
                    // for the paths.
                    for (var j = 35; j < x.Length + 35; ++j)
                    {
                        timelines[j].Keyframe[i - firstFrame] = new Keyframe
                        {
                            time = t,
                            value = pose.body.muscles[j - 35],
                            inTangent = 0,
                            outTangent = 0,
                            inWeight = 0,
                            outWeight = 0,
                            weightedMode = WeightedMode.None,
                        };
                    }
                }
                try
                {
                    // All curves are sent in one command under the clip's name.
                    session.SendAnimationCurveCommand(Clip.Name, timelines);
                }
                catch (ProtocolException exception)
                {
                    UI.Notification("Failed to send to DCC.");
                    Debug.LogException(exception);
                    // The handle is cleared on every exit, so CopyClip can start a new copy.
                    _copyPoseCoroutine = null;
                    yield break;
                }
                UI.Notification("Sent to DCC.");
                _copyPoseCoroutine = null;
                // Export time is recorded only on this success path; the failure path above skips
                // it.
                ExportLimitPolicy.RecordExportTime(Project, exportTime);
                yield break;
            }
            // The fitted path needs at least one populated region; the count is taken again below
            // as the progress divisor.
            if (Clip.CountPopulatedRegions() == 0)
            {
                UI.Notification("The selected clip does not have any key or breakdown frames.");
                _copyPoseCoroutine = null;
                yield break;
            }
            // Leaving this using block, including by yield break, disposes the overlay.
            using (var progress = LoadingOverlay.Display(false, null, null))
            {
                yield return null;
                try
                {
                    // The frame rate is sent rounded to an integer, so 29.97 becomes 30.
                    session.SendFrameIndex((int)Math.Round(Clip.FrameRate.AsDouble()));
                }
                catch (ProtocolException)
                {
                    UI.Notification("Failed to send to DCC.");
                    _copyPoseCoroutine = null;
                    yield break;
                }
                yield return null;
                var keyCount = Clip.CountPopulatedRegions();
                var i = 0;
                var buffers = new List<CurveFitting.BoneTrackBuffer>();
                // One retargeter collects the results of every region and is sent once after the
                // loop; buffers is shared across all ReducePoses calls.
                var retargeter = new CurveRetargeter(Quality.High, rig.CoordinateConfig);
                var regions = Clip.SalientBundle.GetRegionEnumerator();
                while (regions.MoveNext())
                {
                    // The enumerator is advanced by hand because C# does not allow yield return
                    // inside a try block that has a catch clause, so only MoveNext is wrapped.
                    using (var keyframes = CurveFitter.ReducePoses(Clip, Clip.CroppedStart, Clip.CroppedEnd, regions.Current, retargeter, buffers).GetEnumerator())
                    {
                        while (true)
                        {
                            bool inner;
                            try
                            {
                                inner = keyframes.MoveNext();
                            }
                            catch (ProtocolException)
                            {
                                UI.Notification("Failed to send to DCC.");
                                _copyPoseCoroutine = null;
                                yield break;
                            }
                            if (inner)
                            {
                                ((IProgress<float>)progress).Report((i + keyframes.Current) / keyCount * 0.95f);
                                yield return null;
                                continue;
                            }
                            // The region's enumerator is exhausted; moving to the next region
                            // advances the completed count.
                            ++i;
                            break;
                        }
                    }
                }
                // When nothing was retargeted no clip is sent, yet the code after this block still
                // shows "Sent to DCC." and records the export time.
                if (!retargeter.IsEmpty())
                {
                    try
                    {
                        session.SendAnimationClip(rig, Clip.Name, retargeter);
                    }
                    catch (ProtocolException exception)
                    {
                        UI.Notification("Failed to send to DCC.");
                        Debug.LogException(exception);
                        _copyPoseCoroutine = null;
                        yield break;
                    }
                }
            }
            UI.Notification("Sent to DCC.");
            _copyPoseCoroutine = null;
            ExportLimitPolicy.RecordExportTime(Project, exportTime);
        }

        /// <summary>
        /// Names without a finger word are returned unchanged. Otherwise "Left Index 1 Stretched"
        /// becomes "LeftHand.Index.1 Stretched" and "Left Thumb Spread", having no digit, becomes
        /// "LeftHand.Thumb.Spread".
        /// </summary>
        private static string ReplaceHandBoneInAnimator(string a)
        {
            if (!new[] { "Thumb", "Index", "Middle", "Ring", "Little" }.Any(a.Contains)) return a;
            return Regex.Replace(a, @"(Left|Right) (Thumb|Index|Middle|Ring|Little)(?: (\d))? (\w+)", m =>
            {
                var v = m.Groups[1].Value;
                var i = m.Groups[2].Value;
                var f = m.Groups[3].Value;
                var t = m.Groups[4].Value;
                return f.Length > 0 ? $"{v}Hand.{i}.{f} {t}" : $"{v}Hand.{i}.{t}";
            });            
        }

        private void ExtractClipPose()
        {
            // Bones whose toggles are on; an empty selection falls back to all bones.
            IReadOnlyList<HumanBodyBones> bones = BoneSelectionVizPreset.SelectedBones.Where(b => b.Toggle.isOn)
                .Select(b => b.Bone)
                .ToArray();
            if (bones.Count == 0) bones = BoneGroups.AllBones;
            if (Clip?.Take.AnimationBundle.Body != null)
            {
                var runner = PoseExtractor.ExtractPoses(Clip, bones);
                // A null runner starts no task and shows no message.
                if (runner != null)
                {
                    Project.Layout.StartTask(runner);
                }
            }
            else
            {
                UI.Notification("Cannot extract on clip without mocap.");
            }
        }

        private void ExtractScenePose()
        {
            // The array is sized for one command per region value from Body to
            // Face, indexed by the enum value. This assumes those values run from 0 to
            // 3.
            var commands = new IUndoableAction[4];
            for (var i = SalientRegion.Body; i <= SalientRegion.Face; ++i)
            {
                // Each command gets a new list built from the region's current poses and a new
                // empty list, and the four run as one CommandSequence so a single undo reverts
                // them together.
                commands[(int)i] = new ApplyPosesCommand(
                    Clip,
                    i,
                    Clip.SalientBundle[i].Poses.ToList(),
                    new List<PoseKeyframe>()
                );
            }
            UndoHistory.RunCommand(new CommandSequence(commands));
        }

        /// <summary>
        /// Turning the toggle on commits the filter's settings and turning it off undoes them; isOn
        /// already holds the new value when the listener runs.
        /// </summary>
        private void ToggleDccConnectionOnValueChanged(bool isOn)
        {
            if (ToggleDccConnection.isOn)
            {
                _filter.CommitSettings();
                return;
            }
            _filter.UndoSettings();
        }

        private void ToggleCurveFittingOnValueChanged(bool value)
        {
            // With no selected clip the new value is dropped.
            if (Clip != null) Clip.IsCurveFittingEnabled = value;
        }

        private void SyncCurveFittingToggle()
        {
            // SetIsOnWithoutNotify keeps the sync from firing ToggleCurveFittingOnValueChanged and
            // writing the value straight back to the clip.
            if (Clip != null) ToggleCurveFitting.SetIsOnWithoutNotify(Clip.IsCurveFittingEnabled);
        }

        private void SyncDccConnectionToggle()
        {
            if (_filter != null)
            {
                // Likewise avoids calling CommitSettings or UndoSettings when only mirroring the
                // filter's previewing state.
                ToggleDccConnection.SetIsOnWithoutNotify(_filter.Previewing);
            }
        }

        private void Tab_OnDccConnectionChange()
        {
            if (_filter != null)
            {
                // Copy and preview controls are usable only while connected; the tooltips are
                // enabled only when disconnected, and each one reads "Not Connected".
                BtnCopyClip.interactable = _filter.Connected;
                ToggleDccConnection.interactable = _filter.Connected;
                DccIntegrationLabel.GetComponent<TextMeshProUGUI>().text =
                    _filter.Connected ? "DCC Integration" : "DCC Integration (Not Connected)"
                    ;
                foreach (var tooltip in OnHoverTooltips)
                {
                    tooltip.enabled = !_filter.Connected;
                    tooltip.tooltipText = "Not Connected";
                }
            }
        }
    }
}
