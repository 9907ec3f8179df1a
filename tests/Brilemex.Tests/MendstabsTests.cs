using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Brilemex;
using Brilemex.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brilemex.Tests
{
    /// <summary>The export tab's threshold field and a take's audio through a saved project.</summary>
    public sealed class MendstabsTests
    {
        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(target, value);

        [Fact]
        public void ExportThresholdKeepsItsValueUnderACommaCulture()
        {
            var go = new GameObject("Export");
            go.SetActive(false);
            var tab = go.AddComponent<TabExport>();
            foreach (var field in new[] { "_exportClipsAsSeparateAnimations", "_includeMesh", "_keyframeReduction", "_exportOnlyPoses", "_exportStartWithTPose", "_exportWithOriginBasedOnFirstFrame" })
                Set(tab, field, new GameObject(field).AddComponent<Toggle>());
            var threshold = new GameObject("Threshold").AddComponent<TMP_InputField>();
            Set(tab, "_keyframeReductionThreshold", threshold);
            Set(tab, "_keyframeReductionThresholdParent", new GameObject("ThresholdParent"));
            var before = Settings.KeyframeReductionThresholdOnExport.Value;
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Settings.KeyframeReductionThresholdOnExport.Value = 0.25f;
                go.SetActive(true);
                // The field shows "0.25"; ending the edit keeps it.
                typeof(TabExport).GetMethod("OnKeyframeReductionThresholdEndEdit", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(tab, new object[] { threshold.text });
                Assert.Equal(0.25f, Settings.KeyframeReductionThresholdOnExport.Value);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                Settings.KeyframeReductionThresholdOnExport.Value = before;
            }
        }

        [Fact]
        public void StereoAudioOfATakeOpensWithItsLength()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".brilemex");
            var clip = AudioClip.Create("tone", 4, 2, 44100, false);
            clip.SetData(new[] { 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f }, 0);
            var project = new SerializedProject {
                FrameRate = new FrameRate { Rate = 30m }, LastSavedByApplicationName = "Brilemex", LastSavedTimestamp = "2024-01-01",
                Brilemexs = new List<global::Brilemex.Serialization.Brilemex>(), NextAvailableTakeNumber = 2,
                SkyboxTextures = new List<MeshFromTexture>(), TwoDimensionalTexture = new List<MeshFromTexture>(),
                Takes = new List<Take> { new Take { Id = 1, Name = "Take 1", Visible = true, AnimationBundle = new AnimationBundle {
                    Audio = new AudioClipAnimation { AudioClip = clip }, Body = BodyAnimation.Upgrade(null), Face = FaceAnimation.Upgrade(null),
                    FootContacts = FootContactAnimation.Upgrade(null) } } },
                Timeline = new Timeline { Annotations = new List<Annotation>(), Tracks = new List<Track>() }
            };
            try
            {
                ProjectDeserializer.WriteToFile(project, path, true);
                var opened = ProjectDeserializer.Deserialize(path).Takes[0].AnimationBundle.Audio.AudioClip;
                Assert.Equal(4, opened.samples);
                Assert.Equal(2, opened.channels);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
