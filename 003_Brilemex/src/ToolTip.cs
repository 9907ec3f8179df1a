using TMPro;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// The single hover tooltip of the window: one text box moved to the pointer or to a control's
    /// corner.
    /// </summary>
    public sealed class ToolTip : MonoBehaviour
    {
        [SerializeField] private TMP_Text text;

        public static ToolTip Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
            gameObject.SetActive(false);
        }

        public void ShowToolTip(string message, Vector2 position, bool anchoredToControl)
        {
            text.text = message;
            transform.position = position;
            gameObject.SetActive(true);
        }

        public void HideToolTip()
        {
            gameObject.SetActive(false);
        }
    }
}
