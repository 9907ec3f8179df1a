/*
 * Scales Unity UI canvases so that their content keeps a constant physical size, using a static
 * reference DPI as the number of canvas units per inch. GetEffectiveDpi divides the screen's
 * reported DPI by that reference, and the inch helpers divide pixel values by the result. Each
 * scaler subscribes to a shared static event in Awake and unsubscribes in OnDestroy. Setting
 * ReferenceDpi therefore reapplies the scale on every live instance, but only while the
 * application is playing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public class BrilemexCanvasScaler : CanvasScaler
    {
        private static event Action DPIChanged;

        /// <summary>
        /// Setting this rescales every live BrilemexCanvasScaler through the static event.
        /// </summary>
        public static float ReferenceDpi
        {
            get => _screenDPI;
            set
            {
                _screenDPI = value;
                DPIChanged?.Invoke();
            }
        }

        public static float GetScreenHeightInches()
        {
            return Screen.height / GetEffectiveDpi();
        }

        public static Vector2 GetMousePositionInches()
        {
            return Input.mousePosition / GetEffectiveDpi();
        }

        public static Vector2 ToInches(Vector2 value)
        {
            return value / GetEffectiveDpi();
        }

        public static float GetEffectiveDpi()
        {
            var dpi = Screen.dpi;
            // Unity reports 0 when the DPI is unknown, so 96 is used instead. For example, a
            // screen DPI of 192 with the default reference of 96 gives 2, so a 1920-pixel-wide
            // screen measures 960 units.
            return (dpi == 0 ? 96 : dpi) / _screenDPI;
        }

        public static float GetScreenWidthInches()
        {
            return Screen.width / GetEffectiveDpi();
        }

        protected override void Awake()
        {
            base.Awake();
            DPIChanged += HandleDPIChange;
        }

        protected override void OnDestroy()
        {
            DPIChanged -= HandleDPIChange;
            base.OnDestroy();
        }

        protected override void HandleConstantPhysicalSize()
        {
            SetScaleFactor(GetEffectiveDpi());
            // Pixels per unit grow by the ratio of the reference DPI to the default sprite DPI, so
            // sprites keep the same physical size as the rest of the canvas.
            SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit * _screenDPI / m_DefaultSpriteDPI);
        }

        private void HandleDPIChange()
        {
            if (Application.isPlaying)
            {
                HandleConstantPhysicalSize();
            }
        }

        private static float _screenDPI = 96;
    }
}
