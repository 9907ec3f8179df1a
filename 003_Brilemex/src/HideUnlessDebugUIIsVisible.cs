/*
 * Shows its game object only while the debug UI setting is on, applying the current value in Awake
 * and again on each change.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class HideUnlessDebugUIIsVisible : MonoBehaviour
    {
        private void Awake()
        {
            // The handler stays subscribed until OnDestroy, so it can reactivate this object after
            // it has hidden itself.
            OnDebugValueChanged();
            Settings.EnableDebugUI.Changed += OnDebugValueChanged;
        }
        
        private void OnDestroy()
        {
            Settings.EnableDebugUI.Changed -= OnDebugValueChanged;
        }

        private void OnDebugValueChanged()
        {
            gameObject.SetActive(Settings.EnableDebugUI);
        }
    }
}
