/*
 * Fills a settings tab with slider panels for eye rotation and face blendshapes, read from the
 * armature of the CurrentProject found in Awake. OnEnable hands BuildSliders to a new Reaction and
 * OnDisable disposes it. BuildSliders returns ClearSliders, which passes content to
 * TransformExtensions.DestroyChildren, or null when it built nothing. The symmetric toggle writes
 * into a StateCell that BuildSliders reads to decide whether left and right controls share one
 * slider. The reset button walks every FaceBlendShape index and passes each one to the pose
 * visualizer.
 */
#nullable enable

using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Brilemex;
using Brilemex.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Brilemex.BlendShapeTables;

// ReSharper disable AccessToStaticMemberViaDerivedType

namespace Brilemex {
    public sealed class TabBlendshapesSettings : MonoBehaviour {
        [SerializeField] private Transform                   content;
        [SerializeField] private TextMeshProUGUI             headerPrefab;
        [SerializeField] private MinMaxSlider                sliderPrefab;
        [SerializeField] private UnityEngine.UI.Toggle       symmetricToggle;
        [SerializeField] private UnityEngine.UI.Button       resetButton;
        private          CurrentProject?                     currentProject;
        /// <summary>
        /// Holds the Reaction created by each OnEnable so that OnDisable and OnDestroy can dispose
        /// it and empty the list.
        /// </summary>
        private readonly List<Reaction>                      reactions = new();
        /// <summary>
        /// Holds mirror shapes already folded into a primary's slider during the current
        /// BuildSliders pass. It is cleared at the start of the blendshape section so that each
        /// build starts empty.
        /// </summary>
        [NotNull] private readonly List<FaceBlendShape>      handledShapes = new();
        /// <summary>
        /// Starts false, so the first build shows separate left and right controls until the toggle
        /// changes the value.
        /// </summary>
        private                    StateCell<bool>           symmetricState = new(false, null, null);
        private bool Symmetric {
            get => symmetricState.Value;
            set => symmetricState.Value = value;
        }
        private void Awake() {
            // Includes inactive objects, so the project is found even when its GameObject is
            // disabled.
            currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
            symmetricToggle.onValueChanged.AddListener(OnSymmetricChanged);
        }
        private void OnEnable() {
            resetButton.onClick.AddListener(ResetBlendshapes);
            // BuildSliders is passed as a delegate and is not called here. Its return value,
            // ClearSliders or null, goes back to the Reaction.
            reactions.Add(new Reaction(BuildSliders, null, null));
        }
        private void OnDisable() {
            foreach (var s in reactions) s.Dispose();
            reactions.Clear();
        }
        /// <summary>
        /// Reactions are disposed on disable and here, so only the Reaction added by the latest
        /// OnEnable stays live.
        /// </summary>
        private void OnDestroy() {
            foreach (var s in reactions) s.Dispose();
            reactions.Clear();
        }
        private void OnSymmetricChanged(bool a) => Symmetric = a;
#nullable disable
        /// <summary>
        /// Does nothing when the project has no armature. Otherwise it passes each FaceBlendShape
        /// index from 0 up to Count - 1 to the pose visualizer, together with 0f and 1f.
        /// </summary>
        private void ResetBlendshapes() {
            var armature = currentProject.ProjectData.Pc03617cc6dc1979c31400994688daa40f1013a3fe14ebdbe0a5fe93265f6d32c;
            if (armature is null) return;
            for (FaceBlendShape i = 0; (int)i < Count; i++)
                armature.PoseVisualizer.P6b784461ee95e3317048904214a820411ba554921fc1f69aed0cf31111becff8.M5df6f6f2ac2143e290944da3d94e9f2fa3bb85d8c54236e3d10797f5ade26f72(i, 0f, 1f);
        }
        /// <summary>
        /// Builds the eye section first, then the blendshape section, under content. It returns
        /// null before adding anything when there is no armature, no avatar, or a non-human avatar.
        /// Otherwise it returns ClearSliders.
        /// </summary>
        private Action BuildSliders() {
            var armature = currentProject.ProjectData.Pc03617cc6dc1979c31400994688daa40f1013a3fe14ebdbe0a5fe93265f6d32c;
            if (armature is null) return null;
            var avatar = armature.PoseVisualizer.P8109c022bb231194a3fd72acee22a7cad61aa2a04823150e1ae5055f8a583173.avatar;
            if (!avatar) return null;
            if (!avatar.isHuman) return null;
            var leftEyeBone = armature.PoseVisualizer.P8109c022bb231194a3fd72acee22a7cad61aa2a04823150e1ae5055f8a583173.GetBoneTransform(HumanBodyBones.LeftEye);
            var rightEyeBone = armature.PoseVisualizer.P8109c022bb231194a3fd72acee22a7cad61aa2a04823150e1ae5055f8a583173.GetBoneTransform(HumanBodyBones.RightEye);
            // The eye section appears only when the humanoid avatar maps both eye bones. If either
            // bone is missing, the build goes straight to the blendshapes.
            if (leftEyeBone && rightEyeBone) {
                Instantiate(headerPrefab, content).text = "Eye Rotation";
                foreach (BoneGroup e in Enum.GetValues(typeof(BoneGroup))) {
                    // Of Group0 to Group5, symmetric mode keeps only Group4 and Group5, which
                    // gives two panels. Separate mode keeps only Group0 to Group3, which gives
                    // four panels.
                    if (Symmetric
                        && (e == BoneGroup.Group0 || e == BoneGroup.Group1 || e == BoneGroup.Group2 || e == BoneGroup.Group3))
                        continue;
                    if (!Symmetric && (e == BoneGroup.Group4 || e == BoneGroup.Group5))
                        continue;
                    var panel = Instantiate(sliderPrefab, content);
                    // The panel is deactivated before the remap component is added. Under Unity's
                    // rules, that component's Awake and OnEnable then wait until SetActive(true)
                    // below, after the label, format and range are set.
                    panel.gameObject.SetActive(false);
                    var remapPanel = panel.gameObject.AddComponent<EyeRemapPanel>();
                    remapPanel.InitializeEyes(panel, armature, e);
                    panel.Mc6f7ed143e62fe316cfe5d9bdf6c86cfeea72ec324239906483d90b123af1fd2(e switch {
                        BoneGroup.Group0 => "Left Eye Horizontal",
                        BoneGroup.Group1 => "Left Eye Vertical",
                        BoneGroup.Group2 => "Right Eye Horizontal",
                        BoneGroup.Group3 => "Right Eye Vertical",
                        BoneGroup.Group4 => "Eyes Horizontal",
                        BoneGroup.Group5 => "Eyes Vertical",
                        _ => throw new ArgumentOutOfRangeException()
                    });
                    panel.F627f9796be6e8b6d217dab083fc523637acb9d83efe34a020aeb1c5a230048a9 = false;
                    panel.Mff9cba08ccf4086b692baf78fdc5a28a0eb365ea3b8661a0b19e329fa600dc4e("0.00");
                    // Group4 and Group5 read their limits from the same source as Group0 and
                    // Group1, so the combined sliders start from the Left Eye limits.
                    var (min, max) = e switch {
                        BoneGroup.Group0 => (armature.PoseVisualizer.P85a103c65a33935e67079486a761f8b6845c4bf3af7664c75fd16d3e0f89581b.Pc27e24d597a0bc02117fa1cac46244908119b4c3b2c17bacb3f675a6d3496905,
                            armature.PoseVisualizer.P85a103c65a33935e67079486a761f8b6845c4bf3af7664c75fd16d3e0f89581b.P33eb7d528ea0e58112a3e95e802d39c4b7707b3fd6f93746e9ed97cb93354ee5),
                        BoneGroup.Group1 => (armature.PoseVisualizer.P85a103c65a33935e67079486a761f8b6845c4bf3af7664c75fd16d3e0f89581b.P5a7dc87d9886c6181f5f4d0738ae931d78d9620ae8fa0cfe6c3f91d48a795147,
                            armature.PoseVisualizer.P85a103c65a33935e67079486a761f8b6845c4bf3af7664c75fd16d3e0f89581b.P1e7add2c2cdcd818eaffbdc9dfad7cf854baaba6152106e0710c8f3afa08d982),
                        BoneGroup.Group2 => (armature.PoseVisualizer.P22e80a3cca4123ba376039922b3ea5b4d54d3b7982a0121ba43df7ca2ff554ac.Pc27e24d597a0bc02117fa1cac46244908119b4c3b2c17bacb3f675a6d3496905,
                            armature.PoseVisualizer.P22e80a3cca4123ba376039922b3ea5b4d54d3b7982a0121ba43df7ca2ff554ac.P33eb7d528ea0e58112a3e95e802d39c4b7707b3fd6f93746e9ed97cb93354ee5),
                        BoneGroup.Group3 => (armature.PoseVisualizer.P22e80a3cca4123ba376039922b3ea5b4d54d3b7982a0121ba43df7ca2ff554ac.P5a7dc87d9886c6181f5f4d0738ae931d78d9620ae8fa0cfe6c3f91d48a795147,
                            armature.PoseVisualizer.P22e80a3cca4123ba376039922b3ea5b4d54d3b7982a0121ba43df7ca2ff554ac.P1e7add2c2cdcd818eaffbdc9dfad7cf854baaba6152106e0710c8f3afa08d982),
                        BoneGroup.Group4 => (armature.PoseVisualizer.P85a103c65a33935e67079486a761f8b6845c4bf3af7664c75fd16d3e0f89581b.Pc27e24d597a0bc02117fa1cac46244908119b4c3b2c17bacb3f675a6d3496905,
                            armature.PoseVisualizer.P85a103c65a33935e67079486a761f8b6845c4bf3af7664c75fd16d3e0f89581b.P33eb7d528ea0e58112a3e95e802d39c4b7707b3fd6f93746e9ed97cb93354ee5),
                        BoneGroup.Group5 => (armature.PoseVisualizer.P85a103c65a33935e67079486a761f8b6845c4bf3af7664c75fd16d3e0f89581b.P5a7dc87d9886c6181f5f4d0738ae931d78d9620ae8fa0cfe6c3f91d48a795147,
                            armature.PoseVisualizer.P85a103c65a33935e67079486a761f8b6845c4bf3af7664c75fd16d3e0f89581b.P1e7add2c2cdcd818eaffbdc9dfad7cf854baaba6152106e0710c8f3afa08d982),
                        _ => throw new ArgumentOutOfRangeException()
                    };
                    // Eye sliders use a -180 to 180 track, with the stored limits as the initial
                    // min and max.
                    panel.M04d7e2b190f7798b0114ad41fb87177aa4c8857ebc69eef15008632510addfa3(min, max, -180, 180, false);
                    panel.gameObject.SetActive(true);
                }
            }
            Instantiate(headerPrefab, content).text = "Blendshapes";
            handledShapes.Clear();
            for (FaceBlendShape e = 0; (int)e < Count; e++) {
                // Skips a mirror shape that an earlier primary already covers in symmetric mode.
                if (handledShapes.Contains(e)) continue;
                var old = Instantiate(sliderPrefab, content);
                // Deactivated for the same reason as the eye panels, so BlendshapeRemapPanel wakes
                // only after setup is done.
                old.gameObject.SetActive(false);
                var remapPanel = old.gameObject.AddComponent<BlendshapeRemapPanel>();
                FaceBlendShape? secondBlendshape = null;
                var shapeName = e.ToString();
                if (Symmetric && e.IsPrimary()) {
                    // Drops the last four characters of the enum name to make the shared label.
                    // For example, a ten-character name keeps its first six characters.
                    shapeName = shapeName[..^4];
                    secondBlendshape = e.GetMirror();
                    // Recording the mirror here stops the loop from building a second panel for it
                    // when it reaches that index.
                    handledShapes.Add(secondBlendshape.Value);
                }
                remapPanel.InitializeBlendshapes(old, e, secondBlendshape, armature);
                old.Mc6f7ed143e62fe316cfe5d9bdf6c86cfeea72ec324239906483d90b123af1fd2(shapeName);
                old.F627f9796be6e8b6d217dab083fc523637acb9d83efe34a020aeb1c5a230048a9 = false;
                var (min, max) = armature.PoseVisualizer.P6b784461ee95e3317048904214a820411ba554921fc1f69aed0cf31111becff8.M51a4af053553f0e12ad6f8bb9d15b1ff20e38492ea3ba7d5696b65901612a50b(e);
                // When either limit is unknown, the panel receives false here and both ends of its
                // range fall back to 0 on the 0 to 1 track.
                if (!min.HasValue || !max.HasValue)
                    old.Mafce06500d78840b64a509cf86deb737c3f99e9699d31457367c88376b0848d4(false);
                old.M04d7e2b190f7798b0114ad41fb87177aa4c8857ebc69eef15008632510addfa3(min ?? 0, max ?? 0, 0, 1, false);
                old.gameObject.SetActive(true);
            }
            return ClearSliders;
        }
        /// <summary>
        /// Handed back from BuildSliders as the cleanup action. It removes the headers and panels
        /// by passing content to DestroyChildren.
        /// </summary>
        private void ClearSliders() => TransformExtensions.DestroyChildren(content);
#nullable restore
    }
}
