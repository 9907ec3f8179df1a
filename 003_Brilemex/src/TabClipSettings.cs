/*
 * Shows and edits the settings of the first selected clip. A Reaction made in Start with
 * onCurrentClipChanged refills the controls from the clip: the move-to dropdown, which controls
 * are visible given what the take's animation bundle holds, and the toggle states, all set without
 * firing listeners. The control handlers write back into the clip's recording settings, or run
 * undoable commands or a lip sync task. Each handler does nothing when no clip is selected.
 * Listeners are attached in Start, and the reaction is disposed in OnDestroy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Brilemex.Serialization;
using TMPro;

namespace Brilemex
{
    public sealed class TabClipSettings : Tab
    {
        [SerializeField] private Toggle loop;
        [SerializeField] private BoneSelectionVisualization humanoidBoneSelection;
        [SerializeField] private Button unhideAll;
        [SerializeField] private Button calibrateFaceExpression;
        [SerializeField] private TMP_Dropdown moveTo;
        [SerializeField] private Toggle handGesture;
        [SerializeField] private Toggle mouthShape;

        private CurrentProject currentProject;
        private CurrentProject CurrentProject
        {
            // The lookup includes inactive objects and caches the result; while nothing is found,
            // the cache stays null and the search runs again on each access.
            get { return currentProject ?? (currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include)); }
        }
        /// <summary>
        /// Only the first selected clip is edited; this is null when the selection is empty, which
        /// is why every handler checks it first.
        /// </summary>
        private RuntimeClip Clip => CurrentProject.ProjectData.SelectedClips.FirstOrDefault();

        /// <summary>
        /// Keeps the reactions made in Start so OnDestroy can dispose them.
        /// </summary>
        private readonly List<Reaction> disposables = new List<Reaction>();

        private void Start()
        {
            disposables.Add(new Reaction(onCurrentClipChanged, null, null));

            moveTo.onValueChanged.AddListener(moveToOnValueChanged);
            handGesture.onValueChanged.AddListener(handGestureOnValueChanged);
            // Each bone binding reports its own toggle, and the group's Changed event resyncs all
            // bones at once.
            foreach (var binding in humanoidBoneSelection.SelectedBones)
                binding.SelectionChanged.AddListener(boneSelectionOnValueChanged);
            humanoidBoneSelection.Changed.AddListener(boneSelectionOnChanged);
            loop.onValueChanged.AddListener(loopOnValueChanged);
            mouthShape.onValueChanged.AddListener(mouthShapeOnValueChanged);
            unhideAll.onClick.AddListener(unhideAllOnClick);
            calibrateFaceExpression.onClick.AddListener(calibrateFaceExpressionOnClick);
        }

        private void OnDestroy()
        {
            foreach (var disposable in disposables) disposable.Dispose();
            disposables.Clear();
        }

        private void onCurrentClipChanged()
        {
            if (Clip == null) return;
            moveTo.ClearOptions();
            var entries = new List<string>();
            // Stays 0 when the clip's avatar is not in the list; for three entries with the avatar
            // at index 2 it ends as 2.
            int value = 0;
            for (int i = 0; i < CurrentProject.ProjectData.Brilemexs.Count; i++)
            {
                Brilemex order = CurrentProject.ProjectData.Brilemexs[i];
                entries.Add(order.UserName);
                if (order == Clip.Avatar) value = i;
            }
            moveTo.AddOptions(entries);
            // Without notify, so refreshing the list does not call moveToOnValueChanged and
            // reassign the avatar.
            moveTo.SetValueWithoutNotify(value);
            unhideAll.gameObject.SetActive(Clip.NeighborClips.Count != 0);
            humanoidBoneSelection.gameObject.SetActive(Clip.Take.AnimationBundle.Body != null);
            // With no Face, the comparison is against null and yields false, hiding the toggle.
            handGesture.gameObject.SetActive(Clip.Take.AnimationBundle.Face?.BlendShapes.Count > 0);
            var animation = Clip.Take.AnimationBundle;
            // The loop toggle appears only for bundles with audio and no video.
            loop.gameObject.SetActive(animation != null && animation.Audio != null && animation.Video == null);
            // Where lip sync is supported, any take with video or audio offers the toggle;
            // otherwise it appears only if LipSync data already exists.
            mouthShape.gameObject.SetActive(LipSync.IsSupported
                ? Clip.Take.AnimationBundle.Video != null || Clip.Take.AnimationBundle.Audio != null
                : Clip.Take.AnimationBundle.LipSync != null);
            foreach (var binding in humanoidBoneSelection.SelectedBones)
                binding.Toggle.SetIsOnWithoutNotify(Clip.RecordingSettings.HumanBoneFlags[(int)binding.Bone]);
            loop.SetIsOnWithoutNotify(Clip.RecordingSettings.Audio);
            handGesture.SetIsOnWithoutNotify(Clip.RecordingSettings.Face);
            // The state reflects whether LipSync data exists, not a stored setting.
            mouthShape.SetIsOnWithoutNotify(Clip.Take.AnimationBundle.LipSync != null);
        }
        private void moveToOnValueChanged(int a)
        {
            if (Clip == null) return;
            // The dropdown index matches the order of Brilemexs as listed in
            // onCurrentClipChanged.
            Clip.Avatar = CurrentProject.ProjectData.Brilemexs[a];
        }
        private void handGestureOnValueChanged(bool a)
        {
            if (Clip == null) return;
            Clip.RecordingSettings.Face = handGesture.isOn;
        }
        private void boneSelectionOnValueChanged(BoneSelection bone, bool a)
        {
            if (Clip == null) return;
            Clip.RecordingSettings.HumanBoneFlags[(int)bone.Bone] = a;
        }
        private void boneSelectionOnChanged()
        {
            foreach (var binding in humanoidBoneSelection.SelectedBones)
            {
                if (Clip == null) continue;
                Clip.RecordingSettings.HumanBoneFlags[(int)binding.Bone] = binding.Toggle.isOn;
            }
        }
        private void loopOnValueChanged(bool a)
        {
            if (Clip == null) return;
            Clip.RecordingSettings.Audio = loop.isOn;
        }
        private void mouthShapeOnValueChanged(bool a)
        {
            if (Clip == null) return;
            // Switching on does not keep the toggle on: it is reset to off and a lip sync task is
            // started; refreshes show it on once the take has LipSync data.
            if (mouthShape.isOn)
            {
                mouthShape.SetIsOnWithoutNotify(false);
                CurrentProject.Layout.StartTask(LipSync.CreateLipSyncOperation(Clip.Take));
                return;
            }
            // Switching off removes the data through an undoable command.
            UndoHistory.RunCommand(new ClearTargetCommand(Clip.Take));
        }
        private void unhideAllOnClick()
        {
            if (Clip == null) return;
            UndoHistory.RunCommand(ClipGroupCommand.FromClip(Clip));
        }
        private void calibrateFaceExpressionOnClick()
        {
            if (Clip == null) return;
            var anim = Clip.Take.AnimationBundle.Face;
            if (anim == null)
            {
                UI.Notification("Selected clip has no facial animation.");
                return;
            }
            var timelinePlayback = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include).Timeline;
            // Walks every blend shape value below BlendShapeTables.Count and skips those without a
            // curve.
            for (var shape = default(FaceBlendShape); (int)shape < BlendShapeTables.Count; shape++)
            {
                if (!anim.BlendShapes.TryGetValue(shape, out var curve)) continue;
                // Converts timeline time to clip time: a timeline at 12.5 s with a clip beginning
                // at 10 s samples the curve at 2.5 s.
                var t = timelinePlayback.CurrentTime - Clip.BeginSeconds;
                Clip.RestingFaceBlendShapes[(int)shape] = curve.Evaluate(t);
            }
            UI.Notification("Resting face has been calibrated to the current pose.");
            timelinePlayback.SeekCurrentNoAdvance();
        }
    }
}
