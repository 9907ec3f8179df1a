/*
 * Places one tick mark on a horizontal time axis and sets its style. Configure sets the mark's x
 * position, then picks one of three styles: labelled with a small top inset, labelled with a
 * larger inset, or unlabelled with the largest inset.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TimeUnit : MonoBehaviour
    {
        public enum TimeUnitKind
        {
            Primary,
            Secondary,
            Hidden
        }

        [SerializeField] Image image;
        [SerializeField] TMP_Text label;
        [SerializeField] RectTransform        rectTransform;

        /// <summary>
        /// Only the x of anchoredPosition changes and y is kept; text is ignored for Hidden.
        /// </summary>
        public void Configure(float      position,
                              TimeUnitKind timeUnitType, string text = null)
        {
            rectTransform.anchoredPosition = new(position, rectTransform.anchoredPosition.y);
            switch (timeUnitType)
            {
                case TimeUnitKind.Primary:
                    label.gameObject.SetActive(true);
                    label.text          = text;
                    // Lowering offsetMax.y pulls the top edge down, so Primary (-7) stays tallest,
                    // Secondary (-14) is shorter and Hidden (-20) is shortest.
                    rectTransform.offsetMax = new(rectTransform.offsetMax.x, -7f);

                    break;
                case TimeUnitKind.Secondary:
                    label.gameObject.SetActive(true);
                    label.text          = text;
                    rectTransform.offsetMax = new(rectTransform.offsetMax.x, -14f);

                    break;
                case TimeUnitKind.Hidden:
                    label.gameObject.SetActive(false);
                    rectTransform.offsetMax = new(rectTransform.offsetMax.x, -20f);

                    break;
                default:
                    // Reached only by a value outside the three members, such as an int cast to
                    // the enum.
                    throw new ArgumentOutOfRangeException(nameof(timeUnitType), timeUnitType, null);
            }

            // A unit whose GameObject was inactive is shown again; the check skips the call when
            // it is already active.
            if (!gameObject.activeSelf) { gameObject.SetActive(true); }
        }
    }
}
