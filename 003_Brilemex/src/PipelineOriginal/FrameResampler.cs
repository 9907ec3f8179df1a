/*
 * Resamples a list of pose frames onto an even time grid at the target rate. Frames whose video
 * pose contains a person feed two pose curves, and also two rotation series when their upper or
 * lower body is valid. The input frames are then handed back to the sink, and the same list is
 * refilled with rented frames sampled from those curves at each grid time. The four buffers are
 * instance state, cleared at the start of every call and reused.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.PipelineOriginal
{
    public sealed class FrameResampler
    {
        private readonly double TargetFramesPerSecond;
        [NotNull] private readonly CurveBuffer VideoCurve = new CurveBuffer();
        [NotNull] private readonly TimeSeries UpperSeries = new TimeSeries();
        [NotNull] private readonly TimeSeries LowerSeries = new TimeSeries();
        [NotNull] private readonly CurveBuffer BodyCurve = new CurveBuffer();

        public FrameResampler(double targetFps)
        {
            TargetFramesPerSecond = targetFps;
        }

        public void Resample([NotNull] List<PoseFrame> frames, [NotNull] IFrameSink buffer)
        {
            // Without this early return, frames[0] below would throw; an empty input leaves the
            // curves and sink untouched.
            if (frames.Count == 0)
            {
                return;
            }

            VideoCurve.Clear();
            BodyCurve.Clear();
            UpperSeries.Clear();
            LowerSeries.Clear();

            foreach (PoseFrame frame in frames)
            {
                if (frame.Video.ContainsPerson())
                {
                    VideoCurve.AddPose(frame.Time, frame.Video);
                    BodyCurve.AddPose(frame.Time, frame.VideoBody);
                    if (frame.UpperBody.IsValid)
                    {
                        UpperSeries.AddBoneRotations(frame.Time, frame.UpperBody);
                    }
                    if (frame.LowerBody.IsValid)
                    {
                        LowerSeries.AddBoneRotations(frame.Time, frame.LowerBody);
                    }
                }
            }


            // The grid spans the first to last input frame even when those frames held no person.
            double start = frames[0].Time;
            double end = frames[frames.Count - 1].Time;

            // Start and end are read first because the list is emptied here and refilled in place.
            buffer.Return(frames);
            frames.Clear();

            // The end time is inclusive: start 0, end 1 and 30 fps give about 31 frames, spaced
            // 1/30 apart.
            for (double dtime = start; dtime <= end; dtime += 1 / TargetFramesPerSecond)
            {
                PoseFrame frame = buffer.Rent();
                frame.Time = (float)dtime;
                frame.Video = VideoCurve.GetPose((float)dtime);
                frame.VideoBody = BodyCurve.GetPose((float)dtime);
                UpperSeries.ApplyBoneRotations((float)dtime, frame.UpperBody);
                LowerSeries.ApplyBoneRotations((float)dtime, frame.LowerBody);

                frames.Add(frame);
            }
        }
    }
}
