/*
 * Groups an intrinsics matrix, distortion coefficients, image Width and Height, a PresetName and
 * an IsBuildInPreset flag into one preset; it holds data only and has no conversion method.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V8
{
    public class IntrinsicsCalibrationPreset
    {

        [NotNull] public IntrinsicsMatrix        IntrinsicsMatrix         { get; set; }
        [NotNull] public DistortionCoefficients  DistortionCoefficients   { get; set; }
        
        public int  Width { get; set; }
        public int  Height { get; set; }
        [NotNull] public string  PresetName  { get; set; }
        public bool IsBuildInPreset { get; set; }

    }



}
