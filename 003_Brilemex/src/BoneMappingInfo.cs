using UnityEngine;
using TMPro;

namespace Brilemex
{
    /// <summary>
    ///     Info panel showing a title and a description.
    /// </summary>
    public sealed class BoneMappingInfo : MonoBehaviour
    {
        /// <summary>
        /// Labels filled by other code. This class holds only the references.
        /// </summary>
        public TMP_Text titleLabel;
        public TMP_Text descriptionLabel;
    }
}
