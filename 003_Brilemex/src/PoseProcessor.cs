/*
 * Post-processes a pose track and returns a new PoseTrack2 built from the input. When a camera
 * calibration is supplied, every landmark that projects outside the image has its visibility set
 * to zero. Joint weights and curve simplification are then applied through PoseSmoothing and
 * CurveSimplifier. After that, each keyframe with too few visible landmarks has all of them
 * hidden, and keyframes whose skeleton returns false from ContainsPerson are removed.
 */
namespace Brilemex
{
    using UnityEngine;

    /// <summary>
    /// Cleans up a pose track: landmarks that project outside the camera image are hidden,
    /// the track is smoothed and simplified, and keyframes without a person are removed.
    /// </summary>
    public static class PoseProcessor
    {
        public static PoseTrack2 FilterPersons(PoseTrack2 track, CameraCalibration? calibration)
        {
            // Every later SetKeyframe, AddKeyframe and RemoveKeyframe call acts on this new
            // instance, which is the one returned.
            track = new PoseTrack2(track);

            if (calibration is { } lCalibration)
            {
                for (int lPersonIndex = 0; lPersonIndex < track.KeyframeView.Count; lPersonIndex++)
                {
                    (int, Skeleton) lKeyframe = track.KeyframeView[lPersonIndex];
                    for (int lIndex = 0; lIndex < track.KeyframeView[lPersonIndex].Item2.Count; lIndex++)
                    {
                        // Landmarks are stored negated relative to the camera space that
                        // LensProjection expects. The hidden landmark keeps its stored position.
                        Vector3 lPosition = NegationHelper.NegateVector(lKeyframe.Item2[lIndex].Position);
                        Vector2 lPixel = LensProjection.ProjectPoint(lPosition, lCalibration, true);

                        // The bounds are inclusive, so a pixel exactly at Width or Height still
                        // counts as inside the image.
                        if (lPixel.x < 0f || lPixel.x > lCalibration.Width || lPixel.y < 0f || lPixel.y > lCalibration.Height)
                        {
                            // A visibility of zero hides the landmark and keeps its position.
                            lKeyframe.Item2[lIndex] = new Landmark(lKeyframe.Item2[lIndex].Position, 0f);
                        }
                    }

                    // The edited keyframe is written back before the next keyframe is processed.
                    track.SetKeyframe(lPersonIndex, lKeyframe);
                }
            }

            // These two steps run after the projection check and before the visibility count, so
            // the count sees their results.
            PoseSmoothing.UpdateJointWeights(track, 0.4f);
            CurveSimplifier.SimplifyCurve(track);

            for (int lPersonIndex = 0; lPersonIndex < track.KeyframeView.Count; lPersonIndex++)
            {
                int lVisible = 0;
                for (int lIndex = 0; lIndex < 42; lIndex++)
                {
                    if (track.KeyframeView[lPersonIndex].Item2[lIndex].Visibility > 0f)
                    {
                        lVisible++;
                    }
                }

                // The threshold is 70% of 42 landmarks: 30 visible (about 0.714) passes, while 29
                // visible (about 0.690) does not.
                if (lVisible / (double)42 < 0.7)
                {
                    (int, Skeleton) lKeyframe = track.KeyframeView[lPersonIndex];
                    for (int lIndex = 0; lIndex < 42; lIndex++)
                    {
                        lKeyframe.Item2[lIndex] = new Landmark(lKeyframe.Item2[lIndex].Position, 0f);
                    }
                    track.AddKeyframe(lKeyframe);
                }
            }

            // The loop walks backwards so that a removal at lPersonIndex does not change the
            // indices still to be visited.
            for (int lPersonIndex = track.KeyframeView.Count - 1; lPersonIndex >= 0; lPersonIndex--)
            {
                if (!track.KeyframeView[lPersonIndex].Item2.ContainsPerson())
                {
                    track.RemoveKeyframe(lPersonIndex);
                }
            }

            return track;
        }
    }
}
