/*
 * Reusable modal dialog: Show fills the title, question and button labels, stores optional
 * callbacks and an optional UI element to highlight, moves the panel to the last sibling and
 * activates it. Each button click hides the panel unless its disable flag was turned off, then
 * runs its callback. While the panel is active, the highlight frame and the screen-sized backdrop
 * are refit every frame.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class DialogPanel : MonoBehaviour
    {
        private bool DisableOnPositiveAnswer = true;
        private bool DisableOnNegativeAnswer = true;

        [SerializeField] private Button Yes;
        [SerializeField] private TMP_Text YesText;
        [SerializeField] private Button No;
        [SerializeField] private TMP_Text NoText;
        [SerializeField] private TMP_Text Question;
        [SerializeField] private TMP_Text Title;

        [SerializeField] private RectTransform Highlight;
        [SerializeField] private RectTransform CloseAlways;
        private Action NoAction;
        private RectTransform PointerToHighlight;
        private Action YesAction;

        public void Show(
            string question,
            string title,
            string yesText = "OK",
            Action yesAction = null,
            string noText = "Cancel",
            Action noAction = null,
            RectTransform pointerToHighlight = null,
            bool disableOnYesAnswer = true,
            bool disableOnNoAnswer = true
        )
        {
            Question.text = question;
            Title.text = title;
            YesText.text = yesText;
            NoText.text = noText;
            // An empty noText hides the No button, giving a single-button dialog.
            No.gameObject.SetActive(noText != "");
            NoAction = noAction;
            YesAction = yesAction;
            PointerToHighlight = pointerToHighlight;
            DisableOnPositiveAnswer = disableOnYesAnswer;
            DisableOnNegativeAnswer = disableOnNoAnswer;
            UpdateHighlightFrame();
            transform.SetAsLastSibling(); // Brings the panel to the front (top of the UI stack)
            gameObject.SetActive(true);
        }

        private void Awake()
        {
            Yes.onClick.AddListener(() =>
            {
                // Hiding runs before the callback, so a callback that calls Show again leaves the
                // dialog visible.
                if (DisableOnPositiveAnswer)
                    gameObject.SetActive(false);

                YesAction?.Invoke();
            });

            No.onClick.AddListener(() =>
            {
                if (DisableOnNegativeAnswer)
                    gameObject.SetActive(false);

                NoAction?.Invoke();
            });
        }

        private void Update()
        {
            // Refitting each frame lets the highlight follow a target that moves or resizes while
            // the dialog is open.
            UpdateHighlightFrame();
        }

        private void UpdateHighlightFrame()
        {
            // Adjust the highlight frame size and position
            if (PointerToHighlight != null)
            {
                RectTransformExtensions.GetScaledWorldRect(
                    PointerToHighlight,
                    out var left,
                    out var down,
                    out var right,
                    out var up
                );
                // Converts the world-space edges to a rect; left 10, right 50, down 5 and up 25
                // give position (10, 5) and size (40, 20).
                var rect = new Rect(left, down, right - left, up - down);
                var EvenLargerScale = 0f;
                rect.xMin -= EvenLargerScale;
                rect.yMin -= EvenLargerScale;
                rect.xMax += EvenLargerScale;
                rect.yMax += EvenLargerScale;
                Highlight.anchoredPosition = rect.position;
                Highlight.sizeDelta = rect.size;
            }
            else
            {
                // With no target the frame collapses to zero size instead of keeping the previous
                // rect.
                Highlight.sizeDelta = Vector2.zero;
            }

            // Resize the close always-frame.
            CloseAlways.anchoredPosition =
                2 * new Vector2(-BrilemexCanvasScaler.GetScreenWidthInches(), -BrilemexCanvasScaler.GetScreenHeightInches());
            // Size is four times the screen extent and position is minus twice it; a 10 by 6
            // screen gives position (-20, -12) and size (40, 24).
            CloseAlways.sizeDelta = 4 * new Vector2(BrilemexCanvasScaler.GetScreenWidthInches(), BrilemexCanvasScaler.GetScreenHeightInches());
        }
    }
}
