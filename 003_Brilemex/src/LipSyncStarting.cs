/*
 * Wires lip-sync to the selected character by finding its first skinned mesh that has blend
 * shapes, handing it to the morph target and filling the viseme-to-blend-shape table by matching
 * shape names against VisemeNames. The morph target's object is activated only once a mesh is
 * found.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using static OVRLipSync;

namespace Brilemex
{
    /// <summary>
    /// On enable, points the lip-sync morph target at the current brilemex's face mesh and maps
    /// each viseme to a blend shape index.
    /// </summary>
    public sealed class LipSyncStarting : MonoBehaviour
    {
        /// <summary>
        /// Keyed by Enum, so Viseme keys and the lookup below are boxed; lookups still match by
        /// value through Enum equality.
        /// </summary>
        public static readonly Dictionary<Enum, string> VisemeNames = new()
        {
            { Viseme.sil, "viseme_sil" },
            { Viseme.PP, "viseme_PP" },
            { Viseme.FF, "viseme_FF" },
            { Viseme.TH, "viseme_TH" },
            { Viseme.DD, "viseme_DD" },
            { Viseme.kk, "viseme_kk" },
            { Viseme.CH, "viseme_CH" },
            { Viseme.SS, "viseme_SS" },
            { Viseme.nn, "viseme_nn" },
            { Viseme.RR, "viseme_RR" },
            { Viseme.aa, "viseme_aa" },
            { Viseme.E, "viseme_E" },
            { Viseme.I, "viseme_I" },
            { Viseme.O, "viseme_O" },
            { Viseme.U, "viseme_U" }
        };

        [SerializeField] private CurrentProject _currentProject;
        [SerializeField] private OVRLipSyncContextMorphTarget _morphTarget;

        /// <summary>
        /// Last character handled, compared on each enable to skip repeat setup.
        /// </summary>
        private Brilemex _brilemex;

        private void OnEnable()
        {
            // Runs again only when the project's brilemex differs from the last one handled; a
            // null brilemex is still recorded.
            if (_currentProject.ProjectData.SelectedBrilemex == _brilemex) return;
            _brilemex = _currentProject.ProjectData.SelectedBrilemex;
            if (_brilemex is not null)
            {
                SkinnedMeshRenderer[] skinnedMeshRenderers = _brilemex.Rig.Root
                    .GetComponentsInChildren<SkinnedMeshRenderer>();

                // Only logs; with no renderers the loop finds nothing and the null check below
                // returns.
                if (skinnedMeshRenderers.Length == 0)
                    Debug.LogError("Could not find any skinnedMeshRenderers, that are needed for lip sync");

                SkinnedMeshRenderer targetSkinnedMeshRenderer = null;

                foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
                {
                    // The first renderer in GetComponentsInChildren order with any blend shape is
                    // used, even if others have more.
                    if (skinnedMeshRenderer.sharedMesh.blendShapeCount > 0)
                    {
                        Debug.Log("This mesh has blendShapes", skinnedMeshRenderer.gameObject);

                        targetSkinnedMeshRenderer = skinnedMeshRenderer;
                        break;
                    }
                }

                if (targetSkinnedMeshRenderer == null)
                {
                    Debug.LogError("The model does not contail skinnedMeshRenderers with BlendShapes");
                    // Returns after _brilemex was already recorded, so re-enabling with the same
                    // character does not retry.
                    return;
                }

                _morphTarget.skinnedMeshRenderer = targetSkinnedMeshRenderer;

                // Values come in ascending underlying-value order, and j doubles as the index into
                // visemeToBlendTargets, so that array's slots must follow the enum order.
                System.Collections.IList visemesArray = Enum.GetValues(typeof(Viseme));

                int blendShapeCount = targetSkinnedMeshRenderer.sharedMesh.blendShapeCount;

                for (int i = 0; i < blendShapeCount; i++)
                {
                    string shapeName = targetSkinnedMeshRenderer.sharedMesh.GetBlendShapeName(i);

                    for (int j = 0; j < visemesArray.Count; j++)
                    {
                        Viseme viseme = (Viseme)visemesArray[j];

                        // Substring match, so a shape such as "Head.viseme_aa" also counts; when
                        // several shapes match one viseme, the highest blend shape index wins
                        // because i grows, and visemes with no match keep their earlier entry.
                        if (shapeName.Contains(VisemeNames[viseme]))
                            _morphTarget.visemeToBlendTargets[j] = i;
                    }
                }

                // Activated only after the renderer and table are set.
                _morphTarget.gameObject.SetActive(true);
            }
        }
    }
}
