/*
 * Places a highlighted span and two end markers along a horizontal track by turning frame values
 * into anchor fractions of a total range, taken from either a take or a timeline.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    [System.Serializable]
    public sealed class RangeMarkers
    {
        [SerializeField] private RectTransform _markerRoot;
        [SerializeField] private RectTransform _markerMin;
        [SerializeField] private RectTransform _markerMax;

        // Methods.
        public void SetMinMaxTake(PlayableTake take)
        {
            // A null take gives null bounds and a range of 0, which hides every marker.
            SetMinMax(take?.In, take?.Out, take?.BundleFrame ?? 0);
        }

        public void SetMinMaxTimeline(TimelineController timeline)
        {
            SetMinMax(timeline.In, timeline.Out, timeline.Duration);
        }

        public void SetMinMax(int? minVal, int? maxVal, int range)
        {
            // Disable if there is no range. Otherwise compute max and min locations.
            if(range == 0)
            {
                _markerMin.gameObject.SetActive(false);
                _markerMax.gameObject.SetActive(false);
                _markerRoot.gameObject.SetActive(false);
                return;
            }

            // Reset the span to the full width first, so a missing bound leaves that side at the
            // track's edge.
            _markerRoot.anchorMin = new Vector2(0.0f, _markerRoot.anchorMin.y);
            _markerRoot.anchorMax = new Vector2(1.0f, _markerRoot.anchorMax.y);

            if (minVal != null)
            {

                // Example: In 30 of range 120 gives 0.25; negative values clamp to 0.
                float minVal1 = Mathf.Max(0.0f, (float)minVal.Value / (float)range);
                _markerRoot.anchorMin = new Vector2(minVal1, _markerRoot.anchorMin.y);
                _markerMin.anchorMin = new Vector2(minVal1, _markerMin.anchorMin.y);
                _markerMin.anchorMax = new Vector2(minVal1, _markerMin.anchorMax.y);
            }

            if (maxVal != null)
            {
                // Example: Out 150 of range 100 gives 1.5, clamped to 1, so the span ends at the
                // right edge.
                float maxVal1 = Mathf.Min(1.0f, (float)maxVal.Value / (float)range);
                _markerRoot.anchorMax = new Vector2(maxVal1, _markerRoot.anchorMax.y);
                _markerMax.anchorMin = new Vector2(maxVal1, _markerMax.anchorMin.y);
                _markerMax.anchorMax = new Vector2(maxVal1, _markerMax.anchorMax.y);  
            }

            // Commit.
            _markerMin.gameObject.SetActive(minVal >= 0);
            // A null maxVal makes this comparison false and hides the marker, as with minVal
            // above; a value past range also hides it while the span stays clamped.
            _markerMax.gameObject.SetActive(maxVal <= range);
            _markerRoot.gameObject.SetActive((minVal != null) || (maxVal != null));
        }
    }
}
