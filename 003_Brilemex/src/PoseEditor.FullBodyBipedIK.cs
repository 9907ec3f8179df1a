/*
 * Builds handle objects for a character rig's full-body biped IK solver and turns their movement
 * into a new pose. Binding a rig leaves the solver at zero weight, then creates a spine handle as
 * the body effector target, a head handle, an end handle per hand and foot, and a bend-goal handle
 * with a guide line per elbow or knee. SyncPoseToSolver measures each handle's rotation since the
 * last sync, applies it to the hand bones, runs the solver once at full weight and copies the
 * results back. Guide lines are refreshed at the start of each render.
 */
using System;
using System.Collections.Generic;
using Brilemex.Serialization;
using Brilemex.UI;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Brilemex
{
    public class PoseEditor : MonoBehaviour
    {
        public Animator RigAnimator
        {
            get => Rig.Instance;
        }

        /// <summary>
        /// Assigning a rig rebinds the solver and rebuilds the handles at once, so the rig's
        /// FullBodyIK must already be set up when this is assigned.
        /// </summary>
        public CharacterRig Rig
        {
            get => _rig;
            set
            {
                _rig = value;
                BindSolver();
            }
        }

        public GameObject ControlsRoot;
        public GameObject BendGoalPrefab;
        public GameObject BonePrefab;
        public GameObject LinePrefab;

        public Toggle LegsToggle;
        public Toggle ArmsToggle;
        public Toggle HandsToggle;
        public Toggle AuxiliaryToggle;

        /// <summary>
        /// Handle transforms keyed by the bone they drive; a handle is created only when its key is
        /// missing, so this must be cleared whenever the handles are destroyed.
        /// </summary>
        private Dictionary<HumanBodyBones, Transform> _currentTransforms;
        /// <summary>
        /// World rotation of each handle at the last sync or setup, the baseline from which the
        /// next rotation delta is measured.
        /// </summary>
        private readonly Dictionary<HumanBodyBones, Quaternion> _actualCurrentTransforms = new();
        /// <summary>
        /// Rotation each handle made since its baseline, computed in SyncPoseToSolver.
        /// </summary>
        private readonly Dictionary<HumanBodyBones, Quaternion> _rotationDeltas = new();

        /// <summary>
        /// Keys whose handles ApplyLegPose reparents; the lower-leg keys are the knee bend-goal
        /// handles.
        /// </summary>
        private readonly IEnumerable<HumanBodyBones> _legBones = new[]
        {
            HumanBodyBones.LeftFoot, HumanBodyBones.LeftLowerLeg, HumanBodyBones.RightFoot,
            HumanBodyBones.RightLowerLeg
        };

        /// <summary>
        /// Each guide line paired with the bone whose position its second point tracks.
        /// </summary>
        private readonly List<(LineRenderer, HumanBodyBones)> _lines = new();
        /// <summary>
        /// Hand bone local rotations after the last sync, restored before each new delta is applied
        /// so deltas do not stack.
        /// </summary>
        private readonly Dictionary<HumanBodyBones, Quaternion> _previousTransforms = new();

        /// <summary>
        /// Keys whose handles ApplyArmPose reparents; the lower-arm keys are the elbow bend-goal
        /// handles.
        /// </summary>
        private readonly IEnumerable<HumanBodyBones> _armBones = new[]
        {
            HumanBodyBones.Head, HumanBodyBones.LeftHand, HumanBodyBones.LeftLowerArm,
            HumanBodyBones.RightHand, HumanBodyBones.RightLowerArm
        };

        private CharacterRig _rig;
        private FullBodyBipedIK alg;
        private FullBodyBipedIK Algorithm
        {
            get => alg;
            set => alg = value;
        }

        /// <summary>
        /// IK position weight is left at 0 so the solver's own updates leave the pose alone;
        /// SyncPoseToSolver raises it only for its single explicit solve.
        /// </summary>
        private void BindSolver()
        {
            if (_currentTransforms == null)
            {
                _currentTransforms = new Dictionary<HumanBodyBones, Transform>();
            }

            Algorithm = Rig.FullBodyIK;
            Algorithm.fixTransforms = false;
            Algorithm.solver.iterations = 0;
            Algorithm.solver.IKPositionWeight = 0;
            InitializeControls();
        }

        /// <summary>
        /// Order matters: the spine handle must exist before the limbs, and all creation needs
        /// Algorithm set, so this relies on BindSolver having run.
        /// </summary>
        public void InitializeControls()
        {
            if (Rig == null)
            {
                return;
            }

            if (ControlsRoot == null)
            {
                // Created on the "RenderOnTop" layer under this component, so it is destroyed
                // along with the handles in OnDisable.
                ControlsRoot = new GameObject
                {
                    name = "IK Controls",
                    layer = LayerMask.NameToLayer("RenderOnTop")
                };
                ControlsRoot.transform.SetParent(transform);
            }

            PostProcessChains();
            PostProcessPelvis();

            PostProcessLimb(FullBodyBipedChain.LeftArm);
            PostProcessLimb(FullBodyBipedChain.RightArm);
            PostProcessLimb(FullBodyBipedChain.LeftLeg);
            PostProcessLimb(FullBodyBipedChain.RightLeg);
        }

        /// <summary>
        /// With LegsToggle on, foot and knee handles become children of the spine handle and follow
        /// it; off, they sit under ControlsRoot. SetParent keeps their world pose while
        /// reparenting.
        /// </summary>
        public void ApplyLegPose()
        {
            foreach (var chain in _legBones)
            {
                _currentTransforms[chain].SetParent(
                    LegsToggle.isOn ? _currentTransforms[HumanBodyBones.Spine] : ControlsRoot.transform
                );

                // The bone's world rotation is stored as the handle's local rotation, and the
                // handle's resulting world rotation becomes the baseline for the next delta.
                _currentTransforms[chain].localRotation = RigAnimator.GetBoneTransform(chain).rotation;
                _actualCurrentTransforms[chain] = _currentTransforms[chain].rotation;
            }
        }

        /// <summary>
        /// Same as ApplyLegPose for hands and elbows; the head handle is only reparented, its
        /// rotation untouched.
        /// </summary>
        public void ApplyArmPose()
        {
            foreach (var chain in _armBones)
            {
                _currentTransforms[chain].SetParent(
                    ArmsToggle.isOn ? _currentTransforms[HumanBodyBones.Spine] : ControlsRoot.transform
                );

                if (chain == HumanBodyBones.Head)
                {
                    continue;
                }

                _currentTransforms[chain].localRotation = RigAnimator.GetBoneTransform(chain).rotation;
                _actualCurrentTransforms[chain] = _currentTransforms[chain].rotation;
            }
        }


        /// <summary>
        /// True only for the two hands, and only while HandsToggle is on; every other bone takes
        /// the else branch in SyncPoseToSolver.
        /// </summary>
        private bool IsValidLimb(HumanBodyBones bone)
        {
            return (bone == HumanBodyBones.LeftHand || bone == HumanBodyBones.RightHand) && HandsToggle.isOn;
        }

        /// <summary>
        /// Every bone in AnimatorParameter.Array needs an entry in _currentTransforms and
        /// _actualCurrentTransforms, and a TimelinePlayback must exist in the scene, or a lookup
        /// below throws.
        /// </summary>
        public void SyncPoseToSolver()
        {
            if (Algorithm == null) return;

            // Spine rotation since its baseline; it is taken out of each hand delta below so a
            // spine turn that the hands inherit through the solver is not applied to them twice.
            _rotationDeltas[HumanBodyBones.Spine] = _currentTransforms[HumanBodyBones.Spine].rotation *
                                                    Quaternion.Inverse(
                                                        _actualCurrentTransforms[HumanBodyBones.Spine]);

            foreach (var chain in AnimatorParameter.Array)
            {
                if (!IsValidLimb(chain)) continue;
                // Delta is current times inverse baseline; e.g. a hand handle turned 30 degrees
                // about world up from its baseline yields a 30 degree turn about world up. The
                // baseline then advances so the next sync measures only new motion.
                var euler = _currentTransforms[chain].rotation * Quaternion.Inverse(_actualCurrentTransforms[chain]);
                _rotationDeltas[chain] = euler;
                _actualCurrentTransforms[chain] = _currentTransforms[chain].rotation;
            }

            // Playback is paused first, presumably so the animator does not overwrite the edited
            // bones.
            var controller = FindAnyObjectByType<TimelinePlayback>();
            controller.SetPlayback(false);
            foreach (var bone in AnimatorParameter.Array)
            {
                if (!IsValidLimb(bone)) continue;
                RigAnimator.GetBoneTransform(bone).localRotation = _previousTransforms[bone];
                _rotationDeltas[bone] *= Quaternion.Inverse(_rotationDeltas[HumanBodyBones.Spine]);
                // Rotating by the delta's Euler angles in world space left-multiplies the bone's
                // rotation by the delta.
                RigAnimator.GetBoneTransform(bone).Rotate(_rotationDeltas[bone].eulerAngles, Space.World);
                _previousTransforms[bone] = RigAnimator.GetBoneTransform(bone).localRotation;
            }

            RigAnimator.GetBoneTransform(HumanBodyBones.Hips).rotation =
                _currentTransforms[HumanBodyBones.Spine].rotation;
            // The solver is switched on for this one explicit update and off again, so it moves
            // the bones only here.
            Algorithm.solver.IKPositionWeight = 1;
            Algorithm.UpdateSolverExternal();
            Algorithm.solver.IKPositionWeight = 0;
            foreach (var bone in AnimatorParameter.Array)
            {
                if (IsValidLimb(bone))
                {
                    // After solving, each hand handle takes the solved bone rotation and its
                    // baseline is reset to match.
                    _currentTransforms[bone].localRotation = RigAnimator.GetBoneTransform(bone).rotation;
                    _actualCurrentTransforms[bone] = _currentTransforms[bone].rotation;
                }
                else
                {
                    // Every other bone is driven from its handle's local rotation instead.
                    RigAnimator.GetBoneTransform(bone).rotation = _currentTransforms[bone].localRotation;
                    _actualCurrentTransforms[bone] = _currentTransforms[bone].rotation;
                }
            }

            // Spine baseline is reset only after all deltas are used, so the next sync measures
            // spine motion from this pose.
            _actualCurrentTransforms[HumanBodyBones.Spine] =
                _currentTransforms[HumanBodyBones.Spine].rotation;

            RigAnimator.GetBoneTransform(HumanBodyBones.Head).rotation =
                _currentTransforms[HumanBodyBones.Head].rotation;

            // The head handle is moved onto the solved head position, since the solver may have
            // moved the head.
            _currentTransforms[HumanBodyBones.Head].position =
                RigAnimator.GetBoneTransform(HumanBodyBones.Head).position;
        }


        /// <summary>
        /// Returns upper, middle and end bone for a limb chain; PostProcessLimb relies on this
        /// order. Any other chain value throws ArgumentOutOfRangeException.
        /// </summary>
        private static HumanBodyBones[] GetHumanBodyBonesForFullBodyBipedChain(FullBodyBipedChain chain)
        {
            return chain switch
            {
                FullBodyBipedChain.LeftLeg => new[]
                {
                    HumanBodyBones.LeftUpperLeg,
                    HumanBodyBones.LeftLowerLeg,
                    HumanBodyBones.LeftFoot
                },
                FullBodyBipedChain.RightLeg => new[]
                {
                    HumanBodyBones.RightUpperLeg,
                    HumanBodyBones.RightLowerLeg,
                    HumanBodyBones.RightFoot
                },
                FullBodyBipedChain.LeftArm => new[]
                {
                    HumanBodyBones.LeftUpperArm,
                    HumanBodyBones.LeftLowerArm,
                    HumanBodyBones.LeftHand
                },
                FullBodyBipedChain.RightArm => new[]
                {
                    HumanBodyBones.RightUpperArm,
                    HumanBodyBones.RightLowerArm,
                    HumanBodyBones.RightHand
                },
                _ => throw new ArgumentOutOfRangeException(nameof(chain), chain, null)
            };
        }

        private void PostProcessChains()
        {
            var referenceTransform = RigAnimator.GetBoneTransform(HumanBodyBones.Hips);
            var spine = RigAnimator.GetBoneTransform(HumanBodyBones.Spine);


            // The spine handle sits at the spine bone but takes the hips rotation, matching
            // SyncPoseToSolver, which copies this handle's rotation onto the hips.
            InstantiateToControlsGameObjectAt(HumanBodyBones.Spine, BonePrefab,
                spine.position, referenceTransform.rotation);
            _actualCurrentTransforms[HumanBodyBones.Spine] = _currentTransforms[HumanBodyBones.Spine].rotation;

            Algorithm.solver.bodyEffector.positionWeight = 1;
            Algorithm.solver.bodyEffector.target = _currentTransforms[HumanBodyBones.Spine];
        }

        private void PostProcessPelvis()
        {
            var head = RigAnimator.GetBoneTransform(HumanBodyBones.Head);
            InstantiateToControlsGameObjectAt(HumanBodyBones.Head, BonePrefab,
                head.position, head.rotation);
        }

        /// <summary>
        /// Clearing _currentTransforms matters: destroying ControlsRoot destroys every handle, and
        /// stale entries would stop InstantiateToControlsGameObjectAt from creating new ones on the
        /// next enable.
        /// </summary>
        private void OnDisable()
        {
            RenderPipelineManager.beginContextRendering -= OnBeginRender;
            _currentTransforms.Clear();
            _lines.Clear();
            Destroy(ControlsRoot);
            ControlsRoot = null;
        }

        private void OnEnable()
        {
            RenderPipelineManager.beginContextRendering += OnBeginRender;

            if (Rig != null)
            {
                BindSolver();

                // This runs only when a rig is bound, because _currentTransforms is filled by
                // BindSolver.
                ApplyArmPose();
                ApplyLegPose();
            }
        }

        /// <summary>
        /// The lines use local space, so the bone's world position is converted into each line's
        /// space; destroyed lines test false and are skipped.
        /// </summary>
        private void UpdateSwingTwistPositions()
        {
            foreach (var (line, bone) in _lines)
            {
                if (!line)
                {
                    continue;
                }

                line.SetPosition(1, line.transform.InverseTransformPoint(RigAnimator.GetBoneTransform(bone)
                    .position));
            }
        }

        /// <summary>
        /// Position and rotation default to the handle's current values, so an existing handle
        /// keeps whatever is not passed; the bend-goal call passes no rotation and keeps its own.
        /// </summary>
        private void InstantiateToControlsGameObjectAt(HumanBodyBones target, GameObject source,
            Vector3? position = null,
            Quaternion? rotation = null, bool line = false)
        {
            if (!_currentTransforms.ContainsKey(target))
            {
                _currentTransforms[target] = Instantiate(source, ControlsRoot.transform, true).transform;
                _currentTransforms[target].name = target.ToString();
                if (line)
                {
                    // The line becomes a child of the handle without keeping world pose, so it
                    // moves with its handle.
                    var lr = Instantiate(LinePrefab, _currentTransforms[target], false)
                        .GetComponent<LineRenderer>();
                    lr.useWorldSpace = false;
                    _lines.Add((lr, target));
                }
            }

            _currentTransforms[target].position = position ?? _currentTransforms[target].position;
            _currentTransforms[target].rotation = rotation ?? _currentTransforms[target].rotation;
        }

        /// <summary>
        /// The end effector starts at the end bone's current pose with position weight 1 and
        /// rotation weight 0, so the solver follows the end handle's position but not its rotation.
        /// </summary>
        private void PostProcessLimb(FullBodyBipedChain chain)
        {
            var bones = GetHumanBodyBonesForFullBodyBipedChain(chain);
            var first = RigAnimator.GetBoneTransform(bones[0]);
            var second = RigAnimator.GetBoneTransform(bones[1]);
            var third = RigAnimator.GetBoneTransform(bones[2]);

            var thirdEffector = Algorithm.solver.GetEffector(third);
            thirdEffector.position = third.position;
            thirdEffector.rotation = third.rotation;
            thirdEffector.positionWeight = 1;
            thirdEffector.rotationWeight = 0;

            InstantiateToControlsGameObjectAt(bones[2], BonePrefab,
                third.position, third.rotation);
            _actualCurrentTransforms[bones[2]] = _currentTransforms[bones[2]].rotation;
            // Seeds the rotation that SyncPoseToSolver restores before applying the first hand
            // delta.
            _previousTransforms[bones[2]] = third.localRotation;

            var ikEffector = Algorithm.solver.GetEndEffector(chain);

            ikEffector.target = _currentTransforms[bones[2]];
            ikEffector.positionWeight = 1;
            ikEffector.rotationWeight = 0;

            var constraint = Algorithm.solver.GetBendConstraint(chain);

            // Bend goal sits 0.2 units from the middle bone along the rig's stored vector turned
            // into the upper bone's frame; for a vector of (0, 0, 1) it lies 0.2 units along the
            // upper bone's local forward from the knee or elbow.
            InstantiateToControlsGameObjectAt(bones[1], BendGoalPrefab,
                second.position + (first.TransformDirection(
                    Rig.LocalBoneTransforms[bones[1]]) *
                                   0.2f), line: true);

            constraint.bendGoal = _currentTransforms[bones[1]];
            constraint.weight = 1;
        }

        /// <summary>
        /// Subscribed in OnEnable, so lines follow the bones every frame before any camera renders.
        /// </summary>
        private void OnBeginRender(ScriptableRenderContext context, List<Camera> cameras)
        {
            UpdateSwingTwistPositions();
        }
    }
}
