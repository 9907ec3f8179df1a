/*
 * Builds the transport strip for one take: a scrub slider stacked above a centred row of buttons,
 * two toggles and a bare hotkey, on a near-black background. The slider shows playback time as a
 * 0–1 fraction of the take's bundle length and marks In and Out as fractions too. Every row
 * control except the two framed panels and the two insert buttons carries a condition that the
 * project is in timeline mode. The slider and both toggles switch the project into that mode
 * before acting.
 */
using System;
using Brilemex.Components;
using UnityEngine;

namespace Brilemex.Panels;

public sealed class TransportPanelBuilder
{
    /// <summary>
    /// highlightGetter reaches only the slider; the outer stack has no gap, and its 30 horizontal
    /// and 5 vertical padding are applied after construction.
    /// </summary>
    public static IPanelBuilder Build(CurrentProject currentProject, TakePlayback playback, PlayableTake take, Func<bool>? highlightGetter)
    {
        // The slider getter divides the playback position by the bundle's length in seconds, so a
        // 10 s bundle at 2.5 s gives 0.25; a zero BundleFrame yields 0 rather than dividing by
        // zero. In and Out are frame counts divided by BundleFrame, or null when unset.
        return new VerticalStackBuilder(() => new IPanelBuilder[]
            {
                new SliderElement(
                    () => take.BundleFrame == 0 ? 0f : playback.Position / take.Playable.FramesToSeconds(take.BundleFrame),
                    (v) =>
                    {
                        // Setting the mode before seeking means any drag of the slider puts the
                        // project into the state the row's controls are conditioned on.
                        currentProject.ActiveTake = BrilemexProject.Mode.Timeline;
                        // Inverse of the getter: 0.25 on a 10 s bundle seeks to 2.5 s.
                        playback.SetPosition(v * take.Playable.FramesToSeconds(take.BundleFrame));
                    },
                    null,
                    highlightGetter,
                    () => take.In == null ? null : ((float)take.In) / take.BundleFrame,
                    () => take.Out == null ? null : ((float)take.Out) / take.BundleFrame,
                    true
                ),
                new HorizontalStackPanel(() => new IPanelBuilder[]
                {
                    new ButtonPanel("StepPrevious", "Previous", playback.SelectPreviousClip, InputHandlers.hkPreviousClip, null, () => currentProject.ActiveTake == BrilemexProject.Mode.Timeline),
                    new ButtonPanel("StepBackward", "Previous Frame", playback.SeekToEnd, InputHandlers.hkPreviousFrame, null, () => currentProject.ActiveTake == BrilemexProject.Mode.Timeline),
                    new TogglePanel("Pause", "Pause", "Play", "Play", () => take.ShouldPlay, (v) =>
                    {
                        // Like the slider, toggling play first claims timeline mode, then stores
                        // the new state on the take.
                        currentProject.ActiveTake = BrilemexProject.Mode.Timeline;
                        take.ShouldPlay = v;
                    }, InputHandlers.hkTogglePlayback, null, () => currentProject.ActiveTake == BrilemexProject.Mode.Timeline),
                    new ButtonPanel("StepForward", "Next Frame", playback.SeekToStart, InputHandlers.hkNextFrame, null, () => currentProject.ActiveTake == BrilemexProject.Mode.Timeline),
                    new ButtonPanel("StepNext", "Next", playback.SelectNextClip, InputHandlers.hkNextClip, null, () => currentProject.ActiveTake == BrilemexProject.Mode.Timeline),
                    new FramedPanel(null, 10f, 0f, TextAnchor.MiddleCenter, null, null),
                    new ButtonPanel("InSet", "Set In Marker", playback.PlayRange, InputHandlers.hkSetIn, null, () => currentProject.ActiveTake == BrilemexProject.Mode.Timeline),
                    new ButtonPanel("InClear", "Clear In Marker", playback.PlayClip, InputHandlers.hkClearIn, null, () => currentProject.ActiveTake == BrilemexProject.Mode.Timeline),
                    new ButtonPanel("OutSet", "Set Out Marker", playback.PlayClipLooping, InputHandlers.hkSetOut, null, () => currentProject.ActiveTake == BrilemexProject.Mode.Timeline),
                    new ButtonPanel("OutClear", "Clear Out Marker", playback.PlayClipOnce, InputHandlers.hkClearOut, null, () => currentProject.ActiveTake == BrilemexProject.Mode.Timeline),
                    new HotkeyPanel(InputHandlers.hkClearInAndOut, playback.PlayFullClip, () => currentProject.ActiveTake == BrilemexProject.Mode.Timeline),
                    new TogglePanel("LoopInverted", "Disable Loop", "Loop", "Enable Loop", () => take.Loop, (v) =>
                    {
                        // Same order as the play toggle, so changing Loop also leaves the project
                        // in timeline mode.
                        currentProject.ActiveTake = BrilemexProject.Mode.Timeline;
                        take.Loop = v;
                    }, InputHandlers.hkToggleLooping, null, () => currentProject.ActiveTake == BrilemexProject.Mode.Timeline),
                    new FramedPanel(null, 10f, 0f, TextAnchor.MiddleCenter, null, null),
                    new ButtonPanel("InsertNormal", "Insert", playback.Play, null, null, null),
                    new ButtonPanel("InsertRipple", "Ripple Insert", playback.PlayReversed, null, null, null)
                }, TextAnchor.MiddleCenter, 10f, null).WithPadding(0)
            }, TextAnchor.UpperCenter, 0f, new Color32(21, 21, 21, 255)
        ).SetHorizontalPadding(30).SetVerticalPadding(5);
    }
}
