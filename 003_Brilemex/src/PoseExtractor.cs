/*
 * Sets up a cancellable pose extraction over a clip and checks a clip for finger animation.
 * ExtractPoses clips the frame range to the project's in and out points, then wraps the iterator
 * overload in a CoroutineRunner2 that shares its progress reporter and cancellation source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
   public static partial class PoseExtractor
   {
      private const int JointKindCount = 20;

      public static CoroutineRunner2 ExtractPoses(RuntimeClip clip, IReadOnlyList<HumanBodyBones> leadingBones)
      {
         var project = UnityEngine.Object.FindAnyObjectByType<CurrentProject>();
         var frameRate = project.Avatar;
         if (leadingBones.Count==0)
            leadingBones = BoneGroups.AllBones;
         
         var from = clip.CroppedStart;
         var to = clip.CroppedEnd;
         // Project bounds are compared in project time, then made clip-local: with Begin below
         // 120, In 120 and ClipStartOffset 100 give from 20.
         var projectFrom = project.Model.In;
         if (projectFrom != null && projectFrom.Value > clip.Begin)
            from = projectFrom.Value - clip.ClipStartOffset;
         var projectTo = project.Model.Out;
         if (projectTo != null && projectTo.Value < clip.EndFrame)
            to = projectTo.Value - clip.ClipStartOffset;

         // An empty range returns null rather than a runner, while from equal to to still gets
         // one.
         if (from > to)
            return null;
         var progress = new Progress<float>();
         var source = new CancellationTokenSource();
         return new CoroutineRunner2(ExtractPoses(
               clip,
               from,
               to,
               leadingBones,
               frameRate,
               progress,
               source.Token),
            "Extracting poses...",
            progress,
            source,
            false);
      }

      private static bool HasFingerCurves(RuntimeClip clip, ToggleState state)
      {
         var curves = clip.Take.AnimationBundle.Body.Muscles;
         // Steps JointKind up from Joint0 while its integer value stays below 20, and returns at
         // the first finger curve that has keys.
         for (var joint = JointKind.Joint0; (int)joint < JointKindCount; ++joint)
            if (curves[(int)MuscleRangeUtility.GetFingerMuscle(joint, state)].length > 0)
               return true;
         return false;
      }
   }
}
