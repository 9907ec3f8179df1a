using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    ///     Represents a category of mappings in the mappings panel of the Rig tab.
    /// </summary>
    public sealed class MappingCategory : MonoBehaviour
    {
        /// <summary>
        /// The header button and the content object are wired in the inspector. This class holds no
        /// toggle logic.
        /// </summary>
        public TMP_Text titleLabel;
        public GameObject content = null!;
        public Button headerButton = null!;
    }
}
