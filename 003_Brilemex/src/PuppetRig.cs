/*
 * Drives a humanoid rig toward the joint positions of a Skeleton with a FinalIK full-body biped
 * solver, then reads the solved result back as a human pose. The constructor creates the
 * SkeletonRig, adds the solver to its root, wires four bend-goal objects and a head effector, and
 * leaves the solver's master weight at zero. ApplyTargets first poses the rig from the skeleton,
 * then places each configured effector and goal, solves once by hand and sets the weight back to
 * zero. ReadPose samples whatever pose the rig currently holds, so it gives the solved pose only
 * after ApplyTargets. Dispose releases the rig and the helper objects the constructor created.
 */
#nullable enable
using System;
using JetBrains.Annotations;
using UnityEngine;
using RootMotion.FinalIK;
using global::Brilemex.Serialization;
namespace Brilemex;
public sealed class PuppetRig : IDisposable
{
    /// <summary>
    /// Both properties pass through to the owned SkeletonRig, so they point at the same bones the
    /// solver moves.
    /// </summary>
    [NotNull] public Animator RigAnimator => rig.Animator;

    [NotNull] public HumanPoseHandler PoseHandler => rig.PoseHandler;
    /// <summary>
    /// Carries the head target; ApplyTargets moves and turns this component's own transform rather
    /// than a solver effector.
    /// </summary>
    private readonly FBBIKHeadEffector headEffector;

    [NotNull] private readonly FullBodyBipedIK ik;
    private readonly Transform leftArmBendGoal;
    private readonly Transform leftLegBendGoal;

    [NotNull] private readonly SkeletonRig rig;
    private readonly Transform rightArmBendGoal;
    private readonly Transform rightLegBendGoal;

    /// <summary>
    /// Reference pose shared by all instances; each fitted rotation compares the input against
    /// these landmark positions.
    /// </summary>
    private static readonly Skeleton defaultSkeleton
        = Skeleton.Default;

    public PuppetRig()
    {
        // Each helper is a separate scene object, not parented to the rig, which is why Dispose
        // destroys each one itself.
        headEffector = new GameObject("HeadEffector")
            .AddComponent<FBBIKHeadEffector>();
        leftArmBendGoal = new GameObject("LeftArmBendGoal").transform;
        leftLegBendGoal = new GameObject("LeftLegBendGoal").transform;
        rig = new SkeletonRig();
        rightArmBendGoal = new GameObject("RightArmBendGoal").transform;
        rightLegBendGoal = new GameObject("RightLegBendGoal").transform;
        // The rig must exist before this call, because the biped bones are detected from the
        // hierarchy under its animator's transform.
        RootMotion.BipedReferences? references = null;
        RootMotion.BipedReferences.AutoDetectReferences(ref references,
            rig.Animator.transform,
            RootMotion.BipedReferences.AutoDetectParams.Default);
        ik = rig.RigRoot
            .AddComponent<FullBodyBipedIK>();
        ik.SetReferences(references, null);
        // Elbow and knee targets are fed through these transforms, so the limbs bend toward the
        // input skeleton's elbows and knees rather than a direction the solver picks.
        ik.solver.leftArmChain.bendConstraint.bendGoal =
            leftArmBendGoal;
        ik.solver.rightArmChain.bendConstraint.bendGoal =
            rightArmBendGoal;
        ik.solver.leftLegChain.bendConstraint.bendGoal =
            leftLegBendGoal;
        ik.solver.rightLegChain.bendConstraint.bendGoal =
            rightLegBendGoal;
        // With all the weights below at 1, the body, hands, shoulders, feet and thighs follow
        // their targets fully during a solve, and hands and feet take their target rotation too.
        ik.solver.iterations = 10;
        ik.solver.bodyEffector.positionWeight = 1;
        ik.solver.leftHandEffector.positionWeight = 1;
        ik.solver.leftHandEffector.rotationWeight = 1;
        ik.solver.leftArmChain.bendConstraint.weight = 1;
        ik.solver.leftShoulderEffector.positionWeight = 1;
        ik.solver.leftFootEffector.positionWeight = 1;
        ik.solver.leftFootEffector.rotationWeight = 1;
        ik.solver.leftLegChain.bendConstraint.weight = 1;
        ik.solver.leftThighEffector.positionWeight = 1;
        ik.solver.rightHandEffector.positionWeight = 1;
        ik.solver.rightHandEffector.rotationWeight = 1;
        ik.solver.rightArmChain.bendConstraint.weight = 1;
        ik.solver.rightShoulderEffector.positionWeight =
            1;
        ik.solver.rightFootEffector.positionWeight = 1;
        ik.solver.rightFootEffector.rotationWeight = 1;
        ik.solver.rightLegChain.bendConstraint.weight = 1;
        ik.solver.rightThighEffector.positionWeight = 1;
        // A master weight of zero keeps the component's own per-frame update from moving the
        // bones; only ApplyTargets raises it, for its single manual solve.
        ik.solver.IKPositionWeight = 0;
        headEffector.ik = ik;
        headEffector.positionWeight = 1;
        headEffector.rotationWeight = 1;
        // These rig bones, taken by fixed index into rig.Bones, are the chain the head effector
        // bends to reach its target.
        headEffector.CCDBones = new[]
        {
            rig.Bones[3].transform,
            rig.Bones[6].transform,
            rig.Bones[9].transform,
            rig.Bones[12].transform
        };
        // Bend weight rises along the list, 0.2, 0.4, 0.6, 0.8, so each later bone takes a larger
        // share of the head's turn.
        headEffector.bendBones = new[]
        {
            new FBBIKHeadEffector.BendBone
            {
                transform = rig.Bones[3].transform,
                weight = 0.2f
            },
            new FBBIKHeadEffector.BendBone
            {
                transform = rig.Bones[6].transform ,
                weight = 0.4f
            },
            new FBBIKHeadEffector.BendBone
            {
                transform = rig.Bones[9].transform ,
                weight = 0.6f
            },
            new FBBIKHeadEffector.BendBone
            {
                transform = rig.Bones[12].transform ,
                weight = 0.8f
            },
        };
    }

