/*
 * Keeps the rect square every frame by setting its height to its width whenever the two differ by
 * more than 0.01.
 */
using System;
using UnityEngine;

namespace Brilemex
{
    public sealed class UpdateHeightToMatchWidth : MonoBehaviour
    {
        [SerializeField] private RectTransform thisRect;

        private void Update()
        {
            if (Math.Abs(thisRect.rect.width - thisRect.rect.height) > .01f)
            {
                thisRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, thisRect.rect.width);
            }
        }
    }
}
