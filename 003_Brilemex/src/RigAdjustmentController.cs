/*
 * Lets the user adjust the first selected clip's per-bone rotation offsets, and its floor rotation
 * and position, through clickable scene gizmos, and records the edits with UndoHistory. The
 * constructor builds one hidden flat disc for the floor and one hidden sphere per humanoid bone.
 * UpdateGizmos shows them only while enabled and while a clip with an avatar exists; it places the
 * spheres at the animator's bones and turns them to the stored offsets. Clicking a gizmo sets the
 * selection, which is either the floor or one bone, never both. Edits run in order: CopyPose or
 * CaptureFloorPosition takes the old value, ApplyPosition, ApplyRotation or the SetFloor methods
 * write new values live, and RecordPoseEdit or ApplyFloorMove passes old and new values to
 * UndoHistory.
 */
using System;
using System.Linq;
using Brilemex.Serialization;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex
{
    #nullable enable
    public sealed class RigAdjustmentController : IDisposable
    {
        /// <summary>
        /// Enabled, the selection and Mirror are kept in named StateCell instances; the properties
        /// below read and write their Value.
        /// </summary>
        private readonly StateCell<bool> _enabled = new(false, null, "RigAdjustment.Enabled");
        private readonly StateCell<bool> _floorIsSelected = new(false, null, "RigAdjustment.FloorIsSelected");
        private readonly StateCell<HumanBodyBones?> _selectedBone = new(null, null, "RigAdjustment.SelectedBone");
        private readonly Transform _floor;
        /// <summary>
        /// Indexed by (int)HumanBodyBones. Hips is 0 and LastBone is the count, so the constructor
        /// fills every slot up to LastBone-1.
        /// </summary>
        private readonly Transform[] _bones = new Transform[(int)HumanBodyBones.LastBone];
        
        /// <summary>
        /// Captured by CaptureFloorPosition and used as the old value in ApplyFloorMove. It is the
        /// zero vector until the first capture.
        /// </summary>
        private Vector3 _floorStartPosition;
        /// <summary>
        /// Set by CopyPose before an edit; RecordPoseEdit uses these as the old values of its undo
        /// actions. The mirror copy only changes when Mirror is on and the bone has an
        /// opposite-side partner.
        /// </summary>
        private Rotation _copiedRotation;
        private Rotation _copiedMirrorRotation;
        
        private readonly CurrentProject _currentProject;
        
        private readonly StateCell<bool> _mirror = new(false, null, "RigAdjustment.Mirror");
        
        public bool IsPlaying => _currentProject.ProjectData.Timeline.Playing;

        public bool Enabled { get => _enabled.Value;
            set => _enabled.Value = value; }

        public bool FloorIsSelected
        {
            get => _floorIsSelected.Value;
            set
            {
                // Floor and bone selection exclude each other. Setting true clears the bone, and
                // SelectedBone = null never calls back into this true branch, so the two setters
                // cannot recurse.
                if (value) SelectedBone = null;
                _floorIsSelected.Value = value;
            }
        }

        public bool Mirror { get => _mirror.Value;
            set => _mirror.Value = value; }

        /// <summary>
        /// The first selected clip, or null when none is selected. Every editing method reads it
        /// afresh, so changing the clip selection retargets them.
        /// </summary>
        public RuntimeClip? Target => _currentProject.ProjectData.SelectedClips.FirstOrDefault();
        public Brilemex? Puppet => Target?.Avatar;

        public HumanBodyBones? SelectedBone
        {
            get => _selectedBone.Value;
            set
            {
                // Counterpart of FloorIsSelected: a non-null bone deselects the floor, while null
                // only clears the bone.
                if (value != null) FloorIsSelected = false;
                _selectedBone.Value = value;
            }
        }
        
        /// <summary>
        /// True for either kind of selection, the floor included.
        /// </summary>
        public bool HasSelectedBone => FloorIsSelected || SelectedBone != null;
        /// <summary>
        /// The gizmo a caller should manipulate: the floor disc, the selected bone's sphere, or
        /// null when nothing is selected.
        /// </summary>
        public Transform? SelectedBoneTransform => FloorIsSelected ? _floor :
            SelectedBone is {} bone ? _bones[(int)bone] : null;
        
        public RigAdjustmentController(CurrentProject currentProject)
        {
            _currentProject = currentProject;
            _floor = CreateFloorHandle();
            // Eye bones also get spheres here, but UpdateGizmos never activates them, so they stay
            // hidden.
            for (var bone = HumanBodyBones.Hips; bone < HumanBodyBones.LastBone; bone++) 
                _bones[(int)bone] = CreateBoneTransform(bone);
        }

        public void UpdateGizmos()
        {
            var clip = Target;
            var puppet = Puppet;
            // With no clip or avatar, every gizmo is hidden. The eye spheres are skipped because
            // they are never shown.
            if (clip == null || puppet == null)
            {
                _floor.gameObject.SetActive(false);
                for (var bone = HumanBodyBones.Hips; bone < HumanBodyBones.LastBone; bone++)
                    if (bone is not HumanBodyBones.LeftEye and not HumanBodyBones.RightEye)
                        _bones[(int)bone].gameObject.SetActive(false);
                return;
            }
            
            // Only the floor's visibility and rotation are synced here; its position is left as it
            // is.
            _floor.gameObject.SetActive(Enabled);
            _floor.rotation = new Rotation(clip.RotationOffset, RotationOrder.XYZ, RotationUnit.Degrees,
                CoordinateSystem.Unity).ToQuaternion();

            for (var bone = HumanBodyBones.Hips; bone < HumanBodyBones.LastBone; bone++)
            {
                if (bone is HumanBodyBones.LeftEye or HumanBodyBones.RightEye)
                    continue;
                
                // A sphere shows only while Enabled and only if the animator has that bone. It
                // sits at the live bone position but takes its rotation from the stored offset, so
                // when ApplyRotation reads the rotated sphere back, it edits that offset directly.
                if (Enabled && 
                    AvatarIKPoseUtility.GetHumanBoneTransform(puppet.PoseVisualizer.Animator, bone) is { } t)
                {
                    _bones[(int)bone].gameObject.SetActive(true);
                    _bones[(int)bone].position = t.position;
                    _bones[(int)bone].rotation = clip.AvatarPoseOffsets[puppet][(int)bone].ToQuaternion();
                }
                else
                {
                    _bones[(int)bone].gameObject.SetActive(false);
                }
            }
        }
        
        public void ClearSelection()
        {
            FloorIsSelected = false;
            SelectedBone    = null;
        }

        private Transform CreateFloorHandle()
        {
            var anchor = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
            anchor.name  = "RigAdjustmentFloorGizmo";
            anchor.layer = 3;
            // The primitive's capsule collider is swapped for a convex MeshCollider, and the y
            // scale of 0.0001 flattens the cylinder into a disc.
            UnityEngine.Object.Destroy(anchor.GetComponent<CapsuleCollider>());
            anchor.AddComponent<MeshCollider>().convex = true;

            var rend = anchor.GetComponent<MeshRenderer>();
            rend.materials = new[]
            {
                Resources.Load<Material>("Materials/RingMaterial")
            };
            rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            anchor.transform.localScale = new Vector3(1, 0.0001f, 1);
            
            var gizmo = anchor.AddComponent<Gizmo>();
            gizmo.Clicked += () =>
            {
                FloorIsSelected = true;
                SelectedBone    = null;
            };
            
            // Both gizmo kinds are created inactive; UpdateGizmos alone decides when they are
            // visible.
            anchor.SetActive(false);
            return anchor.transform;
        }
        
        private Transform CreateBoneTransform(HumanBodyBones bone)
        {
            var anchor = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            anchor.name = $"RigAdjustment{bone}Gizmo";
            anchor.layer = 3;
            var rend = anchor.GetComponent<MeshRenderer>();
            rend.materials = new[]
            {
                Resources.Load<Material>("Materials/TargetPrefabMaterial"),
                Resources.Load<Material>("Materials/TargetOutline")
            };
            rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            // Primary bones get a uniform scale of 0.01 on the unit sphere and all other bones
            // 0.05.
            anchor.transform.localScale = (HumanBoneExtensions.IsPrimaryBone(bone) ? 0.01f : 0.05f) * Vector3.one;
            var gizmo = anchor.AddComponent<Gizmo>();
            // The lambda captures this call's bone parameter, so each sphere selects its own bone.
            // If it captured the constructor's for-loop variable directly, every sphere would
            // share one variable.
            gizmo.Clicked += () =>
            {
                FloorIsSelected = false;
                SelectedBone    = bone;
            };
            
            anchor.SetActive(false);
            return anchor.transform;
        }

        /// <summary>
        /// These one-line members forward to CaptureFloorPosition, SetFloorHeight, ApplyFloorMove,
        /// CopyPose and RecordPoseEdit, so both names reach the same state.
        /// </summary>
        public void RecordFloorPosition() => CaptureFloorPosition();
        /// <summary>
        /// Only val.y is used, added to the current height. For example, y 0.2 moved by (0.3, 0.05,
        /// 0) becomes 0.25, with x and z untouched.
        /// </summary>
        public void MoveFloorBy(Vector3 val) => SetFloorHeight(Target!.PositionOffset.y + val.y);
        public void CommitFloorMove() => ApplyFloorMove();
        public void CopySelectedPose() => CopyPose();

        /// <summary>
        /// Adds delta to the selection's current angles and passes the sum to ApplyPosition, which
        /// stores it as rotation angles. For the floor the angles come from RotationOffset; for a
        /// bone they come from its stored offset as a vector. With nothing selected, it does
        /// nothing.
        /// </summary>
        public void MoveSelection(Vector3 delta)
        {
            if (FloorIsSelected)
            {
                ApplyPosition(Target!.RotationOffset + delta);
                return;
            }

            if (SelectedBone is { } bone)
                ApplyPosition(Target!.AvatarPoseOffsets[Puppet!][(int)bone].ToVector3() + delta);
        }

        public void RecordPose() => RecordPoseEdit();

        /// <summary>
        /// Must run before SetFloorHeight, SetFloorX or SetFloorZ, so that ApplyFloorMove records
        /// the position from before the move.
        /// </summary>
        public void CaptureFloorPosition() => _floorStartPosition = Target!.PositionOffset;

        /// <summary>
        /// Each setter replaces the whole vector, changing one component and keeping the other two.
        /// </summary>
        public void SetFloorHeight(float y) =>
            Target!.PositionOffset = new Vector3(Target.PositionOffset.x, y, Target.PositionOffset.z);

        public void SetFloorX(float x) =>
            Target!.PositionOffset = new Vector3(x, Target.PositionOffset.y, Target.PositionOffset.z);

        public void SetFloorZ(float z) =>
            Target!.PositionOffset = new Vector3(Target.PositionOffset.x, Target.PositionOffset.y, z);

        /// <summary>
        /// Records the move from the captured start to the current position as one
        /// ClipOffsetAction.
        /// </summary>
        public void ApplyFloorMove() =>
            UndoHistory.RunCommand(new ClipOffsetAction(Target!, _floorStartPosition, Target!.PositionOffset));

        public void CopyPose()
        {
            // Throws UnreachableCodeException when no clip or avatar exists, so callers may only
            // use it while a clip with an avatar is selected. The same guard opens every editing
            // method below.
            var clip = Target;
            var puppet = Puppet;
            if (clip == null || puppet == null)
                throw new UnreachableCodeException();

            if (FloorIsSelected)
            {
                // The floor snapshot wraps RotationOffset as an XYZ Rotation in degrees and Unity
                // coordinates. RecordPoseEdit builds its new value the same way.
                _copiedRotation = new Rotation(clip.RotationOffset, RotationOrder.XYZ, RotationUnit.Degrees,
                    CoordinateSystem.Unity);
                return;
            }

            if (SelectedBone is { } bone)
            {
                _copiedRotation = clip.AvatarPoseOffsets[puppet][(int)bone];
                // With Mirror on, the opposite bone's offset is saved too, so both sides can be
                // recorded together. A bone whose Mirror result is null saves only its own offset.
                if (Mirror)
                {
                    if (HumanBoneExtensions.Mirror(bone) is { } other)
                    {
                        _copiedMirrorRotation = clip.AvatarPoseOffsets[puppet][(int)other];
                    }
                }
            }
        }

        /// <summary>
        /// Writes absolute angles, not a delta, normalized first.
        /// </summary>
        public void ApplyPosition(Vector3 euler)
        {
            var clip = Target;
            var puppet = Puppet;
            if (clip == null || puppet == null)
                throw new UnreachableCodeException();

            if (FloorIsSelected)
            {
                // Normalized into [-180, 180); for example, 270 becomes -90.
                clip.RotationOffset = NormalizeEulerAngles(euler);
                return;
            }

            if (SelectedBone is { } bone)
            {
                // The opposite bone gets the angles with y and z negated, so (10, 30, -20) becomes
                // (10, -30, 20). The mirror side is written first and the selected bone second.
                if (Mirror)
                {
                    if (HumanBoneExtensions.Mirror(bone) is { } other)
                    {
                        clip.AvatarPoseOffsets[puppet][(int)other] =
                            new Rotation(NormalizeEulerAngles(MirrorEuler(euler)), RotationOrder.XYZ,
                                RotationUnit.Degrees, CoordinateSystem.Unity);
                    }
                }

                clip.AvatarPoseOffsets[puppet][(int)bone] =
                    new Rotation(NormalizeEulerAngles(euler), RotationOrder.XYZ, RotationUnit.Degrees,
                        CoordinateSystem.Unity);
            }
        }

        public void RecordPoseEdit()
        {
            var clip = Target;
            var puppet = Puppet;
            if (clip == null || puppet == null)
                throw new UnreachableCodeException();

            // Run after the edit, so the current value paired with the CopyPose snapshot is the
            // edited one.
            if (FloorIsSelected)
            {
                UndoHistory.RunCommand(new BoneOffsetAction(clip, puppet, true, null, _copiedRotation,
                    new Rotation(clip.RotationOffset, RotationOrder.XYZ, RotationUnit.Degrees,
                        CoordinateSystem.Unity)));
                return;
            }

            if (SelectedBone is { } bone)
            {
                if (Mirror)
                {
                    if (HumanBoneExtensions.Mirror(bone) is { } other)
                    {
                        // Both sides go into one CommandSequence. Without a mirror partner,
                        // control falls through to the single action below.
                        UndoHistory.RunCommand(new CommandSequence(new IUndoableAction[]
                        {
                            new BoneOffsetAction(clip, puppet, false, bone, _copiedRotation,
                                clip.AvatarPoseOffsets[puppet][(int)bone]),
                            new BoneOffsetAction(clip, puppet, false, other, _copiedMirrorRotation,
                                clip.AvatarPoseOffsets[puppet][(int)other])
                        }));
                        return;
                    }
                }

                UndoHistory.RunCommand(new BoneOffsetAction(clip, puppet, false, bone, _copiedRotation,
                    clip.AvatarPoseOffsets[puppet][(int)bone]));
            }
        }

        public void ApplyRotation(float val)
        {
            var clip = Target;
            var puppet = Puppet;
            if (clip == null || puppet == null)
                throw new UnreachableCodeException();
            
            if (FloorIsSelected)
            {
                // Transform.eulerAngles reports values from 0 to 360, so normalization turns, for
                // example, 350 into -10.
                clip.RotationOffset = NormalizeEulerAngles(_floor.eulerAngles);
                return;
            }

            if (SelectedBone is { } bone)
            {
                if (Mirror)
                {
                    if (HumanBoneExtensions.Mirror(bone) is { } other)
                    {
                        // The same y and z negation as in ApplyPosition, applied to the angles
                        // read from the sphere.
                        clip.AvatarPoseOffsets[puppet][(int)other] =
                            new Rotation(NormalizeEulerAngles(MirrorEuler(_bones[(int)bone].eulerAngles)),
                                RotationOrder.XYZ, RotationUnit.Degrees, CoordinateSystem.Unity);
                    }
                }

                clip.AvatarPoseOffsets[puppet][(int)bone] =
                    new Rotation(NormalizeEulerAngles(_bones[(int)bone].eulerAngles), RotationOrder.XYZ,
                        RotationUnit.Degrees, CoordinateSystem.Unity);
            }
        }

        public void RecordPoseChange()
        {
            var clip = Target;
            var puppet = Puppet;
            if (clip == null || puppet == null)
                throw new UnreachableCodeException();

            // Pairs the current floor rotation and position, or the selected bone's offset, with
            // default as the new value. With nothing selected, nothing is recorded.
            if (FloorIsSelected)
            {
                UndoHistory.RunCommand(new CommandSequence(new IUndoableAction[]
                {
                    new BoneOffsetAction(clip, puppet, true, null,
                        new Rotation(clip.RotationOffset, RotationOrder.XYZ, RotationUnit.Degrees,
                            CoordinateSystem.Unity), default),
                    new ClipOffsetAction(clip, clip.PositionOffset, default)
                }));
                return;
            }

            if (SelectedBone is { } bone)
            {
                UndoHistory.RunCommand(new BoneOffsetAction(clip, puppet, false, bone,
                    clip.AvatarPoseOffsets[puppet][(int)bone], default));
            }
        }

        public void RecordFullPose()
        {
            var clip = Target;
            var puppet = Puppet;
            if (clip == null || puppet == null)
                throw new UnreachableCodeException();

            // Covers every bone slot (eyes included) plus the floor rotation and position, each
            // paired with default, in one CommandSequence. The explicit Append<IUndoableAction>
            // widens the element type so that the ClipOffsetAction can join the BoneOffsetAction
            // items.
            UndoHistory.RunCommand(new CommandSequence(Enumerable.Range(0, (int)HumanBodyBones.LastBone)
                .Select(bone => new BoneOffsetAction(clip, puppet, false, (HumanBodyBones)bone,
                    clip.AvatarPoseOffsets[puppet][bone], default))
                .Append(new BoneOffsetAction(clip, puppet, true, null,
                    new Rotation(clip.RotationOffset, RotationOrder.XYZ, RotationUnit.Degrees,
                        CoordinateSystem.Unity), default))
                .Append<IUndoableAction>(new ClipOffsetAction(clip, clip.PositionOffset, default))
                .ToArray()));
        }

        public void Dispose()
        {
            // Unity's overloaded bool is false for destroyed objects, so gizmos that were already
            // destroyed are skipped.
            if (_floor)
                UnityEngine.Object.Destroy(_floor.gameObject);
            foreach (var bone in _bones)
            {
                if (bone)
                    UnityEngine.Object.Destroy(bone.gameObject);
            }
        }

        /// <summary>
        /// Keeps x and negates y and z; ApplyPosition and ApplyRotation use it to build the
        /// opposite-side bone's angles.
        /// </summary>
        private static Vector3 MirrorEuler(Vector3 v) => new(v.x, -v.y, -v.z);

        private static Vector3 NormalizeEulerAngles(Vector3 v) => 
            new(NormalizeEulerAngles(v.x), NormalizeEulerAngles(v.y), NormalizeEulerAngles(v.z));

        /// <summary>
        /// Shifts by 180, wraps into [0, 360) with Mathf.Repeat, then subtracts 180, giving [-180,
        /// 180). For example, 180 maps to -180 and -190 maps to 170.
        /// </summary>
        private static float NormalizeEulerAngles(float a) => UnityEngine.Mathf.Repeat(a + 180, 360) - 180;
    }
}
