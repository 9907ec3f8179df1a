using UnityEngine;
using TMPro;

namespace Brilemex
{
    /// <summary>
    /// Hotkey group component that holds the group's label text component
    /// </summary>
    public sealed class HotkeyGroup : MonoBehaviour
    {
        public TMP_Text LabelText;
    }
}
