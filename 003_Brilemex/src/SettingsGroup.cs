using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    /// Simple component of a settings block. A title and a container for the various values.
    /// </summary>
    public sealed class SettingsGroup : MonoBehaviour
    {
        /// <summary>
        /// Setting rows are meant to be parented under Content, while HeaderLabel holds the group
        /// title.
        /// </summary>
        public Transform Content;
        public Text HeaderLabel;

        public string Header
        {
            get => HeaderLabel.text;
            set => HeaderLabel.text = value;
        }
    }
}
