/*
 * Holds inspector-assigned references to a mappings component and two tabs, with no behaviour.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class RigContextPanel : MonoBehaviour
    {
        [SerializeField]
        private TabAvatarMappings Mappings = null!;
        [SerializeField]
        private Tab Tab1 = null!;
        [SerializeField]
        private Tab Tab2 = null!;
    }
}
