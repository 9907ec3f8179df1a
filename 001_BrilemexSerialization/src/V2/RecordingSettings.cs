/*
 * Converts V1 recording flags to V2 by copying five of the six booleans.
 */
using JetBrains.Annotations;
using UnityEngine;


namespace Brilemex.Serialization.V2 {
  public sealed class RecordingSettings {
    [NotNull] public static RecordingSettings Upgrade([NotNull] V1.RecordingSettings old) {
      return new RecordingSettings
      {
        Facial     = old.Facial,
        Audio      = old.Audio,
        UpperBody  = old.UpperBody,
        Fingers    = old.Fingers,
        LowerBody  = old.LowerBody
      };
    }

    public bool Facial    { get; set; }
    /// <summary>
    /// Upgrade never sets LipSync, so every upgraded settings object has the bool default, false.
    /// </summary>
    public bool LipSync   { get; set; }
    public bool Audio     { get; set; }
    public bool UpperBody { get; set; }
    public bool Fingers   { get; set; }
    public bool LowerBody { get; set; }
  }
}
