/*
 * Drives the pose-reduction tab of a Unity UI, and its work takes three routes. Extracting salient
 * poses from the selected clip's leading bones opens a popup. Clearing salient poses runs pose
 * commands. Baking key and breakdown frames sends them to a connected DCC session. OnEnable takes
 * the playback and editor link from the project and subscribes to connection and preview events,
 * which OnDisable removes, and Update reads that link. The send work runs as a coroutine whose
 * handle blocks a second start until the routine clears it. Clip aligns cleared before baking are
 * restored on each exit that follows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brilemex.Dcc;
using Brilemex.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Brilemex
{
	/// <summary>
	/// The pose reduction tab; Deals with generating salient poses from a clip and showing them in a popup menu.
	/// Also deals with the communication with the DCC.
	/// </summary>
	public sealed class TabPoseReduction : Tab
	{
		/// <summary>
		/// Bone buttons whose toggles choose the leading bones for extraction; Start sets their
		/// state from AnimatorParameter.EnabledLeadingBones.
		/// </summary>
		[SerializeField] private BoneSelectionVisualization boneSelectionVisualization;
		[SerializeField] private Button sendBakedToDccButton;
		[SerializeField] private GameObject dccIntegrationText;
		[SerializeField] private Button extractLeadingSalientPosesButton;
		[SerializeField] private Button clearSalientPosesButton;
		[SerializeField] private OnHoverPrefabTooltip[] dccIntegrationTooltips;
		[FormerlySerializedAs("previewTimelineInDcc")] [SerializeField]
		private Toggle previewTimelineInDccToggle;
		[SerializeField] private Slider generationProgressSlider;
		/// <summary>
		/// Taken from the current project in OnEnable only while still null, so later enable cycles
		/// reuse the same link.
		/// </summary>
		private DccConnection _editorLink;
		/// <summary>
		/// Non-null while a send coroutine runs; SendBakedToDcc and Clean_SendFramesToDcc start no
		/// new one while it is set, and the routine sets it back to null on each of its exits.
		/// </summary>
		private Coroutine _generatePoseDataTimelineCoroutine;
		private TimelinePlayback _playback;
		/// <summary>
        /// The currently selected clip.
        /// </summary>
        public PoseTarget Clip { get; set; }
        /// <summary>
        /// Looked up with FindAnyObjectByType on every access, inactive objects included, so each
        /// use searches the scene again.
        /// </summary>
        private static CurrentProject CurrentProject => FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);

        /// <summary>
        /// Keeps the toggle in step with the link each frame without firing its listener, so the
        /// link is not told to enter or leave commandlet mode again.
        /// </summary>
        public void Update()
        {
	        if (previewTimelineInDccToggle.isOn != _editorLink.IsPreviewing)
	        {
		        previewTimelineInDccToggle.SetIsOnWithoutNotify(_editorLink.IsPreviewing);
	        }
        }

        /// <summary>
        /// A button ends up on only if its bone is listed in AnimatorParameter.EnabledLeadingBones;
        /// all others are switched off.
        /// </summary>
        private static void ApplyClusterSettings(BoneSelectionVisualization clusterButtons)
        {
	        foreach (var clusterButton in clusterButtons.Buttons)
	        {
		        clusterButton.Toggle.isOn = AnimatorParameter.EnabledLeadingBones.Contains(clusterButton.LeadingBone);
	        }
        }

        private void ExtractLeadingSalientPoses()
        {
	        // Get the leading salient bones.
	        IReadOnlyList<HumanBodyBones> leadingBones = boneSelectionVisualization.Buttons.Where(b => b.Toggle.isOn)
		        .Select(b => b.LeadingBone)
		        .ToArray();
	        // With no toggle on, the default leading bones are used, so extraction never gets an
	        // empty bone list.
	        if (leadingBones.Count == 0)
	        {
		        leadingBones = AnimatorParameter.DefaultLeadingBones;
	        }

	        /* Warn the user if they haven't cleaned the clip first. */
	        if (Clip.Processors.Clean.KeyFrames.Count == 0)
	        {
		        // For an uncleaned clip the extraction runs only if the user picks "Extract
		        // Anyway"; the cancel action is null, so cancelling does nothing.
		        CurrentProject.Confirm("Extract Without Clean?",
			        "The motion has not been cleaned. Use the highlighted button to clean motion between in and out.",
			        "Extract Anyway", () =>
			        {
				        var clipSerialized = DataExtraction.ExtractSalientPoses(Clip, leadingBones);
				        // A null result from extraction means no popup opens.
				        if (clipSerialized == null) return;
				        CurrentProject.SalientPosePopup.Open(clipSerialized);
			        }, "Cancel", null, CurrentProject.panels.extractPosesTabContent.okButton
				        .GetComponent<RectTransform>());
	        }
	        else
	        {
		        var clipSerialized = DataExtraction.ExtractSalientPoses(Clip, leadingBones);
		        if (clipSerialized == null) return;
		        CurrentProject.SalientPosePopup.Open(clipSerialized);
	        }
        }

        private void OnDisable()
        {
	        _editorLink.ConnectionEstablished -= UpdateDccIntegrationTextAndButtons;
	        _editorLink.ConnectionLost -= UpdateDccIntegrationTextAndButtons;
	        _editorLink.IsPreviewingChanged -= OnEditorLinkIsPreviewingChanged;
        }

        private void OnEnable()
        {
	        if (_playback == null)
	        {
		        _playback = CurrentProject.timelinePlayback;
	        }

	        if (_editorLink == null)
	        {
		        _editorLink = CurrentProject.editorLink;
	        }

	        // Subscribed here rather than in Start so that re-enabling the tab re-attaches the
	        // handlers OnDisable removed.
	        _editorLink.ConnectionEstablished += UpdateDccIntegrationTextAndButtons;
	        _editorLink.ConnectionLost += UpdateDccIntegrationTextAndButtons;
	        _editorLink.IsPreviewingChanged += OnEditorLinkIsPreviewingChanged;
	        
	        // Setting without notify keeps OnPreviewTimelineInDccToggleValueChanged from firing
	        // just because the tab was enabled.
	        previewTimelineInDccToggle.SetIsOnWithoutNotify(_editorLink.IsPreviewing);
	        UpdateDccIntegrationTextAndButtons();
	        OnEditorLinkIsPreviewingChanged();
        }
        private void ClearSalientPoses()
        {
	        // Each slot is indexed by the region's int value; every region from Upper through
	        // Lower gets a SalientPoseData pairing its current pose list with an empty one, and
	        // the commands go into one Execute call.
	        var salientPoseTimelines = new UndoableCommand[4];
	        for (var region = SalientRegion.Upper; region <= SalientRegion.Lower; region++)
	        {
		        salientPoseTimelines[(int) region] =
			        new SalientPoseData(Clip, region,
				        Clip.Sections[region].PoseData.ToList(), new List<SalientPose>());
	        }

	        PoseCommands.Execute(new SaveTimelineChangesActionDeserializer(salientPoseTimelines));
        }

        private IEnumerator SendBakedFramesToDccRoutine()
        {
	        // One frame passes first so that the handle is set before any exit clears it.
	        yield return null;
	        // Each early exit clears the handle so the send can be started again.
	        if (Clip.Rig == null)
	        {
		        UI.Notification("The selected clip does not have rig attached.");
		        _generatePoseDataTimelineCoroutine = null;
		        yield break;
	        }
	        // Session is null when no DCC is connected; that is checked after the export options
	        // are read.
	        var eventData = Clip.Rig.Project.EditorLink.Client.Session;
	        var exportOptions = Clip.Rig.Project.EditorLink.ExportOptions;
	        if (eventData == null)
	        {
		        UI.Notification("Not connected to a DCC.");
		        _generatePoseDataTimelineCoroutine = null;
		        yield break;
	        }
	        if (Clip.CountKeyAndBreakdownFrames() == 0)
	        {
		        UI.Notification("The selected clip does not have any key or breakdown frames.");
		        _generatePoseDataTimelineCoroutine = null;
		        yield break;
	        }
	        // The span is MotionIn..MotionOut, narrowed to the timeline window where the window
	        // lies inside it; e.g. motion 10..200 and window 50..120 give 50..120, a span of 70
	        // frames, which the time source turns into the pad duration.
	        var motionInOutStart = Clip.MotionIn;
	        if (_playback?.CurrentTimelineWindow.Start > motionInOutStart)
		        motionInOutStart = _playback.CurrentTimelineWindow.Start.Value;
	        var motionInOutEnd = Clip.MotionOut;
	        if (_playback?.CurrentTimelineWindow.End < motionInOutEnd)
		        motionInOutEnd = _playback.CurrentTimelineWindow.End.Value;
	        var pad = TimeSpan.FromSeconds(_playback.TimeSource.FramesToSeconds(motionInOutEnd - motionInOutStart));
	        // If the aligns are not cleared the routine stops before sending anything, and there
	        // is nothing to restore.
	        if (!TabClips.ClearIfClipAlignsAreIncludedInSelection(CurrentProject, pad))
	        {
		        _generatePoseDataTimelineCoroutine = null;
		        yield break;
	        }
	        // The progress status is disposed when this block is left, including through yield
	        // break.
	        using (var status = AppEvents.BeginProgress(null, null))
	        {
		        yield return null;
		        try
		        {
			        // The frame rate is rounded to the nearest integer, e.g. 29.97 becomes 30; a
			        // DccException here restores the aligns and ends the routine.
			        eventData.SetFrameRate((int) Math.Round(Clip.FrameRate.AsDouble()));
		        }
		        catch (DccException)
		        {
			        UI.Notification("Failed to send to DCC.");
			        TabClips.RestoreClipAligns(CurrentProject, pad);
			        _generatePoseDataTimelineCoroutine = null;
			        yield break;
		        }
		        yield return null;
		        var totalFrameCount = Clip.CountKeyAndBreakdownFrames();
		        var frameCountSoFar = 0;
		        var bakedFrames = new List<DccBaker.BakedFrame>();
		        var bakeBuffer = new BakeBuffer(BakeChannels.All, exportOptions.Channels);
		        foreach (var section in Clip.Sections)
		        {
			        // Each section's bake is stepped by hand instead of with foreach because C#
			        // forbids yield return inside a try that has a catch, so only MoveNext sits in
			        // the try and the frame yield follows it.
			        using (var sectionBake = DccBaker.BakeSection(Clip, Clip.Skeleton, Clip.Recentering, section,
				               bakeBuffer, bakedFrames).GetEnumerator())
			        {
				        while (true)
				        {
					        bool baking;
					        try
					        {
						        baking = sectionBake.MoveNext();
					        }
					        catch (DccException)
					        {
						        UI.Notification("Failed to send to DCC.");
						        TabClips.RestoreClipAligns(CurrentProject, pad);
						        _generatePoseDataTimelineCoroutine = null;
						        yield break;
					        }
					        if (!baking) break;
					        status.Report((frameCountSoFar + sectionBake.Current) / totalFrameCount * 0.95f);
					        yield return null;
				        }
				        frameCountSoFar++;
			        }
		        }
		        // With an empty buffer nothing is sent, yet "Sent to DCC." is still shown.
		        if (!bakeBuffer.IsEmpty())
		        {
			        try
			        {
				        eventData.SendBake(exportOptions, Clip.Character, bakeBuffer);
			        }
			        catch (DccException e)
			        {
				        UI.Notification("Failed to send to DCC.");
				        // Unlike the other failure exits, this one also logs the exception.
				        Debug.LogException(e);
				        TabClips.RestoreClipAligns(CurrentProject, pad);
				        _generatePoseDataTimelineCoroutine = null;
				        yield break;
			        }
		        }
		        UI.Notification("Sent to DCC.");
		        _generatePoseDataTimelineCoroutine = null;
		        // The aligns are restored here after a successful send and in each failure exit above.
		        TabClips.RestoreClipAligns(CurrentProject, pad);
	        }
        }

        private void Start()
        {
	        extractLeadingSalientPosesButton.onClick.AddListener(ExtractLeadingSalientPoses);
	        clearSalientPosesButton.onClick.AddListener(ClearSalientPoses);
	        sendBakedToDccButton.onClick.AddListener(SendBakedToDcc);
	        previewTimelineInDccToggle.onValueChanged.AddListener(OnPreviewTimelineInDccToggleValueChanged);
	        // The progress slider starts hidden.
	        generationProgressSlider.gameObject.SetActive(false);
	        UpdateDccIntegrationTextAndButtons();
	        ApplyClusterSettings(boneSelectionVisualization);

	        // Project activation changes re-run the DCC control update.
	        CurrentProject.activation.Changed += OnActivationChanged;
        }

        private void UpdateDccIntegrationTextAndButtons()
        {
	        // A null reason means the DCC controls are enabled; the tooltips are enabled only when
	        // a reason exists and show that reason as their text.
	        var disabledReason = default(String);
	        if (_editorLink.Client.Session == null)
	        {
		        disabledReason = "Not Connected";
	        }
	        sendBakedToDccButton.interactable = disabledReason == null;
	        previewTimelineInDccToggle.interactable = disabledReason == null;
	        dccIntegrationText.GetComponent<TextMeshProUGUI>().text = disabledReason == null
		        ? "DCC Integration"
		        : "DCC Integration (" + disabledReason + ")";
	        foreach (var dccIntegrationTooltip in dccIntegrationTooltips)
	        {
		        dccIntegrationTooltip.enabled = disabledReason != null;
		        dccIntegrationTooltip.tooltipText = disabledReason;
	        }
        }

        private void OnEditorLinkIsPreviewingChanged()
        {
	        previewTimelineInDccToggle.SetIsOnWithoutNotify(_editorLink.IsPreviewing);
        }

        private void SendBakedToDcc()
        {
	        // With a null Clip nothing is sent.
	        if (Clip == null) return;
	        // An uncleaned clip needs confirmation first; confirming calls Clean_SendFramesToDcc,
	        // which applies the same running check before starting the routine.
	        if (Clip?.Processors.Clean.KeyFrames.Count == 0)
	        {
		        CurrentProject.Confirm("Copy Without Clean?",
			        "The motion has not been cleaned. Use the highlighted button to clean motion between in and out.",
			        "Copy Anyway", Clean_SendFramesToDcc, "Cancel", null, CurrentProject.panels.extractPosesTabContent.okButton
				        .GetComponent<RectTransform>());
	        }
	        else
	        {
		        if (_generatePoseDataTimelineCoroutine == null)
		        {
			        _generatePoseDataTimelineCoroutine = StartCoroutine(SendBakedFramesToDccRoutine());
		        }
	        }
        }

        private void Clean_SendFramesToDcc()
        {
	        if (_generatePoseDataTimelineCoroutine == null)
	        {
		        _generatePoseDataTimelineCoroutine = StartCoroutine(SendBakedFramesToDccRoutine());
	        }
        }

        private void OnPreviewTimelineInDccToggleValueChanged(bool b)
        {
	        // Reads the toggle's current state rather than the parameter: on re-enters commandlet
	        // mode, off exits it.
	        if (previewTimelineInDccToggle.isOn)
	        {
		        _editorLink.ReEnterCommandletMode();
	        }
	        else
	        {
		        _editorLink.ExitCommandletMode();
	        }
        }

        private void OnActivationChanged(Activation activation)
        {
	        UpdateDccIntegrationTextAndButtons();
        }
    }
}
