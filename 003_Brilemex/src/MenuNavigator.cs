/*
 * Builds and drives a tab bar. Initialize instantiates a button from a prefab for each Tab in the
 * serialized array. Clicking a button shows that tab's object, hides the others, marks the
 * matching button selected and raises TabSelected. SelectTab and SetTabVisible pair button i with
 * tabs[i], which holds while buttons are created through Initialize and AddTab. Initialize runs
 * once, from Start or earlier, and a tab added after that gets its button immediately.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class MenuNavigator : MonoBehaviour
    {
        [SerializeField]
        private TabButton tabSwitcherPrefab;
        
        [SerializeField]
        private Transform parent;
        
        /// <summary>
        /// Raised at the end of every SelectTab with the tab that was shown.
        /// </summary>
        public UnityEvent<Tab> TabSelected = new UnityEvent<Tab>();
        
        [SerializeField]
        private Tab[] tabs = { };

        /// <summary>
        /// Buttons in creation order; index i is expected to belong to tabs[i].
        /// </summary>
        private readonly List<TabButton> tabSwitchers = new List<TabButton>();
        
        /// <summary>
        /// The tab's Type picks the layout: Option0 is a text label only with no tooltip, Option1
        /// is an icon with the label as tooltip, and Option2 shows both. Any other value keeps the
        /// prefab's defaults.
        /// </summary>
        public void CreateTabButton(Tab tab)
        {
            var tabName = tab.Label;
            var tabSwitcher = Instantiate(tabSwitcherPrefab, parent);
            tabSwitcher.name = tabName;
            tabSwitcher.mainButton.interactable = tab.IsEnabled;
            switch (tab.Type)
            {
                case ScaleMode.Option0:
                {
                    tabSwitcher.titleLabel.gameObject.SetActive(true);
                    tabSwitcher.content.gameObject.SetActive(false);
                    tabSwitcher.titleLabel.text = tabName;
                    tabSwitcher.tooltip.enabled = false;
                    break;
                }
                case ScaleMode.Option1:
                {
                    tabSwitcher.titleLabel.gameObject.SetActive(false);
                    tabSwitcher.content.gameObject.SetActive(true);
                    tabSwitcher.badge.sprite = tab.Icon;
                    tabSwitcher.tooltip.tooltipText = tabName;
                    break;
                }
                case ScaleMode.Option2:
                {
                    tabSwitcher.titleLabel.gameObject.SetActive(true);
                    tabSwitcher.content.gameObject.SetActive(true);
                    tabSwitcher.titleLabel.text = tabName;
                    tabSwitcher.badge.sprite = tab.Icon;
                    tabSwitcher.tooltip.tooltipText = tabName;
                    break;
                }
            }
            // The lambda captures the tab itself, so a click selects it by reference rather than
            // by position.
            tabSwitcher.mainButton.onClick.AddListener(() => SelectTab(tab));
            tabSwitchers.Add(tabSwitcher);
        }

        public void AddTab(Tab newTab)
        {
            // Adding a tab that is already present does nothing. Otherwise the array grows by one
            // through a full copy.
            if (Array.IndexOf(tabs, newTab) >= 0)
            {
                return;
            }
            var newTabs = new Tab[tabs.Length + 1];
            tabs.CopyTo(newTabs, 0);
            newTabs[tabs.Length] = newTab;
            tabs = newTabs;
            // A new tab starts hidden and is shown only by SelectTab.
            newTab.gameObject.SetActive(false);
            // Before Initialize, the button is made later by Initialize's loop over tabs, so
            // creating it here as well would duplicate it.
            if (hasCompletedStart)
            {
                CreateTabButton(newTab);
            }
        }

        /// <summary>
        /// Set once Initialize has run. It blocks repeat initialization and tells AddTab whether
        /// buttons already exist.
        /// </summary>
        bool hasCompletedStart;

        public void Initialize([CanBeNull] Tab tab = null)
        {
            if (!hasCompletedStart)
            {
                // Clears everything under parent, then empties tabSwitchers, so the list starts
                // again in step with tabs.
                TransformExtensions.DestroyChildren(parent.transform);
                BuildNavigationUI();
                foreach(var newTab in tabs)
                {
                    CreateTabButton(newTab);
                }
                // Needs at least one tab. The first tab is selected as the default.
                SelectTab(tabs[0]);
                hasCompletedStart = true;
                // A requested tab is selected after the default and so wins. Start passes null and
                // keeps tabs[0].
                if (tab != null) {
                    SelectTab(tab);
                }
            }
        }
        
        /// <summary>
        /// Hides every other tab and then highlights button activeTabIndex. For a tab not in the
        /// array the index stays 0, so the first button is highlighted while the given tab is still
        /// shown.
        /// </summary>
        public void SelectTab(Tab tab)
        {
            var activeTabIndex = 0;
            for (var i = 0; i < tabs.Length; i++)
            {
                var navigationTab = tabs[i];
                if (navigationTab != tab)
                {
                    navigationTab.gameObject.SetActive(false);
                }
                else
                {
                    activeTabIndex = i;
                }
            }
            for (var i = 0; i < tabSwitchers.Count; i++)
            {
                tabSwitchers[i].SetSelected(i == activeTabIndex);
            }
            // The chosen tab is activated only after the others are hidden.
            if (!tab.gameObject.activeSelf)
            {
                tab.gameObject.SetActive(true);
            }
            TabSelected.Invoke(tab);
        }

        /// <summary>
        /// Shows or hides only the button, not the tab's content. A tab that is not found falls
        /// back to index 0 and toggles the first button.
        /// </summary>
        public void SetTabVisible(Tab tab, bool active)
        {
            var index = 0;
            for (var i = 0; i < tabs.Length; i++)
            {
                if (tabs[i] == tab)
                {
                    index = i;
                    break;
                }
            }
            tabSwitchers[index].gameObject.SetActive(active);
        }
        
        private void BuildNavigationUI()
        {
            // Walks backwards so RemoveAt does not shift entries that are still to be visited.
            for (var i = tabSwitchers.Count - 1; i > -1; i--)
            {
                var navigationButton = tabSwitchers[i];
                tabSwitchers.RemoveAt(i);
                // Remove all references
                navigationButton.mainButton.onClick.RemoveAllListeners();
                Destroy(navigationButton.gameObject);
            }
        }

        /// <summary>
        /// If other code already called Initialize with a tab, this call does nothing.
        /// </summary>
        void Start()
        {
            Initialize();
        }
    }
}
