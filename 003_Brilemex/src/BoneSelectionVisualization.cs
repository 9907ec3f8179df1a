/*
 * Keeps a serialized list of bone selection entries and, in ApplyBones, gives each entry the bone
 * at the same index of BoneGroups.AllBones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex
{
  /// <summary>
  ///   Show a highlight rectangle around the selected bones.
  /// </summary>
  public sealed class BoneSelectionVisualization : MonoBehaviour
  {
    [FormerlySerializedAs("selectedBones")]
    public List<BoneSelection> SelectedBones = new List<BoneSelection>();

    [SerializeField]
    BoneSelection boneSelectionPrefab;

    [SerializeField]
    Image boneSelectionPointPrefab;

    readonly List<Vector3> boundsBuffer = new List<Vector3>();

    public UnityEvent Changed => changed;

    readonly UnityEvent changed = new UnityEvent();

    [Availability(StepKind.Step2, LogLevel.Info)]
    public void ApplyBones()
    {
      // Pairs by index: SelectedBones needs at least AllBones.Count entries or the list indexer
      // throws, and entries past that count keep their previous Bone.
      for (var i = 0; i < BoneGroups.AllBones.Count; i++)
      {
        var humanBone = BoneGroups.AllBones[i];
        SelectedBones[i].Bone = humanBone;
      }
    }
  }
}
