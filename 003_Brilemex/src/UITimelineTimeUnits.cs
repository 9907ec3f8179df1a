/*
 * Draws the timeline's second markers from a pool of TimeUnit objects under container.
 * RefreshTimeUnits starts a coroutine that deactivates every pooled unit, then walks each whole
 * second across the container width. It labels only seconds that ShouldBeLargeText accepts for the
 * current spacing and alternates Primary and Secondary between labeled seconds. When one second
 * spans more than minPixelDistBetweenUnits, unlabeled Hidden ticks are added inside it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
    public sealed class UITimelineTimeUnits : MonoBehaviour
    {
        [SerializeField] float minPixelDistBetweenUnits = 160;
        [SerializeField] float maxPixelDistBetweenNumbers = 30;
        [SerializeField] RectTransform container;
        [SerializeField] TimeUnit prefab;
        [SerializeField] RectTransform content;

        private readonly List<TimeUnit> timeUnits = new();
    
        private bool initialized;

        public void RefreshTimeUnits(TimelinePlayback playback, bool waitAFrame)
        {
            StartCoroutine(UpdateTimelineUnitsRoutine(playback, waitAFrame));
        }

        private void Awake()
        {
            Initialize();
        }

        private void DisableTimeUnits()
        {
            Initialize();
            foreach (TimeUnit timeUnit in timeUnits)
            {
                timeUnit.gameObject.SetActive(false);
            }
        }

        private TimeUnit GetFreeTimeUnit()
        {
            Initialize();
            for (int i = 0; i < timeUnits.Count; i++)
            {
                if (timeUnits[i].gameObject.activeSelf)
                {
                    continue;
                }

                return timeUnits[i];
            }

            // A unit counts as free while its GameObject is inactive. A new one is returned
            // inactive, so it stays free until something activates it.
            TimeUnit newUnit = Instantiate(prefab, container);
            newUnit.gameObject.SetActive(false);
            timeUnits.Add(newUnit);

            return newUnit;
        }

        private void Initialize()
        {
            if (!initialized)
            {
                initialized = true;
                TransformExtensions.DestroyChildren(container);
            }
        }

        /// <summary>
        /// A count i of seconds is too tight when timelineUnit*i is under
        /// maxPixelDistBetweenNumbers, and for each such i from 5 down to 1 the time must be a
        /// multiple of 5*i. With 10 px per second and the default 30, only i=2 and i=1 are tight,
        /// so only multiples of 10 are labeled. At 40 px every second is labeled.
        /// </summary>
        private bool ShouldBeLargeText(float timelineUnit, int timelineTime)
        {
            for (int i = 5; i >= 1; i--)
            {
                if (timelineUnit*i >= maxPixelDistBetweenNumbers)
                    continue;

                if (timelineTime % (5*i) != 0)
                    return false;
            }

            return true;
        }

        private IEnumerator UpdateTimelineUnitsRoutine(TimelinePlayback timelinePlayback, bool waitAFrame)
        {
            if (waitAFrame)
            {
                yield return null;
            }

            DisableTimeUnits();
            var maxX = container.rect.width - content.rect.width;

            var maxTotalSec = Mathf.RoundToInt(timelinePlayback.FramesToSeconds(container.rect.width));

            // The gap between two consecutive seconds is the distance one second spans, with any
            // constant offset in the conversion cancelled out.
            var stepSize = timelinePlayback.SecondsToFrames(3) - timelinePlayback.SecondsToFrames(2);

            var show = true;

            var showTimes = 0;

            for (int i = 0; i <= maxTotalSec; i++)
            {
                if (!ShouldBeLargeText(stepSize, i))
                    continue;

                var x = timelinePlayback.SecondsToFrames(i);

                // Off-range seconds still flip show, so the kind alternates by labeled second and
                // not by how many are drawn.
                if (x < maxX || x > container.rect.width)
                {
                    show = !show;
                    continue;
                }

                show = !show;
                GetFreeTimeUnit().Configure(x, show ? TimeUnit.TimeUnitKind.Primary : TimeUnit.TimeUnitKind.Secondary, " " + i);
                showTimes++;

                if (stepSize > minPixelDistBetweenUnits)
                {
                    // With 300 px per second and an AsFloat of 30, ticks fall every 10 px, the
                    // first on x itself.
                    var stepPerCall = stepSize / timelinePlayback.Converter.AsFloat();

                    var curStep = 0f;
                    for (int j = 0; j < timelinePlayback.Converter.AsFloat(); j++)
                    {
                        var nX = x + curStep;
                        curStep += stepPerCall;

                        GetFreeTimeUnit().Configure(nX, TimeUnit.TimeUnitKind.Hidden, null);
                    }

                    // Only for the first drawn label after zero: the second before it gets the
                    // same ticks, so the gap to its left is not bare.
                    if (showTimes == 1 && i != 0)
                    {
                        curStep = 0;

                        var prevX = timelinePlayback.SecondsToFrames(i - 1);

                        for (int j = 0; j < timelinePlayback.Converter.AsFloat(); j++)
                        {
                            var nX = prevX + curStep;
                            curStep += stepPerCall;
                            GetFreeTimeUnit().Configure(nX, TimeUnit.TimeUnitKind.Hidden, null);
                        }
                    }
                }
            }
        }
    }
}
