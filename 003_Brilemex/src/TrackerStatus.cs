/*
 * A component that only holds a serialized TextMeshPro icon reference.
 */
using TMPro;
using UnityEngine;

namespace Brilemex
{
   public sealed class TrackerStatus : MonoBehaviour
   {
      [SerializeField]
      private TextMeshPro icon;
   }
}
