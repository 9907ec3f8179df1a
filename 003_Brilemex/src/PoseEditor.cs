/*
 * Places sphere handles on a humanoid rig's spine, head and limb bones, lets them be moved, and
 * writes their poses back into the rig. SetAvatar drives the lifecycle: it subscribes once to the
 * render-pipeline callback and calls SyncGizmosToAvatar, which moves the handles onto the bones
 * and records reference rotations. ApplyPose turns each handle's rotation change since those
 * references into bone rotations, passes the handle poses to the rig's ApplyPoseSnapshot, then
 * resets the references to the new pose. Smaller pole handles carry a line child whose far end is
 * re-aimed at its bone before each render, and Dispose removes the subscription and the handle
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace Brilemex {
  public sealed class PoseEditor : IDisposable {
    /// <summary>
    /// Each tuple is (upper, lower, end) of one limb; the sync loop reads only the lower bone,
    /// which gets a pole handle, and the end bone, which gets a posed handle.
    /// </summary>
    private static readonly IReadOnlyList<(HumanBodyBones, HumanBodyBones, HumanBodyBones)> LimbChains = new[] {
      (HumanBodyBones.LeftUpperArm, HumanBodyBones.LeftLowerArm, HumanBodyBones.LeftHand),
      (HumanBodyBones.RightUpperArm, HumanBodyBones.RightLowerArm, HumanBodyBones.RightHand),
      (HumanBodyBones.LeftUpperLeg, HumanBodyBones.LeftLowerLeg, HumanBodyBones.LeftFoot),
      (HumanBodyBones.RightUpperLeg, HumanBodyBones.RightLowerLeg, HumanBodyBones.RightFoot)
    };
    
    private static readonly int OutlineColorId = Shader.PropertyToID("_OutlineColor");

    private Vector3 _savedPosition;
    private Quaternion _savedRotation;

    private HumanoidIkRig _avatar;
    private bool _isSubscribed;

    /// <summary>
    /// Kept from the constructor; the outline callbacks capture the same list, so changes to it
    /// decide which handles draw a yellow outline.
    /// </summary>
    private readonly IList<HumanBodyBones> _selectedBones;

    /// <summary>
    /// Built once in the constructor, one entry per bone in BoneGroups.ExtremityBones. The sync and
    /// apply code index it directly, so every bone used there must be in that group or the lookup
    /// throws.
    /// </summary>
    public readonly Dictionary<HumanBodyBones, Gizmo> Gizmos = new();

    //InitialLocalRotations
    private readonly Dictionary<HumanBodyBones, Quaternion> _initialLocalRotations = new();
    //DeltaLocalRotations
    private readonly Dictionary<HumanBodyBones, Quaternion> _deltaLocalRotations = new();

    /// <summary>
    /// Only pole handles have a line; the bone is the one whose world position the line's far end
    /// tracks.
    /// </summary>
    private readonly List<(LineRenderer, HumanBodyBones)> _lines = new();

    /// <summary>
    /// World rotation of each posed bone at the last sync or apply; a handle's rotation change is
    /// measured against this.
    /// </summary>
    private readonly Dictionary<HumanBodyBones, Quaternion> _referenceRotations = new();
    private readonly List<Reaction> _reactions = new();

    public PoseEditor(IList<HumanBodyBones> selectedBones) {
      _selectedBones = selectedBones;
      foreach (var bone in BoneGroups.ExtremityBones) {
        var isFixed = BoneGroups.ShinsAndForearms.Contains(bone);
        //Create Gizmo for each bone
        var o = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        o.name = $"PoseEditing{bone}";
        // Material slot 0 is the fill and slot 1 the outline whose color the callback below
        // changes.
        o.layer = 3;
        var renderer = o.GetComponent<MeshRenderer>();
        renderer.materials = new[] {
          isFixed
            ? Resources.Load<Material>("Materials/PoleSphereMaterial")
            : Resources.Load<Material>("Materials/TargetPrefabMaterial"),
          Resources.Load<Material>("Materials/TargetOutline")
        };
        renderer.shadowCastingMode = ShadowCastingMode.Off;
        o.transform.localScale = (isFixed ? 0.03f : 0.06f) * Vector3.one;
        var gizmo = o.AddComponent<Gizmo>();
        Gizmos[bone] = gizmo;
        // Handles stay hidden until SyncGizmosToAvatar has placed them on a rig.
        o.SetActive(false); 
        _reactions.Add(new Reaction(() => {
          // Yellow marks a bone in the selected list, black any other.
          renderer.materials[1].SetColor(OutlineColorId, selectedBones.Contains(bone) ? Color.yellow : Color.black);
        }));
        if (isFixed) _lines.Add((CreateLine($"PoseEditing{bone}Line", Gizmos[bone].transform), bone));
      }
    }

    public void SyncGizmosToAvatar() {
      if(_avatar != null) {
        var hips = _avatar.Animator.GetBoneTransform(HumanBodyBones.Hips);
        // The spine handle sits at the spine bone but takes the hips rotation, which is also
        // stored as the spine reference for ApplyPose.
        Gizmos[HumanBodyBones.Spine].transform.position
          = _avatar.Animator.GetBoneTransform(HumanBodyBones.Spine).position;
        Gizmos[HumanBodyBones.Spine].transform.rotation = hips.rotation;

        _referenceRotations[HumanBodyBones.Spine] = hips.rotation;

        var head = _avatar.Animator.GetBoneTransform(HumanBodyBones.Head);
        Gizmos[HumanBodyBones.Head].transform.position = head.position;
        Gizmos[HumanBodyBones.Head].transform.rotation = head.rotation;

        //Set gizmo position and rotation to bone
        foreach ((_, var parentBone, var childBone) in LimbChains) {
          // Hand and foot handles copy the bone's full world pose, so their rotation starts equal
          // to the reference recorded next.
          TransformExtensions.SetWorldPose(Gizmos[childBone].transform, TransformExtensions.GetWorldPose(_avatar.Animator.GetBoneTransform(childBone)));

          _referenceRotations[childBone] = _avatar.Animator.GetBoneTransform(childBone).rotation; 
          _initialLocalRotations[childBone] = _avatar.Animator.GetBoneTransform(childBone).localRotation;

          Gizmos[parentBone].transform.position
            = _avatar.GetChainForBone(parentBone);
          Gizmos[parentBone].transform.rotation = Quaternion.identity;
        }

        foreach (var gizmo in Gizmos.Values) {
          gizmo.gameObject.SetActive(true);
        }
      
      }
    }

    public void SetAvatar(HumanoidIkRig a) {
      // Setting the same rig again is a no-op, so no second subscription or re-sync happens.
      if(_avatar == a) 
        return;
      _avatar = a;
      if(_avatar != null) {
        // The flag keeps the callback from being added twice when one rig replaces another; a rig
        // change still re-syncs the handles.
        if(!_isSubscribed) RenderPipelineManager.beginContextRendering += OnBeginContextRendering;
        _isSubscribed = true;
        SyncGizmosToAvatar();
      } else if(_isSubscribed){
        RenderPipelineManager.beginContextRendering -= OnBeginContextRendering;
        foreach (var gizmo in Gizmos.Values) {
          gizmo.gameObject.SetActive(false);
        }
        _isSubscribed = false;
      }
    }

    //Create a line from a position to another.
    private static LineRenderer CreateLine(string a, Transform b) {
      var lineObject = new GameObject(a);
      // Passing false keeps the local transform unchanged, so the line starts at the parent
      // handle's centre.
      lineObject.transform.SetParent(b, false);
      lineObject.layer = 3;

      var line = lineObject.AddComponent<LineRenderer>();
      line.loop = false;
      line.positionCount = 2;
      line.SetPosition(0, Vector3.zero);
      // Placeholder end point; with world space off, the render callback overwrites it in the
      // handle's local space.
      line.SetPosition(1, new Vector3(0f, 0f, 1f));
      line.widthMultiplier = 0.006742835f;
      line.startColor = new Color32(103, 103, 103, 255);
      line.endColor = new Color32(103, 103, 103, 255);
      line.numCornerVertices = 0;
      line.numCapVertices = 0;
      line.alignment = LineAlignment.View;
      line.textureMode = LineTextureMode.Tile;
      line.textureScale = Vector2.one;
      line.shadowBias = 0.5f;
      line.generateLightingData = false;
      line.useWorldSpace = false;
      line.maskInteraction = SpriteMaskInteraction.None;
      line.material = Resources.Load<Material>("Materials/DottedLine/PredictionLine");
      line.shadowCastingMode = ShadowCastingMode.Off;
      line.lightProbeUsage = LightProbeUsage.Off;
      line.motionVectorGenerationMode = MotionVectorGenerationMode.Camera;
      line.allowOcclusionWhenDynamic = true;
      return line;
    }

    public void ApplyPose() {
      if(_avatar == null) 
        return;

      // World-space rotation of the spine handle since its reference; the hand deltas below are
      // corrected by its inverse.
      _deltaLocalRotations[HumanBodyBones.Spine] = Gizmos[HumanBodyBones.Spine].transform.rotation * Quaternion.Inverse(_referenceRotations[HumanBodyBones.Spine]);

      foreach (var bone in BoneGroups.HandBones) {
        _initialLocalRotations[bone] = _avatar.Animator.GetBoneTransform(bone).localRotation;
        // World-space change of the handle since the last reference. Because the handle was set
        // equal to the bone's rotation, an unmoved handle gives identity and leaves the bone as it
        // is.
        _deltaLocalRotations[bone] = Gizmos[bone].transform.rotation * Quaternion.Inverse(_referenceRotations[bone]);
        _deltaLocalRotations[bone] *= Quaternion.Inverse(_deltaLocalRotations[HumanBodyBones.Spine]);
        _avatar.Animator.GetBoneTransform(bone).localRotation = _initialLocalRotations[bone];
        var boneTransform = _avatar.Animator.GetBoneTransform(bone);
        var deltarot = _deltaLocalRotations[bone];
        // Rotate with Space.World applies the delta on the left of the bone's world rotation; a
        // handle turned 30° about world Y turns the bone 30° about world Y, less any spine turn.
        boneTransform.Rotate(deltarot.eulerAngles, Space.World);
        // The resulting local rotation is what the Grip and Socket entries below carry.
        _initialLocalRotations[bone] = _avatar.Animator.GetBoneTransform(bone).localRotation;
      }

      _avatar.ApplyPoseSnapshot(new PoseSet {
        Anchor = Gizmos[HumanBodyBones.Spine].transform.position,
        Orientation = Gizmos[HumanBodyBones.Spine].transform.rotation,
        Offset = Gizmos[HumanBodyBones.LeftLowerArm].transform.position,
        Grip = new Pose(Gizmos[HumanBodyBones.LeftHand].transform.position, _initialLocalRotations[HumanBodyBones.LeftHand]),
        Pivot = Gizmos[HumanBodyBones.RightLowerArm].transform.position,
        Socket = new Pose(Gizmos[HumanBodyBones.RightHand].transform.position, _initialLocalRotations[HumanBodyBones.RightHand]),
        Tip = Gizmos[HumanBodyBones.LeftLowerLeg].transform.position,
        Palm = TransformExtensions.GetWorldPose(Gizmos[HumanBodyBones.LeftFoot].transform),
        Knuckle = Gizmos[HumanBodyBones.RightLowerLeg].transform.position,
        Thumb = TransformExtensions.GetWorldPose(Gizmos[HumanBodyBones.RightFoot].transform),
        Spin = Gizmos[HumanBodyBones.Head].transform.rotation
      });

      // Snapping handles to the rig's result and re-basing the references makes the next ApplyPose
      // measure only rotations made after this call.
      foreach(var bone in BoneGroups.HandBones) {
        Gizmos[bone].transform.rotation = _avatar.Animator.GetBoneTransform(bone).rotation;
        _referenceRotations[bone] = Gizmos[bone].transform.rotation; 
      }
      _referenceRotations[HumanBodyBones.Spine] = Gizmos[HumanBodyBones.Spine].transform.rotation;
      // The head handle follows the head bone's new position; its rotation is left as the user set
      // it.
      Gizmos[HumanBodyBones.Head].transform.position
        = _avatar.Animator.GetBoneTransform(HumanBodyBones.Head).position;
    }
    
    // Draw only works using Scriptable Render Pipeline
    private void OnBeginContextRendering(ScriptableRenderContext context, List<Camera> cameras) {
      if(_avatar == null) return;
      foreach (var (line, rigBone) in _lines) {
        // The implicit bool checks skip a line or animator that Unity has already destroyed.
        if (line && _avatar.Animator) {
          // The bone's world position is converted into the line's local space because the line
          // does not use world space.
          line.SetPosition(1, line.transform.InverseTransformPoint(_avatar.Animator.GetBoneTransform(rigBone).position));
        }
      }
    }

    public void Dispose() {
      // Reactions are disposed first so no outline callback runs against handles about to be
      // destroyed.
      foreach (var i in _reactions) {
        i.Dispose();
      }
      _reactions.Clear();
      // The callback is removed before the lines are destroyed so a later render does not iterate
      // over them.
      if(_isSubscribed) {
        RenderPipelineManager.beginContextRendering -= OnBeginContextRendering;
        _isSubscribed = false;
      }
      foreach (var o in Gizmos.Values) {
        if(o) UnityEngine.Object.Destroy(o.gameObject);
      }
      Gizmos.Clear();
      foreach (var o in _lines) {
        if(o.Item1 && o.Item1.gameObject) UnityEngine.Object.Destroy(o.Item1.gameObject);
      }
      _lines.Clear();
    }
  }
}
