using UnityEngine;
using TMPro;

namespace Brilemex
{
    /// <summary>
    /// Unified hotkey UI component that contains four hotkey text components
    /// </summary>
    public sealed class HotkeyUI : MonoBehaviour
    {
        public TMP_Text TitleText;

        public TMP_Text KeyText;

        public TMP_Text DescriptionText;

        public TMP_Text ValueText;
    }
}
