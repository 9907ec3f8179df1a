/*
 * Contract exposing audio, face and per-human-bone flags, whose list must not be null, and a
 * DeepCopy that returns RecordingFlags.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex
{
    public interface IPoseFrame
    {
        bool Audio { get; }

        bool Face { get; }

        [NotNull]
        IReadOnlyList<bool> HumanBones { get; }

        RecordingFlags DeepCopy();
    }
}
