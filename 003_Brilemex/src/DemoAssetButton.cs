/*
 * Turns a click on buttonToClickFor into the Selected event, which carries the Category, the Title
 * and the caption's text. The click listener is attached in OnEnable and removed in OnDisable, so
 * each enable cycle holds a single subscription.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Brilemex
{
    public sealed class DemoAssetButton : MonoBehaviour {
        public enum AssetCategory {
            Category0,
            Category1,
            Category2,
            Category3,
            Category4
        }
        /// <summary>
        /// Readonly, so callers can add listeners but cannot replace the event instance.
        /// </summary>
        public readonly UnityEvent<AssetCategory, string, string> Selected = new UnityEvent<AssetCategory, string, string>();
        public AssetCategory Category;

        [SerializeField] Button buttonToClickFor;

        [SerializeField] string linkString;

        [SerializeField] Image mSetIcon;

        [SerializeField] TMP_Text mSetName;

        public string Title {
            // Title reads and writes the serialized linkString, which is the string passed as the
            // second Selected argument.
            get => linkString;
            set => linkString = value;
        }

        public Image Icon {
            get => mSetIcon;
            private set => mSetIcon = value;
        }

        public TMP_Text Caption {
            get => mSetName;
            private set => mSetName = value;
        }

        /// <summary>
        /// A null Caption sends an empty string in place of the caption text.
        /// </summary>
        void HandleButtonClick() { Selected.Invoke(Category, Title, Caption?.text ?? ""); }

        void OnDisable() {
            // Clear event listener
            buttonToClickFor.onClick.RemoveListener(HandleButtonClick);
        }

        void OnEnable() {
            // Setup event listener
            buttonToClickFor.onClick.AddListener(HandleButtonClick);
        }
    }
}
