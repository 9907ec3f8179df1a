/*
 * Floating menu window with four tabs that can be dragged by a handle or docked to fill a parent.
 * Awake pairs tab buttons with tab contents by array index and wires up the drag and close
 * handlers. DragStart records an offset, Update moves the window while dragging, and DragEnd stops
 * the drag and snaps the position. Docking disables dragging, and closing a docked window raises
 * CloseRequested instead of hiding it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class MenuWindow : MonoBehaviour
    {
        public DraggableHandle DragHandle;
        [SerializeField] private Button closeButton;
    
        [SerializeField] private MenuTabButton environmentTabButton;
        [SerializeField] private MenuTabButton fileTabButton;
        [SerializeField] private MenuTabButton hotkeysTabButton;
        [SerializeField] private MenuTabButton optionsTabButton;

        [field: SerializeField] public EnvironmentTab Environment { get; private set; }
        [field: SerializeField] public FileTab Files { get; private set; }
        [field: SerializeField] public HotkeysTab Hotkeys { get; private set; }
        [field: SerializeField] public SettingsTab Settings { get; private set; }
        
        private Vector2 dragStartOffset;
        private bool isDragging;
        private RectTransform rectTransform;

        private MenuTabButton[] tabButtons;
        private MonoBehaviour[] tabContents;

        public bool IsDocked { get; private set; }

        public event Action CloseRequested;

        private void Awake()
        {
            rectTransform = (RectTransform)transform;

            // The button and content arrays are parallel: index 0 is files, 1 environment, 2
            // options/settings and 3 hotkeys. SelectTab(0) below opens the files tab.
            tabButtons = new[]
            {
                fileTabButton, environmentTabButton, optionsTabButton, hotkeysTabButton,
            };
        
            tabContents = new MonoBehaviour[]
            {
                Files, Environment, Settings, Hotkeys
            };
            
            for (int tabIndex = 0; tabIndex < tabContents.Length; tabIndex++)
            {
                // Copying the loop variable gives each listener its own index; capturing tabIndex
                // directly would leave every button using its final value, 4.
                int capturedTabIndex = tabIndex;
                tabButtons[tabIndex].ClickEvent.AddListener(() => SelectTab(capturedTabIndex));
            }

            DragHandle.PointerDownCallback += DragStart;
            DragHandle.PointerUpCallback += DragEnd;
            closeButton.onClick.AddListener(Close);
        
            SelectTab(0);
        }
        
        public void Dock(RectTransform parent)
        {
            IsDocked = true;
            isDragging = false;
            
            RectTransform rect = (RectTransform)transform;
            rect.SetParent(parent, false);

            LayoutElement layoutElement = GetComponent<LayoutElement>();
            if (layoutElement == null)
            {
                layoutElement = gameObject.AddComponent<LayoutElement>();
            }

            // Ignoring layout keeps any layout group on the parent from positioning the window, so
            // the stretched anchors and zero offsets below make it fill the parent exactly.
            // SetAsLastSibling then draws it above its siblings.
            layoutElement.ignoreLayout = true;
            
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.pivot = new Vector2(0.5f, 0.5f);
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
            
            rect.SetAsLastSibling();
        }

        private void DragStart(PointerEventData eventData)
        {
            if (IsDocked)
            {
                return;
            }
            
            // The offset is the window position minus the pointer position, both in the scaler's
            // inch units, so Update can add it back and the window keeps its grab point instead of
            // jumping.
            dragStartOffset = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y) - BrilemexCanvasScaler.GetMousePositionInches();
            isDragging = true;
        }

        private void DragEnd(PointerEventData eventData)
        {
            if (IsDocked)
            {
                return;
            }
            isDragging = false;
            
            // Make sure the window is positioned at an integer position
            rectTransform.anchoredPosition = new Vector2(Mathf.Round(rectTransform.anchoredPosition.x), Mathf.Round(rectTransform.anchoredPosition.y));
        }

        private void SelectTab(int desiredTabIndex)
        {
            for (int tabIndex = 0; tabIndex < tabContents.Length; tabIndex++)
            {
                tabButtons[tabIndex].SetSelected(tabIndex == desiredTabIndex);
                tabContents[tabIndex].gameObject.SetActive(tabIndex == desiredTabIndex);
            }
        }

        private void Update()
        {
            if (isDragging && !IsDocked)
            {
                // Example: a window at (120, -40) grabbed with the pointer at (100, -50) gives an
                // offset of (20, 10). Moving the pointer to (200, -60) puts the window at (220,
                // -50), before x is clamped to [-380, width - 80] and y to [-height + 20, -1].
                Vector2 destination = BrilemexCanvasScaler.GetMousePositionInches() + dragStartOffset;
                destination.x = Mathf.Clamp(destination.x, -380, BrilemexCanvasScaler.GetScreenWidthInches() - 80);
                destination.y = Mathf.Clamp(destination.y, -BrilemexCanvasScaler.GetScreenHeightInches() + 20, -1);
                rectTransform.anchoredPosition = destination;
            }
        }

        private void Close()
        {
            // A docked window only notifies CloseRequested subscribers and stays active; an
            // undocked one deactivates itself.
            if (IsDocked)
            {
                CloseRequested?.Invoke();
                return;
            }
            gameObject.SetActive(false);
        }
    }
}
