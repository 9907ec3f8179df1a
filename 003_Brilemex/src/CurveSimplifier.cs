/*
 * Zeroes joint confidence wherever a bone's motion between keyframes changes too abruptly. For
 * each bone index, it walks the keyframes in order and skips those where that bone has no
 * visibility. It keeps the last four visible samples in parallel sliding arrays and estimates
 * speed, acceleration and jerk from neighbouring samples. When one of these reaches its threshold,
 * it zeroes confidence on the samples that produced it and drops them from the window, so later
 * estimates use only the samples that remain.
 */
using System;
using System.Collections.Generic;

namespace Brilemex
{
    public static class CurveSimplifier
    {
        /// <summary>
        /// The thresholds are in position units per second, per second squared and per second
        /// cubed, and a value equal to a threshold already counts as a spike.
        /// </summary>
        public const double SecondDerivativeThreshold = 300;
        public const double ThirdDerivativeThreshold = 5000;
        public const double FirstDerivativeThreshold = 30;

        public static void SimplifyCurve(PoseTrack2 track)
        {
            // Parallel window slots indexed by j: time in seconds, landmark, keyframe list index,
            // and the derivatives that end at that slot.
            var positions = new double[4];
            var values = new Landmark[4];
            var velocities = new double[4];
            var accels = new double[4];
            var jerks = new double[4];
            var frames = new int[4];

            for (var i = 0; i < Skeleton.BoneCount; i++)
            {
                // j restarts at 0 for every bone, so each bone's window fills from scratch.
                var j = 0;

                for (var o = 0; o < track.KeyframeView.Count; o++)
                {
                    var keyframe = track.KeyframeView[o];

                    if (keyframe.Item2[i].Visibility <= 0)
                        continue;

                    // A full window drops its oldest slot so the new sample lands in slot 3.
                    if (j == 4)
                    {
                        Array.Copy(positions, 1, positions, 0, 3);
                        Array.Copy(frames, 1, frames, 0, 3);
                        Array.Copy(values, 1, values, 0, 3);
                        Array.Copy(velocities, 1, velocities, 0, 3);
                        Array.Copy(accels, 1, accels, 0, 3);
                        Array.Copy(jerks, 1, jerks, 0, 3);

                        j--;
                    }

                    positions[j] = track.Rate.FramesToSeconds(keyframe.Item1);
                    values[j] = keyframe.Item2[i];
                    // frames holds the list index o rather than keyframe.Item1, and that index is
                    // what SetJointConfidence receives.
                    frames[j] = o;

                    if (j >= 1)
                    {
                        var timeDelta = positions[j] - positions[j - 1];

                        // Speed is the straight-line distance between the two samples divided by
                        // their time gap; 0.5 units over 1/60 s gives 30, which already meets
                        // FirstDerivativeThreshold.
                        velocities[j] =
                            (values[j - 1].Position - values[j].Position).magnitude /
                            timeDelta;

                        if (velocities[j] >= FirstDerivativeThreshold)
                        {
                            for (var b = 0; b < 2; b++)
                                track.SetJointConfidence(frames[j - b], i, 0f);

                            // Together with the j++ below, this rewinds the window past both
                            // rejected samples; from j = 1 it returns to 0.
                            j -= 2;
                        }
                        else if (j >= 2)
                        {
                            var timeDelta2 =
                                positions[j - 1] -
                                positions[j - 2];

                            // Acceleration is measured between the midpoints of the two gaps, so
                            // its time base is their average; with gaps of 1/30 s, velocities 10
                            // and 25 give 15 / (1/30) = 450, above 300.
                            var timeDeltaA2 =
                                timeDelta / 2 +
                                timeDelta2 / 2;

                            accels[j] =
                                Math.Abs(velocities[j - 1] - velocities[j]) /
                                timeDeltaA2;

                            if (accels[j] >= SecondDerivativeThreshold)
                            {
                                for (var b = 0; b < 3; b++)
                                    track.SetJointConfidence(frames[j - b], i, 0f);

                                // Rewinds past the three samples that formed the acceleration;
                                // from j = 3 the next sample goes to slot 1.
                                j -= 3;
                            }
                            else if (j >= 3)
                            {
                                var timeDelta3 =
                                    positions[j - 2] -
                                    positions[j - 3];

                                var timeDeltaA3 =
                                    timeDelta2 / 2 +
                                    timeDelta3 / 2;

                                var timeDeltaJ3 =
                                    timeDeltaA2 / 2 +
                                    timeDeltaA3 / 2;

                                jerks[j] =
                                    Math.Abs(accels[j - 1] - accels[j]) /
                                    timeDeltaJ3;

                                if (jerks[j] >= ThirdDerivativeThreshold)
                                {
                                    for (var b = 0; b < 4; b++)
                                        track.SetJointConfidence(frames[j - b], i, 0f);

                                    // Jerk needs all four slots, so this empties the window, and j
                                    // is 0 after the increment.
                                    j -= 4;
                                }
                            }
                        }
                    }

                    j++;
                }
            }
        }
    }
}
