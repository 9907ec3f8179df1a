/*
 * Builds a V1 project in memory, runs it through every version's static Upgrade step to the
 * current Root model, and checks that names, ids, keyframes and clip timing survive. Small helpers
 * build curves from time/value pairs and fill V1 poses and takes for the first test.
 * UpgradeToCurrent finds each version's SerializedProject type by name and feeds each step's
 * result into the next. The second test runs single Upgrade steps on a take and on a calibration
 * preset to check that missing animations stay null and renamed fields keep their values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Root = Brilemex.Serialization;
using V1 = Brilemex.Serialization.V1;
using V2 = Brilemex.Serialization.V2;
using V22 = Brilemex.Serialization.V22;
using V23 = Brilemex.Serialization.V23;
using V24 = Brilemex.Serialization.V24;

namespace Brilemex.Tests
{
    public class SerializationTests
    {
        /// <summary>
        /// Takes alternating time and value arguments, one key per pair: Curve(0f, 1f, 1f, 2f)
        /// gives keys (0,1) and (1,2). No arguments give a curve with no keys, and an odd count
        /// throws at timeValue[i + 1].
        /// </summary>
        static AnimationCurve Curve(params float[] timeValue)
        {
            var keys = new List<Keyframe>();
            for (int i = 0; i < timeValue.Length; i += 2) keys.Add(new Keyframe(timeValue[i], timeValue[i + 1]));
            return new AnimationCurve(keys.ToArray());
        }

        /// <summary>
        /// Only the first position curve has keys, (0,1) and (1,2); the other position and rotation
        /// curves are empty, so the upgrade also meets curves with no keys.
        /// </summary>
        static V1.PoseAnimation Pose() => new V1.PoseAnimation
        {
            Position = new[] { Curve(0f, 1f, 1f, 2f), Curve(), Curve() },
            Rotation = new[] { Curve(), Curve(), Curve(), Curve() }
        };

        /// <summary>
        /// AnimatableId 5 matches the Id of the single animatable in the first test's project.
        /// </summary>
        static V1.Take Take(V1.RecordingSettings settings) => new V1.Take { Name = "Take 1", AnimatableId = 5, RecordingSettings = settings };

        // Applies each version's SerializedProject.Upgrade in turn, V2 to V46, then the current model's.
        static Root.SerializedProject UpgradeToCurrent(V1.SerializedProject project)
        {
            // Held as object because each step returns a different version's type; Invoke with a
            // null target calls the static Upgrade with the previous step's result.
            object current = project;
            var assembly = typeof(Root.SerializedProject).Assembly;
            // The type name must match each version's namespace exactly: a version missing between
            // 2 and 46 makes GetType return null, and the loop then throws a
            // NullReferenceException.
            for (int v = 2; v <= 46; v++)
                current = assembly.GetType($"Brilemex.Serialization.V{v}.SerializedProject").GetMethod("Upgrade").Invoke(null, new[] { current });
            // The cast only succeeds if the loop's last step returned a V46 project.
            return Root.SerializedProject.Upgrade((global::Brilemex.Serialization.V46.SerializedProject)current);
        }

        [Fact]
        public void V1ProjectUpgradesStepByStepToTheCurrentModel()
        {
            var settings = new V1.RecordingSettings { Facial = true, UpperBody = true, LowerBody = true };
            var take = Take(settings);
            // One empty curve per humanoid muscle, so the array's length matches
            // HumanTrait.MuscleCount.
            take.HumanAnimation = new V1.HumanAnimation
            {
                Id = 7, Muscles = Enumerable.Range(0, HumanTrait.MuscleCount).Select(_ => Curve()).ToArray(),
                Body = Pose(), LeftFoot = Pose(), RightFoot = Pose(), LeftHand = Pose(), RightHand = Pose()
            };
            take.FacialAnimation = new V1.FacialAnimation
            {
                Id = 9, Duration = 1f, HeadTransform = Pose(),
                BlendShapes = new List<(string, AnimationCurve)> { ("jawOpen", Curve(0f, 0f, 0.5f, 0.8f, 1f, 0.1f)) }
            };
            // Ids 5, 7 and 9 belong to the animatable and the human and facial animations, so
            // NextAvailableId is 10. The clip points at all three ids and shares the take's
            // settings object.
            var project = new V1.SerializedProject
            {
                NextAvailableId = 10, NextAvailableTakeNumber = 2,
                Animatables = new List<V1.Animatable> { new V1.Animatable { Type = V1.Animatable.TypeDiscriminator.Brilemex, Id = 5, Path = "Robot.glb", Bytes = new byte[] { 1, 2, 3 } } },
                VisibleAnimatableIds = new List<int> { 5 },
                Takes = new List<V1.Take> { take },
                Timeline = new V1.Timeline
                {
                    Tracks = new List<V1.Track> { new V1.Track { Name = "Track 1", Clips = new List<V1.Clip> {
                        new V1.Clip { Name = "Clip 1", AnimatableId = 5, RecordingSettings = settings, HumanAnimationId = 7, FacialAnimationId = 9, Begin = 1.5f, CroppedStart = 0f, CroppedEnd = 1f } } } }
                }
            };

            var current = UpgradeToCurrent(project);

            var upgradedTake = current.Takes.Single(t => t.Name == "Take 1");
            // The Brilemex-typed animatable must come out as the project's single Brilemexs entry,
            // and the take must refer to it by that entry's Id.
            Assert.Equal(current.Brilemexs.Single().Id, upgradedTake.BrilemexId);
            // The blend shape stored under the string "jawOpen" is looked up by the FaceBlendShape
            // value of the same name, and its three keys must keep their times and values.
            var jawOpen = upgradedTake.AnimationBundle.Face.BlendShapes[Root.FaceBlendShape.jawOpen];
            Assert.Equal(new[] { (0f, 0f), (0.5f, 0.8f), (1f, 0.1f) }, jawOpen.keys.Select(k => (k.time, k.value)));
            var track = Assert.Single(current.Timeline.Tracks);
            Assert.Equal("Track 1", track.Name);
            var clip = Assert.Single(track.Clips);
            Assert.Equal("Clip 1", clip.Name);
            Assert.Equal(45, clip.Begin); // 1.5 s at the 30 fps every old project gets
            // In place of the clip's separate human and facial animation ids, the upgraded clip
            // carries one TakeReferenceId, which must name a take in the project.
            Assert.Contains(current.Takes, t => t.Id == clip.TakeReferenceId);
        }

        [Fact]
        public void OptionalValuesStayNullAndRenamedFieldsCarryTheirValues()
        {
            // A V1 take with default settings and no animations is upgraded one step; the V2
            // take's four animation fields must stay null rather than be filled.
            var take = V2.Take.Upgrade(Take(new V1.RecordingSettings()));
            Assert.Null(take.HumanAnimation);
            Assert.Null(take.FacialAnimation);
            Assert.Null(take.AudioClipAnimation);
            Assert.Null(take.HeadsetAnimation);

            // V23 renames IntrinsicsMatrix to IntrinsicMatrix, V24 IsBuildInPreset to IsBuiltInPreset.
            var preset = new V22.IntrinsicsCalibrationPreset
            {
                IntrinsicsMatrix = new V22.IntrinsicsMatrix { M00 = 1152d, M02 = 960d, M11 = 1152d, M12 = 540d, M22 = 1d },
                DistortionCoefficients = new V22.DistortionCoefficients { K1 = 0.1d, K3 = -0.02d },
                Width = 1920, Height = 1080, PresetName = "Phone", IsBuildInPreset = true
            };
            // The V22 preset goes through V23 and then V24 by hand, so both renames apply.
            var upgraded = V24.IntrinsicsCalibrationPreset.Upgrade(V23.IntrinsicsCalibrationPreset.Upgrade(preset));
            Assert.Equal(1152d, upgraded.IntrinsicMatrix.M00);
            Assert.Equal(540d, upgraded.IntrinsicMatrix.M12);
            Assert.Equal(-0.02d, upgraded.DistortionCoefficients.K3);
            Assert.True(upgraded.IsBuiltInPreset);
            Assert.Equal("Phone", upgraded.PresetName);
        }
    }
}
