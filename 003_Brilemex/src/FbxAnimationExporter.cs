/*
 * Copies sampled bone animation from a PoseSample into an FBX scene. ExportAnimation first picks a
 * scene time mode that matches the sample's frame rate and sets the stack's time span. It then
 * walks each bone whose updated flag is set, looks up its FBX node in the supplied map, and passes
 * that bone's position and rotation channels to the two curve writers. Each writer fills the
 * node's X, Y and Z local curves on the given layer, either by baking one key per frame or by
 * copying the source keys with their tangents and weights.
 */
using System.Collections.Generic;
using Autodesk.Fbx;
using JetBrains.Annotations;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex
{
	public static class FbxAnimationExporter
	{
		public static void ExportAnimation(
				Dictionary<GameObject, FbxNode> gameObjectToFbxNode,
				FbxAnimStack animStack,
				FbxAnimLayer animLayer,
				PoseSample sample,
				FbxScene scene)
		{
			// Look for a time mode that matches the frame rate, widening the precision
			// until one is found; fall back to 30 frames per second otherwise.
			FbxTime.EMode timeMode = FbxTime.EMode.eCustom;
			// Precision starts at 1e-6 and grows tenfold each pass (1e-6, 1e-5 … 100), so there
			// are at most nine lookups before it reaches 1000.
			double precision = 0.000001;
			while (timeMode == FbxTime.EMode.eCustom && precision < 1000)
			{
				timeMode = FbxTime.ConvertFrameRateToTimeMode(sample.Timing.AsDouble(), precision);

				precision *= 10;
			}
			if (timeMode == FbxTime.EMode.eCustom)
			{
				timeMode = FbxTime.EMode.eFrames30;
			}
			scene.GetGlobalSettings().SetTimeMode(timeMode);
			var start = FbxTime.FromSecondDouble(0);
			// The end is snapped to the timebase so the span ends on the same frame grid as the
			// snapped key times written below.
			var end = FbxTime.FromSecondDouble(sample.Timing.SnapSeconds(sample.Duration));
			animStack.SetLocalTimeSpan(new FbxTimeSpan(start, end));
			// Bake each object with the extracted animation data.
			for (var index = 0; index < sample.Poses.Bones.Count; index++)
			{
				// Bones whose flag is false get no keys here.
				if (sample.Poses.BoneUpdatedFlags[index])
				{
					var transform = sample.Poses.Bones[index];
					var isAuxiliary = index == 1 || index == 2;
					var isRoot = index == 0;
					// Nodes are matched by the bone's GameObject; a miss only logs an error, and
					// the remaining bones are still exported.
					if (!gameObjectToFbxNode.TryGetValue(transform.gameObject, out FbxNode node))
					{
						Debug.LogError("No FBX node found for " + transform.name + ".");
					}
					else
					{
						ExportPositionCurves(animLayer, node, sample.Timing, sample.Poses.PositionChannels[index], isRoot);
						ExportRotationCurves(animLayer, node, sample.Timing, sample.Poses.RotationChannels[index], isAuxiliary);
					}
				}
			}
		}

		/// <summary>
		///   Writes the translation curves of a node into an FBX animation layer.
		/// </summary>
		static void ExportPositionCurves(
				[NotNull] FbxAnimLayer layer,
				[NotNull] FbxNode node,
				[NotNull] Timebase timing,
				[NotNull] PositionCurves curves,
				bool isRoot = false)
		{
			// Passing true to GetCurve creates the curve when the layer lacks one, so the array
			// always holds three curves in X, Y, Z order, matching the index into curves.
			var fbxCurves = new[]
			{
				node.LclTranslation.GetCurve(layer, Globals.FBXSDK_CURVENODE_COMPONENT_X, true),
				node.LclTranslation.GetCurve(layer, Globals.FBXSDK_CURVENODE_COMPONENT_Y, true),
				node.LclTranslation.GetCurve(layer, Globals.FBXSDK_CURVENODE_COMPONENT_Z, true)
			};
			for (var axis = 0; axis < 3; axis++)
			{
				// Keys for this axis are added only between this KeyModifyBegin and the
				// KeyModifyEnd at the bottom of the same iteration.
				fbxCurves[axis].KeyModifyBegin();
				if (Settings.BakeExportedKeys)
				{
					// Samples frames 0 through RoundToFrames(Duration) − 1; for example, a
					// duration that rounds to 60 frames gives 60 keys, the last at frame 59.
					for (var frame = 0; frame < timing.RoundToFrames(curves.Duration); frame++)
					{
						var seconds = timing.FramesToSeconds(frame);
						var value = curves[axis].Evaluate(seconds);
						var time = FbxTime.FromSecondDouble(timing.SnapSeconds(seconds));
						var keyIndex = fbxCurves[axis].KeyAdd(time);
						// Baked keys carry no source tangents; auto, clamped tangent modes let the
						// FBX curve derive slopes from the neighbouring values.
						fbxCurves[axis].KeySet(keyIndex, time, value, FbxAnimCurveDef.EInterpolationType.eInterpolationCubic, FbxAnimCurveDef.ETangentMode.eTangentAuto | FbxAnimCurveDef.ETangentMode.eTangentGenericTimeIndependent | FbxAnimCurveDef.ETangentMode.eTangentGenericClampProgressive);
					}
				}
				else
				{
					for (var key = 0; key < curves[axis].length; key++)
					{
						var keyframe = curves[axis][key];
						var seconds = timing.SnapSeconds(keyframe.time);
						var time = FbxTime.FromSecondDouble(seconds);
						var keyIndex = fbxCurves[axis].KeyAdd(time);
						var outTangent = keyframe.outTangent;
						var outWeight = keyframe.outWeight;
						// The final key has no successor, so its next-in tangent and weight stay
						// zero.
						var nextInTangent = 0f;
						var nextInWeight = 0f;
						if (key < curves[axis].length - 1)
						{
							nextInTangent = curves[axis][key + 1].inTangent;
							nextInWeight = curves[axis][key + 1].inWeight;
						}
						// eTangentBreak lets the two sides of a segment differ: the right tangent
						// and weight come from this key, the left ones from the following key.
						fbxCurves[axis].KeySet(keyIndex, time, keyframe.value, FbxAnimCurveDef.EInterpolationType.eInterpolationCubic, FbxAnimCurveDef.ETangentMode.eTangentBreak, outTangent, nextInTangent, FbxAnimCurveDef.EWeightedMode.eWeightedAll, outWeight, nextInWeight);
					}
				}
				fbxCurves[axis].KeyModifyEnd();
			}
		}

		/// <summary>
		///   Writes the rotation curves of a node into an FBX animation layer.
		/// </summary>
		static void ExportRotationCurves(
				[NotNull] FbxAnimLayer layer,
				[NotNull] FbxNode node,
				[NotNull] Timebase timing,
				[NotNull] RotationCurves curves,
				bool isAuxiliary = false)
		{
			// Uses the same structure as the position writer, but on LclRotation; values are
			// written as the source channels give them, with no conversion in this method.
			var fbxCurves = new[]
			{
				node.LclRotation.GetCurve(layer, Globals.FBXSDK_CURVENODE_COMPONENT_X, true),
				node.LclRotation.GetCurve(layer, Globals.FBXSDK_CURVENODE_COMPONENT_Y, true),
				node.LclRotation.GetCurve(layer, Globals.FBXSDK_CURVENODE_COMPONENT_Z, true)
			};
			for (var axis = 0; axis < 3; axis++)
			{
				fbxCurves[axis].KeyModifyBegin();
				if (Settings.BakeExportedKeys)
				{
					// The baked branch evaluates each frame and adds a key with auto tangents,
					// exactly as position baking does.
					for (var frame = 0; frame < timing.RoundToFrames(curves.Duration); frame++)
					{
						var seconds = timing.FramesToSeconds(frame);
						var value = curves[axis].Evaluate(seconds);
						var time = FbxTime.FromSecondDouble(timing.SnapSeconds(seconds));
						var keyIndex = fbxCurves[axis].KeyAdd(time);
						fbxCurves[axis].KeySet(keyIndex, time, value, FbxAnimCurveDef.EInterpolationType.eInterpolationCubic, FbxAnimCurveDef.ETangentMode.eTangentAuto | FbxAnimCurveDef.ETangentMode.eTangentGenericTimeIndependent | FbxAnimCurveDef.ETangentMode.eTangentGenericClampProgressive);
					}
				}
				else
				{
					for (var key = 0; key < curves[axis].length; key++)
					{
						var keyframe = curves[axis][key];
						// Snapping puts each copied key on the timebase's frame grid, so these
						// keys align with the stack span set in ExportAnimation.
						var seconds = timing.SnapSeconds(keyframe.time);
						var time = FbxTime.FromSecondDouble(seconds);
						var keyIndex = fbxCurves[axis].KeyAdd(time);
						var outTangent = keyframe.outTangent;
						var outWeight = keyframe.outWeight;
						var nextInTangent = 0f;
						var nextInWeight = 0f;
						if (key < curves[axis].length - 1)
						{
							nextInTangent = curves[axis][key + 1].inTangent;
							nextInWeight = curves[axis][key + 1].inWeight;
						}
						fbxCurves[axis].KeySet(keyIndex, time, keyframe.value, FbxAnimCurveDef.EInterpolationType.eInterpolationCubic, FbxAnimCurveDef.ETangentMode.eTangentBreak, outTangent, nextInTangent, FbxAnimCurveDef.EWeightedMode.eWeightedAll, outWeight, nextInWeight);
					}
				}
				fbxCurves[axis].KeyModifyEnd();
			}
		}
	}
}
