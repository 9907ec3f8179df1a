/*
 * Provides shared UI helpers: setters that assign only when a value differs and report whether
 * they did, enums for crayon points, statuses, steps and resolution modes, and a static UI class.
 * UI loads each sprite from Resources on first access and caches it in a static field. It also
 * builds divider and spacer objects for layout groups, and passes notification strings to any
 * handler subscribed to NotificationRequested.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    static class SetPropertyUtility
    {
        /// <summary>
        /// Compares the four channels with exact float equality, so even a tiny rounding difference
        /// counts as a change; returns true only when the assignment happened, so callers can skip
        /// follow-up work otherwise.
        /// </summary>
        public static bool SetColor(ref Color currentValue, Color newValue)
        {
            if (currentValue.r == newValue.r && currentValue.g == newValue.g &&
                currentValue.b == newValue.b && currentValue.a == newValue.a)
                return false;

            currentValue = newValue;
            return true;
        }

        /// <summary>
        /// Equality comes from T's own Equals, so a struct that overrides it decides what counts as
        /// a change.
        /// </summary>
        public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
        {
            if (currentValue.Equals(newValue))
                return false;

            currentValue = newValue;
            return true;
        }

        public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
        {
            // Two nulls count as unchanged, while null replaced by an object counts as a change; a
            // non-null current value is judged by its own Equals against the new one.
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
                return false;

            currentValue = newValue;
            return true;
        }
    }

    /// <summary>
    /// Subtract is 0, so a default-initialised CrayonPointType is Subtract.
    /// </summary>
    public enum CrayonPointType { Subtract = 0, Expand }
    public enum CrayonStatus { Necessary = 0, Running, Completed }

    public enum CrayonStep
    {
        Step1PickInitialFrame = 0,
        Step2AdjustInitialFrame,
        Step3AdjustSegmentation,        
        Step4PickCalibrationFrame
    }

    public enum ResolutionMode
    {
        None = 0,
        PerSegment,
        PerLine
    }

    public static class UI
    {
        /// <summary>
        /// Raised by Notification; with no subscriber the message is dropped.
        /// </summary>
        public static event System.Action<string> NotificationRequested;

        static Sprite buttonBackground;
        public static Sprite ButtonBackground
        {
            // Resources.Load returns null when the asset is not found, so a missing sprite is not
            // cached and the load is retried on every access; the same holds for each lazy sprite
            // property below.
            get => buttonBackground ?? (buttonBackground = Resources.Load<Sprite>("ButtonBackgroundWhite"));
        }

        static Sprite crayonPointAdd;
        public static Sprite CrayonPointAdd
        {
            get => crayonPointAdd ?? (crayonPointAdd = Resources.Load<Sprite>("CrayonPointAdd"));
        }

        static Sprite crayonPointSubtract;
        public static Sprite CrayonPointSubtract
        {
            get => crayonPointSubtract ?? (crayonPointSubtract = Resources.Load<Sprite>("CrayonPointSubtract"));
        }

        static Sprite iconCalibrate;
        public static Sprite IconCalibrate
        {
            get => iconCalibrate ?? (iconCalibrate = Resources.Load<Sprite>("PersonTPose"));
        }

        static Sprite iconCrayonAdd;
        public static Sprite IconCrayonAdd
        {
            get => iconCrayonAdd ?? (iconCrayonAdd = Resources.Load<Sprite>("CrayonAdd"));
        }

        static Sprite iconCrayonSubtract;
        public static Sprite IconCrayonSubtract
        {
            get => iconCrayonSubtract ?? (iconCrayonSubtract = Resources.Load<Sprite>("CrayonSubtract"));
        }

        static Sprite iconLoading;
        public static Sprite IconLoading
        {
            get => iconLoading ?? (iconLoading = Resources.Load<Sprite>("Loading"));
        }

        static Sprite iconNext;
        public static Sprite IconNext
        {
            get => iconNext ?? (iconNext = Resources.Load<Sprite>("StepNext"));
        }

        static Sprite iconPause;
        public static Sprite IconPause
        {
            get => iconPause ?? (iconPause = Resources.Load<Sprite>("Pause"));
        }

        static Sprite iconPersonAdd;
        public static Sprite IconPersonAdd
        {
            get => iconPersonAdd ?? (iconPersonAdd = Resources.Load<Sprite>("PersonAdd"));
        }

        static Sprite iconPersonRemove;
        public static Sprite IconPersonRemove
        {
            get => iconPersonRemove ?? (iconPersonRemove = Resources.Load<Sprite>("PersonRemove"));
        }

        static Sprite iconPlay;
        public static Sprite IconPlay
        {
            get => iconPlay ?? (iconPlay = Resources.Load<Sprite>("Play"));
        }

        static Sprite iconPrevious;
        public static Sprite IconPrevious
        {
            get => iconPrevious ?? (iconPrevious = Resources.Load<Sprite>("StepPrevious"));
        }

        static Sprite iconStepBack;
        public static Sprite IconStepBack
        {
            get => iconStepBack ?? (iconStepBack = Resources.Load<Sprite>("StepBackward"));
        }

        static Sprite iconStepForward;
        public static Sprite IconStepForward
        {
            get => iconStepForward ?? (iconStepForward = Resources.Load<Sprite>("StepForward"));
        }

        static Sprite iconTrash;
        public static Sprite IconTrash
        {
            get => iconTrash ?? (iconTrash = Resources.Load<Sprite>("Trash"));
        }

        static Sprite marker;
        public static Sprite Marker
        {
            get => marker ?? (marker = Resources.Load<Sprite>("Marker"));
        }

        static Sprite panelBackground;
        public static Sprite PanelBackground
        {
            get => panelBackground ?? (panelBackground = Resources.Load<Sprite>("RectangularBorders"));
        }

        /// <summary>
        /// Returns the same cached sprite as ButtonBackground, so both share one loaded asset.
        /// </summary>
        public static Sprite ScrollHandleBackground => ButtonBackground;

        static Sprite toolButton;
        public static Sprite ToolButton
        {
            get => toolButton ?? (toolButton = Resources.Load<Sprite>("ToolButton"));
        }

        static Sprite toolButtonHighlighted;
        public static Sprite ToolButtonHighlighted
        {
            get => toolButtonHighlighted ?? (toolButtonHighlighted = Resources.Load<Sprite>("ToolButtonHighlighted"));
        }

        static Sprite toolButtonSelected;
        public static Sprite ToolButtonSelected
        {
            get => toolButtonSelected ?? (toolButtonSelected = Resources.Load<Sprite>("ToolButtonSelected"));
        }

        public static RectTransform Divider()
        {
            // Adding RectTransform to a new GameObject replaces its plain Transform; the divider
            // is left unparented, so the caller must place it under a layout.
            var divider = new GameObject("Divider").AddComponent<RectTransform>();

            divider.gameObject.AddComponent<CanvasRenderer>();

            var image = divider.gameObject.AddComponent<Image>();
            // A fixed, fully opaque dark grey, independent of any theme.
            image.color = new Color32(73, 73, 73, 255);

            // A minimum of 1 in both directions keeps the divider visible as a one-unit line
            // whether the enclosing layout group runs horizontally or vertically.
            divider.gameObject.AddComponent<LayoutElement>().minWidth = 1;
            divider.gameObject.AddComponent<LayoutElement>().minHeight = 1;

            return divider;
        }

        public static LayoutElement HorizontalSpacer(int width = -1, Transform parent = null)
        {
            var spacer = new GameObject("Spacer").AddComponent<RectTransform>();
            // With a null parent the spacer stays at the scene root; passing false keeps its local
            // layout values instead of preserving world position.
            spacer.transform.SetParent(parent, false);

            var element = spacer.gameObject.AddComponent<LayoutElement>();
            // -1 is a sentinel: the spacer then takes a share of leftover width. Any other value,
            // including 0 or other negatives, becomes a fixed preferred width; for example
            // HorizontalSpacer(8) yields preferredWidth 8 and no flexible width.
            if (width == -1) element.flexibleWidth = 1;
            else element.preferredWidth = width;

            return element;
        }

        /// <summary>
        /// The null-conditional call makes this a no-op when nothing has subscribed.
        /// </summary>
        public static void Notification(string message) => NotificationRequested?.Invoke(message);

        public static LayoutElement VerticalSpacer(int height = -1, Transform parent = null)
        {
            var spacer = new GameObject("Spacer").AddComponent<RectTransform>();
            spacer.transform.SetParent(parent, false);

            var element = spacer.gameObject.AddComponent<LayoutElement>();
            // Same sentinel rule as HorizontalSpacer, applied to height: VerticalSpacer()
            // stretches and VerticalSpacer(12) asks for 12.
            if (height == -1) element.flexibleHeight = 1;
            else element.preferredHeight = height;

            return element;
        }
    }
}
