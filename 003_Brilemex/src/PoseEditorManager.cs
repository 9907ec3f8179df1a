#nullable enable
using System.Linq;

using JetBrains.Annotations;
using UnityEngine;

using Brilemex.Serialization;

namespace Brilemex
{
 // This is a MonoBehavior used to manage a the different behaviors and interactions
 // for the Pose Editing IK Manager
 public sealed class PoseEditorManager: MonoBehaviour
 {
  [SerializeField] PoseEditingInputHandler _poseEditingInputHandler;

  [SerializeField] PoseEditor _poseEditor; // The pose editorv

  [SerializeField] GameObject _debugConstraints;

  bool _isActive = false;
  PoseWriter? _poseWriter;
  CurrentProject? _currProject;
  SalientPose? _currPose;
  Brilemex? _brilemex;
  PoseTarget? _activeBrilemex;

  [CanBeNull]
  public PoseTarget? ActiveBrilemex
  {
   get { return _activeBrilemex; }
  set { _activeBrilemex = value; }
 }

 CurrentProject Project => _currProject ??= FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);

  // Prepares a pose writer at the frame of the current pose
  public void RefreshPoseCache()
  {
   if (ActiveBrilemex == null || _currPose == null)
    return;

   // Pose frames are converted back to time so the writer samples the rig at that pose.
   float time = ActiveBrilemex.FrameTiming.FrameToTime(_currPose.Frame);
   _poseWriter = ActiveBrilemex.IkManager?.CurrentPoseTarget?.CreatePoseWriter(ActiveBrilemex, time, true, true);
  }

  // Writes the current pose through the prepared pose writer
  public void ApplySelectedPose()
  {
   if(_poseWriter != null)
   {
    ActiveBrilemex?.WritePose(_poseWriter, _currPose, _poseEditor.RigAnimator);
   }
  }

  // Re-applies every pose of the region and rebuilds the editor controls
  public void RefreshAllPoses()
  {
   // With no active brilemex this loops over nothing but still rebuilds the controls.
   foreach (var pose in ActiveBrilemex?.Regions[SalientRegion.FullBody].Poses ?? Enumerable.Empty<SalientPose>())
   {
    ActiveBrilemex?.AddPose(pose, _poseEditor.RigAnimator);
   }

   _poseEditor.InitializeControls();
  }

  // Re-applies the current pose and rebuilds the editor controls
  public void ReselectPose()
  {
   if (_currPose == null)
    return;

   ActiveBrilemex?.AddPose(_currPose, _poseEditor.RigAnimator);
   _poseEditor.InitializeControls();
  }

  // Finds the pose at the current frame and decides whether editing is active
  void AddCurrentPose()
  {
    if(_poseEditor is null)
      return;

    // Poses are only edited while the timeline is stopped and exactly one clip exists, so playback
    // or several clips clear the current pose and hide the controls.
    if(Project.Timeline.IsPlaying || Project.AnimationClips.Count != 1)
    {
     DisableVisuals();
     _currPose = null;
     return;
    }

    // This assumes a brilemex was assigned by OnEnable or OnClipChanged before the timeline
    // fires.
    var region = ActiveBrilemex!.ActiveClipGroup;

    // A region that is not editable or hides salient poses turns editing off but keeps the
    // previous current pose.
    if(region != null && (!region.IsEditable || !region.ShowSalientPoses))
    {
     _isActive = false;
     return;
    }

    // Timeline frames are absolute, so the brilemex start frame is subtracted to compare with
    // pose frames. For example, timeline frame 130 with start frame 100 matches a pose at frame
    // 30.
    var currFrame = ActiveBrilemex.FrameTiming.TimeToFrame(Project.Timeline.CurrentTime) - ActiveBrilemex.StartFrame;
    this._currPose = ActiveBrilemex.Regions[SalientRegion.FullBody].Poses.FirstOrDefault(p => p.Frame == currFrame);
    // Editing is active only when a key pose sits exactly on the current frame.
    _isActive = _currPose != null;
  }

  void Awake()
  {
   // With the editor turned off the object deactivates itself here, before OnEnable subscribes to
   // anything.
   if(!ModelRegistry.EnableBrilemexEditor)
   {
    gameObject.SetActive(false);
    _poseEditingInputHandler.enabled = false;
    _debugConstraints.SetActive(false);
   }
  }

