using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
   public static partial class PoseExtractor
   {
      /// <summary>
      /// Picks the key poses of the clip's mocap over clip frames from..to: the avatar's take rig
      /// plays each frame, the leading bones' world positions go to the selection module, and the
      /// chosen frames replace the body keys in that range as one undoable command.
      /// </summary>
      private static IEnumerator ExtractPoses(RuntimeClip clip, int from, int to, IReadOnlyList<HumanBodyBones> leadingBones,
         Timebase frameRate, IProgress<float> progress, CancellationToken token)
      {
         // Without an avatar there is no rig to play the clip on, so nothing is extracted.
         if (clip.Avatar == null)
            yield break;
         yield return CurveFitter.StreamKeys(clip, clip.Avatar.TakeVisualizer, from, to,
            clip.SalientBundle[SalientRegion.Body], leadingBones, frameRate, progress, token);
      }
   }
}
