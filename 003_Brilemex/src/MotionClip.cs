/*
 * Holds an animation as a set of root position curves plus one rotation track per joint, and reads
 * or writes whole poses at a time. ApplyPose and FromSamples both add keys at given times through
 * WriteFrame. WriteKeyframe instead overwrites existing keys by index. Sampling evaluates every
 * track at the same time and packs the results into a HumanPoseOffset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Brilemex.Serialization;

namespace Brilemex  {
   public sealed class MotionClip {
      private readonly RotationTrack[] joints;
      private readonly PositionCurves rootOffset;

      /// <summary>
      /// The default clip has 55 empty joint tracks and root curves in meters in Unity coordinates.
      /// </summary>
      public MotionClip() : this(new PositionCurves(PositionUnit.Meter, CoordinateSystem.Unity), Enumerable.Range(0, 55).Select(_ => new RotationTrack()).ToArray()) {}

      /// <summary>
      /// The joint array is stored as given, not copied, so later changes by the caller show up in
      /// the clip.
      /// </summary>
      public MotionClip(PositionCurves rootPositionOffset, RotationTrack[] jointRotationOffsets) {
         rootOffset = rootPositionOffset;
         joints = jointRotationOffsets;
      }


      /// <summary>
      /// Each time gets a key holding the identity pose, so an empty array gives a clip with no
      /// keys.
      /// </summary>
      public static MotionClip FromSamples(float[] times) {
         var result = new MotionClip();
         foreach(var t in times) {
            result.WriteFrame(t, HumanPoseOffset.Identity.RootPosition, HumanPoseOffset.Identity.JointRotations);
         }
         return result;
      }

      public RotationTrack[] Joints {
         get { return joints; }
      }

      public PositionCurves RootOffset {
         get { return rootOffset; }
      }


      public void ApplyPose(float time, HumanPoseOffset pose) {
         WriteFrame(time, pose.RootPosition, pose.JointRotations);
      }
      /// <summary>
      /// The rotations list needs at least one entry per joint, in joint order. Entries beyond
      /// Joints.Length are ignored.
      /// </summary>
      public void WriteFrame(float time, Vector3 rootPosition, IReadOnlyList<Quaternion> rotations) {
         RootOffset.SetKey(time, rootPosition);
         for(int i = 0; i < Joints.Length; i++) {
            Joints[i].SetKey(time, rotations[i]);
         }
      }

      /// <summary>
      /// Only the tangents are reset. Key times and values stay as they are.
      /// </summary>
      public void Reset() {
         RootOffset.ResetTangents();
         foreach(var r in Joints) {
            r.ResetTangents();
         }
      }
      public HumanPoseOffset Sample(float time) {
         return new HumanPoseOffset(SampleRootPosition(time), SampleJointRotations(time));
      }
      public Quaternion[] SampleJointRotations(float time) {
         return Joints.Select(r => r.Evaluate(time)).ToArray();
      }
      public Vector3 SampleRootPosition(float time) {
         return RootOffset.EvaluateAt(time).ToVector3();
      }
      public void SetTime(float time) {
         RootOffset.SetTimeAll(time);
         foreach(var d in Joints) {
            d.SetTimeAll(time);
         }
      }
      /// <summary>
      /// The index must name a key in the root curves and in every joint track. The root key is
      /// written before the joint keys.
      /// </summary>
      public void WriteKeyframe(int keyIndex, Vector3 rootPosition, Quaternion[] rotations) {
         WriteRootKey(keyIndex, rootPosition);
         WriteJointKeys(keyIndex, rotations);
      }
      void WriteJointKeys(int keyIndex, Quaternion[] rotations) {
         for(int i = 0; i < Joints.Length; i++) {
            Joints[i].SetKeyValue(keyIndex, rotations[i]);
         }
      }
      void WriteRootKey(int keyIndex, Vector3 rootPosition) {
         RootOffset.SetKeyValue(keyIndex, rootPosition);
      }
   }
}