  void OnTimelineChanged()
  {
   AddCurrentPose();
   UpdateVisuals();
   _poseEditor.InitializeControls();
  }

  void OnDisable()
  {
   // Marking editing inactive first lets UpdateVisuals hide the editor and input handler before
   // the handlers are removed.
   _isActive = false;
   UpdateVisuals();
   if(ActiveBrilemex != null)
    ActiveBrilemex.BrilemexChanged -= OnBrilemexChanged;
   Project.SelectedClipsChanged -= OnClipChanged;
   Project.ProjectChanged -= OnProjectChanged;
   Project.Timeline.RebuildRequested -= OnClipChanged;
   Project.Timeline.TimeChanged.RemoveListener(OnTimelineChanged);
   Project.Timeline.PlaybackStarted.RemoveListener(DisableVisuals);
   Project.Timeline.PlaybackStopped.RemoveListener(OnTimelineChanged);

   _poseEditingInputHandler.OnDragWithTarget -= _poseEditor.SyncPoseToSolver;
  }

  void OnEnable()
  {
   if(_currProject is null)
   {
    _currProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
   }

   // Only the first animation clip is treated as the pose target.
   if(_currProject?.AnimationClips.Count > 0)
   {
    ActiveBrilemex = _currProject.AnimationClips[0];
   }

   // The rig is synced before handlers are attached so early callbacks see the right target.
   OnPoseTargetChanged();

   if(ActiveBrilemex != null)
    ActiveBrilemex.BrilemexChanged += OnBrilemexChanged;
   Project.SelectedClipsChanged += OnClipChanged;
   Project.ProjectChanged += OnProjectChanged;
   Project.Timeline.RebuildRequested += OnClipChanged;
   Project.Timeline.TimeChanged.AddListener(OnTimelineChanged);
   Project.Timeline.PlaybackStarted.AddListener(DisableVisuals);
   Project.Timeline.PlaybackStopped.AddListener(OnTimelineChanged);

   _poseEditingInputHandler.OnDragWithTarget += _poseEditor.SyncPoseToSolver;
  }

  void OnBrilemexChanged()
  {
   OnPoseTargetChanged();
  }

  void DisableVisuals()
  {
   _isActive = false;
   UpdateVisuals();
  }

  void OnProjectChanged()
  {
   // Make sure to hook onto new project
   if(ActiveBrilemex != null)
    ActiveBrilemex.BrilemexChanged += OnBrilemexChanged;
   OnClipChanged();
  }

  void OnClipChanged()
  {
   if(Project.AnimationClips.Count <= 0)
    return;
   ActiveBrilemex = Project.AnimationClips[0];
   OnPoseTargetChanged();
   AddCurrentPose();
   UpdateVisuals();
  }

  void UpdateVisuals()
  {
   // Components are toggled only when the state changes, so repeated calls do not re-enable the
   // input handler or debug constraints.
   if(_poseEditor.gameObject.activeSelf != _isActive)
   {
    _poseEditor.gameObject.SetActive(_isActive);
    if(_poseEditingInputHandler)
    {
     _poseEditingInputHandler.enabled = _isActive;
    }
    if(_debugConstraints)
    {
     _debugConstraints.SetActive(_isActive);
    }
   }
  }

  private void Start()
  {
   _poseEditor.gameObject.SetActive(false);
   _poseEditingInputHandler.enabled = false;
   _debugConstraints.SetActive(false);
  }

  private void Update()
  {
   if (ActiveBrilemex == null)
    return;

   // Once we've finished a drag, record the change
   if (_currPose != null && _poseEditingInputHandler.DragEnded)
   {
    ActiveBrilemex?.InvokeBrilemexChanged(_currPose, _poseEditor.RigAnimator);
    _poseEditingInputHandler.DragEnded = false;
   }
  }

  void OnPoseTargetChanged()
  {
   if(ActiveBrilemex?.IkManager?.CurrentPoseTarget != null && _poseEditor.Rig != ActiveBrilemex.IkManager.CurrentPoseTarget)
    _poseEditor.Rig = ActiveBrilemex.IkManager.CurrentPoseTarget;
  }
 }
}
