/*
 * Shows a take's camera calibration in debug text fields: the intrinsics as a three by three grid,
 * the distortion coefficients, the extrinsics in input fields, and the resolution. Awake registers
 * one Reaction around the refresh method and OnDestroy disposes every registered one, so this list
 * owns them. Parameters reads and writes the take through the calibrationClip cell.
 */
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;

namespace Brilemex
{
    public sealed class CameraParametersPanel : MonoBehaviour
    {
        [SerializeField] private TMP_Text[] coordinatesTexts;

        [SerializeField] private TMP_InputField[] xyCoordinateInputFields;

        [SerializeField] private TMP_Text[] rotationMatrixTexts;
        [SerializeField] private TMP_Text resolutionText;

        /// <summary>
        /// Holds each Reaction created in Awake so OnDestroy can dispose them; it is cleared
        /// afterwards, so a second pass finds nothing to dispose.
        /// </summary>
        private readonly List<Reaction> eventSubscriptions = new List<Reaction>();

        public PlayableTake Parameters
        {
            get => calibrationClip.Value;
            set => calibrationClip.Value = value;
        }

        private readonly StateCell<PlayableTake> calibrationClip =
            new StateCell<PlayableTake>(null, null, "Take");

        private void Awake()
        {
            eventSubscriptions.Add(new Reaction(OnCameraCalibrationChanged, null, null));
        }

        private void OnDestroy()
        {
            foreach (Reaction eventSubscription in eventSubscriptions)
            {
                eventSubscription.Dispose();
            }

            eventSubscriptions.Clear();
        }

        private void OnCameraCalibrationChanged()
        {
            // With the debug UI off nothing is written, so the fields keep whatever they showed
            // before.
            if (!Settings.EnableDebugUI)
            {
                return;
            }

            // A null take or a null Video yields no value, and then every field is left unchanged.
            CameraCalibration? cameraParam =
                Parameters?.CalibrationReference.AnimationBundle.Video?.Calibration;

            if (cameraParam.HasValue)
            {
                CameraCalibration cameraCalibration = cameraParam.Value;

                // The nine texts take the first three entries of each group of four intrinsics:
                // text 3r+c reads Intrinsics[4r+c], so for r=1 and c=2 text 5 shows entry 6, and
                // entries 3 and 7 are skipped.
                for (int i = 0; i < 3; ++i)
                {
                    rotationMatrixTexts[i].text =
                        cameraCalibration.Intrinsics[i].ToString(CultureInfo.InvariantCulture);
                }

                for (int i = 0; i < 3; ++i)
                {
                    rotationMatrixTexts[3 + i].text =
                        cameraCalibration.Intrinsics[4 + i].ToString(CultureInfo.InvariantCulture);
                }

                for (int i = 0; i < 3; ++i)
                {
                    rotationMatrixTexts[6 + i].text =
                        cameraCalibration.Intrinsics[8 + i].ToString(CultureInfo.InvariantCulture);
                }

                // The text arrays set the loop counts, so DistortionCoefficients and Extrinsics
                // must hold at least as many entries as coordinatesTexts and
                // xyCoordinateInputFields.
                for (int i = 0; i < coordinatesTexts.Length; ++i)
                {
                    coordinatesTexts[i].text =
                        cameraCalibration.DistortionCoefficients[i].ToString(CultureInfo.InvariantCulture);
                }

                for (int i = 0; i < xyCoordinateInputFields.Length; ++i)
                {
                    xyCoordinateInputFields[i].text =
                        cameraCalibration.Extrinsics[i].ToString(CultureInfo.InvariantCulture);
                }

                resolutionText.text =
                    $"{cameraCalibration.Width}x{cameraCalibration.Height}";
            }
        }
    }
}
