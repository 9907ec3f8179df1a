using System;
using System.Reflection;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Drives the tabs of the left column of the menu and the optional Settings tab that is built at runtime.
    /// </summary>
    public sealed class LeftSideTabs : MonoBehaviour
    {
        [SerializeField] private MenuNavigator m_MenuNavigator;
        [SerializeField] private Tab m_HomeTab;
        [SerializeField] private Tab m_DownloadsTab;

        private Tab m_SettingsTab;
        private Tab m_LastActiveTab;

        /// <summary>Raised whenever the navigator selects a tab.</summary>
        public event Action TabChanged;

        /// <summary>Opens the first tab of the left column.</summary>
        public void SelectFirstTab()
        {
            m_MenuNavigator.SelectTab(m_HomeTab);
        }

        /// <summary>Opens the second tab of the left column.</summary>
        public void SelectSecondTab()
        {
            m_MenuNavigator.SelectTab(m_DownloadsTab);
        }

        /// <summary>Whether the first tab is currently shown in the left column.</summary>
        public bool IsFirstTabActive()
        {
            return m_HomeTab.gameObject.activeInHierarchy;
        }

        /// <summary>Whether the second tab is currently shown in the left column.</summary>
        public bool IsSecondTabActive()
        {
            return m_DownloadsTab.gameObject.activeInHierarchy;
        }

        /// <summary>Whether the Settings tab has been built and is currently active.</summary>
        public bool HasSettingsTab()
        {
            // This checks activeSelf, not activeInHierarchy, so it is true even when a parent is
            // hidden. A built tab that was never activated counts as absent.
            return m_SettingsTab != null && m_SettingsTab.gameObject.activeSelf;
        }

        /// <summary>Opens the Settings tab, if it has been built.</summary>
        public void SelectSettingsTab()
        {
            if (m_SettingsTab != null)
            {
                m_MenuNavigator.SelectTab(m_SettingsTab);
            }
        }

        /// <summary>
        /// Opens the most recently selected tab other than Settings, or the second tab when none was selected yet.
        /// </summary>
        public void SelectAvailableTab()
        {
            // Without an active Settings tab, the current selection is left unchanged.
            if (!HasSettingsTab())
            {
                return;
            }

            m_MenuNavigator.SelectTab(m_LastActiveTab != null ? m_LastActiveTab : m_DownloadsTab);
        }

        /// <summary>
        /// Toggles the view. When Settings is built and active, it returns to the last other tab.
        /// Otherwise it tries Settings, which does nothing if Settings was never built.
        /// </summary>
        public void Refresh()
        {
            if (HasSettingsTab())
            {
                SelectAvailableTab();
                return;
            }

            SelectSettingsTab();
        }

        /// <summary>
        /// Builds the Settings tab next to the first tab and registers it with the navigator. Does nothing when it already exists.
        /// </summary>
        public void AddSettingsTab(Sprite icon)
        {
            if (m_SettingsTab != null)
            {
                return;
            }

            Transform parent = m_HomeTab.transform.parent;
            GameObject settingsObject = new GameObject("SettingsTab", typeof(RectTransform));
            // The object stays inactive while it is set up, so Unity holds back Tab's Awake and
            // OnEnable until something activates it. They will then see the name, type and icon
            // set below.
            settingsObject.SetActive(false);

            RectTransform rectTransform = (RectTransform)settingsObject.transform;
            // Passing false keeps the local layout instead of preserving the world position.
            rectTransform.SetParent(parent, false);
            // Zero offsets with full anchors stretch the tab over its parent.
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;

            m_SettingsTab = settingsObject.AddComponent<Tab>();
            SetSettingsTabField("text", "Settings");
            SetSettingsTabField("tabType", ScaleMode.Option1);
            SetSettingsTabField("iconSprite", icon);
            m_SettingsTab.IsEnabled = true;

            m_MenuNavigator.AddTab(m_SettingsTab);
        }

        private void SetSettingsTabField(string fieldName, object value)
        {
            // Both public and private fields are looked up, since Tab's fields may not be public.
            // A missing field only logs a warning, and the tab is still built.
            FieldInfo field = typeof(Tab).GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null)
            {
                field.SetValue(m_SettingsTab, value);
                return;
            }

            Debug.LogWarning("Tab." + fieldName + " not found; the Settings tab may show without a label or icon.");
        }

        private void Start()
        {
            // Selections made before Start are neither recorded nor announced.
            m_MenuNavigator.TabSelected.AddListener(OnTabSelectionChanged);
        }

        private void OnTabSelectionChanged(Tab tab)
        {
            if (tab != m_SettingsTab)
            {
                // Settings is never recorded here, so SelectAvailableTab always returns to a
                // non-Settings tab.
                m_LastActiveTab = tab;
            }

            // This fires for every selection, Settings included.
            TabChanged?.Invoke();
        }
    }
}
