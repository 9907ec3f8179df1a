/*
 * Holds a text label and a button for a Unity UI panel, linked in the Inspector through serialized
 * private fields; other code reads them through properties whose private setters leave
 * reassignment to this class alone.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class HiddenTrackHeaderPanel : MonoBehaviour
    {
        /// <summary>
        /// Stays null until a text component is assigned in the Inspector, so callers of TitleText
        /// must not assume it is set.
        /// </summary>
        [SerializeField]
        private TMP_Text titleText;

        [SerializeField]
        private Button actionButton;

        public TMP_Text TitleText
        {
            get
            {
                return titleText;
            }

            private set
            {
                titleText = value;
            }
        }

        public Button ActionButton
        {
            get
            {
                return actionButton;
            }

            private set
            {
                actionButton = value;
            }
        }
    }
}
