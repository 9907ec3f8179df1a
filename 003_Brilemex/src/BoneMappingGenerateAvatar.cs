using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    ///     Represents the Generate Avatar controls in the Bone Mapping panel of the Rig tab.
    /// </summary>
    public sealed class BoneMappingGenerateAvatar : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Controls of the avatar-generation section. This class only holds the references, which
        /// are set in the inspector.
        /// </summary>
        public Button generateButton = null!;
        public Button cancelButton = null!;
        public Button applyButton = null!;
        public Toggle optionToggle = null!;
        public Button resetButton = null!;
        public Button closeButton = null!;
        public Button helpButton = null!;
        public CustomSlider2 progressSlider = null!;
    }
}
