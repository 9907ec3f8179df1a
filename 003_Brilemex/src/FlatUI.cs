/*
 * Lays out the editor's main window: wires the left panel tabs, the menu button and a context
 * panel whose width the user drags and which is saved to Settings. Start finds the scene's
 * CurrentProject, builds the timeline panel into ContextRect, and registers two Reactions: one
 * picks the display mode from the project's selection and collapse flag and shows or hides panels
 * to match, the other sets the process window title. Update and HandleMenuButtonClicked share a
 * flag so one click on the menu button closes an open menu without reopening it. OnDestroy
 * disposes the Reactions, then the attached handle, then the rig.
 */
using Brilemex.Panels;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class FlatUI : MonoBehaviour
    {
        public enum PanelMode
        {
            None = 0,
            Single = 1,
            Linked = 2,
            Sequence = 5,
            Extended = 6
        }

        [SerializeField] private CamerasPanel camerasPanel;

        public TimelinePanel Timeline
        {
            get { return timelinePanel; }
            private set { timelinePanel = value; }
        }
        [SerializeField] private TimelinePanel timelinePanel;

        public IPanelBuilder CameraRig
        {
            get { return cameraRig; }
            private set { cameraRig = value; }
        }
        /// <summary>
        /// Built in Start by PanelLayouts2.CreateTimelinePanel; disposed in OnDestroy after the
        /// handle it produced.
        /// </summary>
        private IPanelBuilder cameraRig;

        public PanelHandle AttachedRig
        {
            get { return attachedRig; }
            private set { attachedRig = value; }
        }
        /// <summary>
        /// The handle returned by CameraRig.Attach into ContextRect.
        /// </summary>
        private PanelHandle attachedRig;

        [SerializeField] public ClipContextPanel clipContextView;
        [SerializeField] private GameObject clipContextPanelBackdrop;
        [SerializeField] private ContextPanel contextPanel;
        [SerializeField] private Divider contextPanelDivider;
        [SerializeField] private OnlineDocumentationPanel helpPanel;
        [SerializeField] private GameObject imageDisplay;
        [SerializeField] private GameObject placeholderDisplay;
        [SerializeField] private UnityLikeCamera viewportCamera;
        public UnityLikeCamera SceneCamera
        {
            get { return viewportCamera; }
            private set { viewportCamera = value; }
        }
        [SerializeField] private FlyoutContainer flyoutContainer;
        public FlyoutContainer Flyout
        {
            get { return flyoutContainer; }
            private set { flyoutContainer = value; }
        }
        [SerializeField] private RectTransform previewPanelRoot;
        public RectTransform ContextRect
        {
            get { return previewPanelRoot; }
            private set { previewPanelRoot = value; }
        }
        [SerializeField] private LeftSidePanel leftPanel;
        public LeftSidePanel LeftSide
        {
            get { return leftPanel; }
            private set { leftPanel = value; }
        }
        [SerializeField] private MenuWindow menuWindow;
        public MenuWindow Menu
        {
            get { return menuWindow; }
            private set { menuWindow = value; }
        }
        [SerializeField] private NotificationsAndPrompts notificationsAndPrompts;
        public NotificationsAndPrompts Notifications
        {
            get { return notificationsAndPrompts; }
            private set { notificationsAndPrompts = value; }
        }

        private CurrentProject project;
        private readonly List<Reaction> internalDisposables = new List<Reaction>();
        /// <summary>
        /// Lower bound for the context panel width, used both as the LayoutElement minWidth and in
        /// ClampContextPanelWidth.
        /// </summary>
        private const float clipContextMinWidth = 300f;
        /// <summary>
        /// Space of ContextRect the context panel may not take; its upper bound is the ContextRect
        /// width minus this.
        /// </summary>
        private const float clipContextMaxMargin = 400f;
        /// <summary>
        /// Set by Update when a mouse press on the menu button closes the menu; read and cleared by
        /// HandleMenuButtonClicked.
        /// </summary>
        private bool closingMenuFromPointerDown;

        private void Start()
        {
            // Finds the project even if its object is inactive; every handler below dereferences
            // it, so the scene must hold one.
            project = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);

            leftPanel.Tabs.TabChanged += HandleLeftPanelTabChanged;
            leftPanel.MenuButton.onClick.AddListener(HandleMenuButtonClicked);
            contextPanelDivider.FirstButton.onClick.AddListener(HandleContextButtonClicked);
            contextPanelDivider.SecondButton.onClick.AddListener(HandleContextCloseClicked);
            SetupContextPanelResize();
            leftPanel.gameObject.SetActive(true);

            CameraRig = PanelLayouts2.CreateTimelinePanel(project);
            AttachedRig = CameraRig.Attach(ContextRect.transform, 3);
            camerasPanel.PanelObject.gameObject.SetActive(true);
            // Each Reaction is kept so that OnDestroy can dispose it.
            internalDisposables.Add(new Reaction(RefreshViewportDisplayState, null, null));
            internalDisposables.Add(new Reaction(HandleRefreshWindowTitle, null, null));
        }

        private void SetupContextPanelResize()
        {
            LayoutElement contextLayout = contextPanel.GetComponent<LayoutElement>();
            // Without a LayoutElement the panel gets no minimum, no saved width and no drag
            // handler.
            if (contextLayout == null)
            {
                return;
            }
            contextLayout.minWidth = clipContextMinWidth;

            // The saved width is clamped again here, so a value saved under a wider ContextRect
            // cannot exceed the current bound.
            contextLayout.preferredWidth = ClampContextPanelWidth(Settings.ContextPanelWidth.Value);

            PanelSplitter splitter = PanelSplitter.GetOrAdd(contextPanelDivider.gameObject);
            splitter.Dragged += (PointerEventData eventData) =>
            {
                RectTransform panelRect = (RectTransform)contextPanel.transform;
                if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(
                        panelRect,
                        eventData.position,
                        eventData.pressEventCamera,
                        out Vector2 localPoint))
                {
                    return;
                }
                // Width is the distance from the panel's left edge to the pointer: with xMin -200
                // and a local x of 150 this gives 350, then clamped.
                contextLayout.preferredWidth = ClampContextPanelWidth(localPoint.x - panelRect.rect.xMin);
            };
            splitter.DragEnded += () =>
            {
                // Saved only once the drag ends, not on every Dragged event.
                Settings.ContextPanelWidth.Value = contextLayout.preferredWidth;
            };
        }

        private float ClampContextPanelWidth(float width)
        {
            // A zero width means layout has not sized ContextRect yet; then only the minimum
            // applies. With a width of 1000 the bound is 600, so 250 becomes 300 and 800 becomes
            // 600; with a width of 500 the bound is 100, raised to 300, so the width is fixed at
            // 300.
            float totalWidth = ContextRect.rect.width > 0f
            ? ContextRect.rect.width - clipContextMaxMargin
            : float.MaxValue;
            return Mathf.Clamp(width, clipContextMinWidth, Mathf.Max(clipContextMinWidth, totalWidth));
        }

        private void Update()
        {
            // Only the frame of a left-button press matters; the button's onClick fires later, on
            // release.
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            // A press on the menu button closes an open menu; the following click must not reopen it.
            closingMenuFromPointerDown = false;
            if (Menu == null || !Menu.gameObject.activeSelf)
            {
                return;
            }

            RectTransform menuButtonRect = (RectTransform)leftPanel.MenuButton.transform;
            Canvas rootCanvas = menuButtonRect.GetComponentInParent<Canvas>();
            // RectangleContainsScreenPoint takes a null camera for overlay canvases; other render
            // modes use the root canvas's world camera.
            Camera eventCamera = rootCanvas == null || rootCanvas.rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay
                ? null
                : rootCanvas.rootCanvas.worldCamera;
            if (!RectTransformUtility.RectangleContainsScreenPoint(menuButtonRect, Input.mousePosition, eventCamera))
            {
                return;
            }

            // Closing here and setting the flag makes the click handler that follows skip its
            // toggle, which would reopen the menu.
            Menu.gameObject.SetActive(false);
            closingMenuFromPointerDown = true;
        }

        public void HideMenu()
        {
            Menu.gameObject.SetActive(false);
        }

        private void HandleLeftPanelTabChanged()
        {
            // Selection follows the tab: leaving the first tab clears the track, leaving the
            // second clears the take.
            if (!leftPanel.Tabs.IsFirstTabActive())
            {
                project.ProjectData.SelectedTrack = null;
            }
            if (!leftPanel.Tabs.IsSecondTabActive())
            {
                project.ProjectData.SelectedTake = null;
            }
        }

        private void OnDestroy()
        {
            foreach (Reaction disposable in internalDisposables)
            {
                disposable.Dispose();
            }
            internalDisposables.Clear();
            // The handle from CameraRig.Attach is disposed before the rig.
            AttachedRig.Dispose();
            CameraRig.Dispose();
        }

        private void HandleMenuButtonClicked()
        {
            // Consumes the flag set by Update for this same click and leaves the menu closed.
            if (closingMenuFromPointerDown)
            {
                closingMenuFromPointerDown = false;
                return;
            }
            Menu.gameObject.SetActive(!Menu.gameObject.activeSelf);
        }

        private void HandleContextButtonClicked()
        {
            project.ProjectData.IsContextPanelCollapsed = true;
        }

        private void HandleContextCloseClicked()
        {
            project.ProjectData.IsContextPanelCollapsed = false;
        }

        private void RefreshViewportDisplayState()
        {
            PanelMode displayMode;
            // Priority runs clips, then track, then take; one selected clip gives Single even when
            // a track and a take are also set.
            if (project.ProjectData.SelectedClips.Count > 0)
            {
                displayMode = PanelMode.Single;
            }
            else if (project.ProjectData.SelectedTrack != null)
            {
                displayMode = PanelMode.Linked;
            }
            else if (project.ProjectData.SelectedTake != null)
            {
                displayMode = PanelMode.Sequence;
            }
            else
            {
                displayMode = PanelMode.None;
            }

            // While collapsed, only the divider stays, and only when something is selected, with
            // its second button to expand again; the backdrop, placeholder and image display keep
            // their last state because of the early return.
            if (project.ProjectData.IsContextPanelCollapsed)
            {
                contextPanel.gameObject.SetActive(false);
                camerasPanel.LeftCamera.gameObject.SetActive(false);
                contextPanelDivider.gameObject.SetActive(displayMode != PanelMode.None);
                contextPanelDivider.FirstButton.gameObject.SetActive(false);
                contextPanelDivider.SecondButton.gameObject.SetActive(true);
                return;
            }

            clipContextPanelBackdrop.SetActive(displayMode == PanelMode.Single);
            placeholderDisplay.SetActive(displayMode == PanelMode.Linked);
            camerasPanel.LeftCamera.gameObject.SetActive(displayMode == PanelMode.Linked);
            if (displayMode == PanelMode.Linked)
            {
                // Keeps the first tab active so HandleLeftPanelTabChanged does not clear the
                // selected track.
                leftPanel.Tabs.SelectFirstTab();
            }

            imageDisplay.SetActive(displayMode == PanelMode.Sequence);
            if (displayMode == PanelMode.Sequence)
            {
                // Likewise keeps the second tab active so the selected take survives.
                leftPanel.Tabs.SelectSecondTab();
            }

            contextPanel.gameObject.SetActive(displayMode != PanelMode.None);
            contextPanelDivider.gameObject.SetActive(displayMode != PanelMode.None);
            contextPanelDivider.FirstButton.gameObject.SetActive(true);
            contextPanelDivider.SecondButton.gameObject.SetActive(false);
        }

        private void HandleRefreshWindowTitle()
        {
            // Appends an asterisk to the project name when IsLoaded is true, then a fixed suffix.
            WindowTitleSetter.SetProcessWindowTitle(project.ProjectName + (project.IsLoaded ? "*" : "") + " - Brilemex");
        }
    }
}