    /// <summary>
    /// The rig is released first; each helper object is destroyed only if Unity still reports it
    /// alive, so helpers already destroyed elsewhere are skipped.
    /// </summary>
    public void Dispose()
    {
        rig.Dispose();
        if (leftArmBendGoal)
            UnityEngine.Object.Destroy(leftArmBendGoal.gameObject);
        if (rightArmBendGoal)
            UnityEngine.Object.Destroy(rightArmBendGoal.gameObject);
        if (leftLegBendGoal)
            UnityEngine.Object.Destroy(leftLegBendGoal.gameObject);
        if (rightLegBendGoal)
            UnityEngine.Object.Destroy(rightLegBendGoal.gameObject);
        if (headEffector)
            UnityEngine.Object.Destroy(headEffector.gameObject);
    }

    /// <summary>
    /// The solver starts from the rig posed to this skeleton, not from the previous frame's result.
    /// </summary>
    public void ApplyTargets(Skeleton skeleton)
    {
        PrepareSolver(skeleton);
        // Positions are copied straight from the matching joints; shoulders and hips map to the
        // shoulder and thigh effectors.
        ik.solver.bodyEffector.position = skeleton.Belly.Position;
        ik.solver.leftHandEffector.position = skeleton.LeftWrist.Position;
        leftArmBendGoal.position = skeleton.LeftElbow.Position;
        ik.solver.leftShoulderEffector.position = skeleton.LeftShoulder.Position;
        ik.solver.rightHandEffector.position = skeleton.RightWrist.Position;
        rightArmBendGoal.position = skeleton.RightElbow.Position;
        ik.solver.rightShoulderEffector.position = skeleton.RightShoulder.Position;
        ik.solver.leftFootEffector.position = skeleton.LeftAnkle.Position;
        leftLegBendGoal.position = skeleton.LeftKnee.Position;
        ik.solver.leftThighEffector.position = skeleton.LeftHip.Position;
        ik.solver.rightFootEffector.position = skeleton.RightAnkle.Position;
        rightLegBendGoal.position = skeleton.RightKnee.Position;
        ik.solver.rightThighEffector.position = skeleton.RightHip.Position;
        // The hand's target rotation is fitted by RotationFit from the wrist and three hand points
        // of the reference pose against the same points of the input, each set taken around its
        // wrist.
        ik.solver.leftHandEffector.rotation =
            RotationFit.RotationBetweenCentered(
                defaultSkeleton.LeftWrist.Position,
                [
                    defaultSkeleton.LeftThumb.Position,
                    defaultSkeleton.LeftMiddleFinger.Position,
                    defaultSkeleton.LeftMiddleFinger1.Position
                ],
                skeleton.LeftWrist.Position,
                [
                    skeleton.LeftThumb.Position,
                    skeleton.LeftMiddleFinger.Position,
                    skeleton.LeftMiddleFinger1.Position
                ]
            );
        ik.solver.rightHandEffector.rotation =
            RotationFit.RotationBetweenCentered(
                defaultSkeleton.RightWrist.Position,
                [
                    defaultSkeleton.RightThumb.Position,
                    defaultSkeleton.RightMiddleFinger.Position,
                    defaultSkeleton.RightMiddleFinger1.Position
                ],
                skeleton.RightWrist.Position,
                [
                    skeleton.RightThumb.Position,
                    skeleton.RightMiddleFinger.Position,
                    skeleton.RightMiddleFinger1.Position
                ]
            );
        // Feet use only toe and heel around the ankle, two points instead of the hands' three.
        ik.solver.leftFootEffector.rotation =
            RotationFit.RotationBetweenCentered(
                defaultSkeleton.LeftAnkle.Position,
                [
                    defaultSkeleton.LeftToe.Position,
                    defaultSkeleton.LeftHeel.Position
                ],
                skeleton.LeftAnkle.Position,
                [
                    skeleton.LeftToe.Position,
                    skeleton.LeftHeel.Position
                ]
            );
        ik.solver.rightFootEffector.rotation =
            RotationFit.RotationBetweenCentered(
                defaultSkeleton.RightAnkle.Position,
                [
                    defaultSkeleton.RightToe.Position,
                    defaultSkeleton.RightHeel.Position
                ],
                skeleton.RightAnkle.Position,
                [
                    skeleton.RightToe.Position,
                    skeleton.RightHeel.Position
                ]
            );
        // The head rotation is fitted from eight face points around the head joint, the same way
        // as the hands and feet.
        headEffector.transform.position = skeleton.Head.Position;
        headEffector.transform.rotation =
            RotationFit.RotationBetweenCentered(
                defaultSkeleton.Head.Position,
                [
                    defaultSkeleton.Jaw.Position,
                    defaultSkeleton.LeftEyeHalf.Position,
                    defaultSkeleton.RightEyeHalf.Position,
                    defaultSkeleton.Nose.Position,
                    defaultSkeleton.RightEye.Position,
                    defaultSkeleton.LeftEye.Position,
                    defaultSkeleton.LeftEar.Position,
                    defaultSkeleton.RightEar.Position
                ],
                skeleton.Head.Position,
                [
                    skeleton.Jaw.Position,
                    skeleton.LeftEyeHalf.Position,
                    skeleton.RightEyeHalf.Position,
                    skeleton.Nose.Position,
                    skeleton.RightEye.Position,
                    skeleton.LeftEye.Position,
                    skeleton.LeftEar.Position,
                    skeleton.RightEar.Position
                ]
            );
        // Raising the weight only around this call lets the manual solve act while normal updates
        // stay inert.
        ik.solver.IKPositionWeight = 1;
        // Restores the bones to the local state stored in PrepareSolver, so the solve begins from
        // the skeleton's pose.
        ik.solver.FixTransforms();
        ik.UpdateSolverExternal();
        // Returning to zero keeps the solved bones from being moved again by the component's own
        // update.
        ik.solver.IKPositionWeight = 0;
    }

    /// <summary>
    /// The body pose has to be read first, because each of the four limb goals is derived from it
    /// together with the animator.
    /// </summary>
    public void ReadPose(ref FullHumanPose pose)
    {
        PoseHandler.GetHumanPose(ref pose.body);
        pose.leftHand = AvatarIKPoseUtility.GetIKPoseForGoal(
            RigAnimator, AvatarIKGoal.LeftHand, pose.body);
        pose.rightHand = AvatarIKPoseUtility.GetIKPoseForGoal(
            RigAnimator, AvatarIKGoal.RightHand, pose.body);
        pose.leftFoot = AvatarIKPoseUtility.GetIKPoseForGoal(
            RigAnimator, AvatarIKGoal.LeftFoot, pose.body);
        pose.rightFoot = AvatarIKPoseUtility.GetIKPoseForGoal(
            RigAnimator, AvatarIKGoal.RightFoot, pose.body);
    }

    /// <summary>
    /// Order matters: the rig is posed from the skeleton, and that pose is then saved as the
    /// solver's default state, which FixTransforms later restores.
    /// </summary>
    private void PrepareSolver(Skeleton skeleton)
    {
        rig.ApplyPose(skeleton);
        ik.solver.StoreDefaultLocalState();
    }
}
