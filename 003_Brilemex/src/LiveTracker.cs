/*
 * Collects live timing figures and runs body tracking off the main thread. PerformanceMonitor
 * keeps static counters under one lock: screen updates, new camera pictures, tracking answers and
 * skipped frames each add to them. LogAndReset turns them into one log line and zeroes them once
 * at least ten seconds have passed. LiveBodyTracker copies each submitted frame, runs one tracking
 * job at a time on a background task, and reports each answer and each refused frame to the
 * monitor. It hands out the latest pose while that pose is fresh, and Dispose stops new jobs and
 * waits briefly for the running one before releasing the tracer.
 */
using System;
using System.Diagnostics;

namespace Brilemex
{
public static class PerformanceMonitor
{
    private const double cTableIntervalSeconds = 10.0;
    /// <summary>
    /// Guards every static counter below; each Record method and LogAndReset take it, because calls
    /// come both from the caller's thread and from the background tracking task.
    /// </summary>
    private static readonly object sLock = new object();
    private static readonly Stopwatch sTable = new Stopwatch();
    private static readonly Stopwatch sArrival = new Stopwatch();
    private static int sCount;
    private static double sConvertMs, sQueueMs;
    private static double sWorstGapMs;
    private static int sBigGaps;
    private const double cBigGapMs = 100.0;
    private static int sFreshArrivals;
    /// <summary>
    /// Hash of the last new camera picture, compared by RecordCameraFrame; LogAndReset does not
    /// clear it, so repeats are detected across tables.
    /// </summary>
    private static long sLastArrival;
    private static double sWorstArrivalGapMs;
    private static int sBodyFrames;
    private static double sBodyMs;
    private static int sBodySkipped;

    /// <summary>
    /// The table clock starts with the first screen update. The third argument is multiplied by
    /// 1000 and compared with millisecond limits, so it is handled as the gap in seconds since the
    /// previous update: 0.12 becomes 120 ms, which raises the worst gap and counts as a big gap
    /// over 100 ms.
    /// </summary>
    public static void RecordScreenUpdate(double convertMs, double queueMs, float fps)
    {
        lock (sLock)
        {
            if (!sTable.IsRunning)
            {
                sTable.Start();
            }
            ++sCount;
            sConvertMs += convertMs;
            sQueueMs += queueMs;
            sWorstGapMs = Math.Max(sWorstGapMs, fps * 1000.0);
            if (fps * 1000.0 > cBigGapMs) ++sBigGaps;
        }
    }

    // One camera picture. Returns false when it looks the same as the previous one.
    public static bool RecordCameraFrame(byte[] poses, int length)
    {
        // Bad lengths are not hashed; they count as new without touching any counter.
        if (length <= 0 || poses.Length < length)
        {
            return true;
        }
        // Hashes a sample of the bytes instead of the whole picture: with 1,000,000 bytes the step
        // is 2004, giving 500 samples; below 998 bytes the step is 1 and every byte is read.
        long hash = 17;
        int step = Math.Max(1, length / 499);
        for (int ii = 0; ii < length; ii += step)
        {
            hash = hash * 31 + poses[ii];
        }
        lock (sLock)
        {
            // Two pictures that differ only in unsampled bytes also match here and are reported as
            // repeats.
            if (hash == sLastArrival)
            {
                return false;
            }
            sLastArrival = hash;
            ++sFreshArrivals;
            // The gap is measured only between new pictures; this watch is not reset by
            // LogAndReset, so the first gap of a table can start in the previous one.
            if (sArrival.IsRunning)
            {
                sWorstArrivalGapMs = Math.Max(sWorstArrivalGapMs, sArrival.Elapsed.TotalMilliseconds);
            }
            sArrival.Restart();
        }
        return true;
    }

    // One answer from the background body-tracking thread.
    public static void RecordBodyTracking(double computeMs)
    {
        lock (sLock)
        {
            ++sBodyFrames;
            sBodyMs += computeMs;
        }
    }

    // A frame that arrived while the previous one was still being worked out, so it was set aside.
    public static void RecordSkippedFrame()
    {
        lock (sLock)
        {
            ++sBodySkipped;
        }
    }

    // The live timing table: screen updates, camera pictures (with their worst wait) and body-tracking answers.
    public static void LogAndReset()
    {
        string line;
        lock (sLock)
        {
            double elapsed = sTable.Elapsed.TotalSeconds;
            // The stopwatch reads zero until the first screen update starts it, so nothing is
            // logged or reset before then.
            if (elapsed < cTableIntervalSeconds)
            {
                return;
            }
            // Clamped divisors keep the averages at 0 instead of dividing by zero when no updates
            // or answers came in; rates divide by the elapsed seconds, so 312 updates in 10.4 s
            // show as 30 per second.
            int n = Math.Max(1, sCount);
            int bf = Math.Max(1, sBodyFrames);
            line = string.Format("Live capture, last {0:F0} s: {1:F0} screen updates per second ", elapsed, sCount / elapsed) +
                string.Format("(longest wait between two: {0:F0} ms; {1} waits over {2:F0} ms). ", sWorstGapMs, sBigGaps, cBigGapMs) +
                string.Format("Camera: {0:F0} new pictures per second (longest wait for a new one: ", sFreshArrivals / elapsed) +
                string.Format("{0:F0} ms). Per update: reading the camera frame ", sWorstArrivalGapMs) +
                string.Format("{0:F1} ms, sending it to the graphics card {1:F1} ms. ", sConvertMs / n, sQueueMs / n) +
                string.Format("Body tracking: {0:F0} answers per second, {1:F0} ms each; ", sBodyFrames / elapsed, sBodyMs / bf) +
                string.Format("{0} frames skipped because tracking was still busy.", sBodySkipped);
            // Counters are cleared in every build; only the logging below is limited to the editor
            // and debug builds.
            sCount = 0;
            sConvertMs = 0.0;
            sQueueMs = 0.0;
            sWorstGapMs = 0.0;
            sBigGaps = 0;
            sFreshArrivals = 0;
            sWorstArrivalGapMs = 0.0;
            sBodyFrames = 0;
            sBodyMs = 0.0;
            sBodySkipped = 0;
            sTable.Restart();
        }
        // The line is built under the lock but logged after it, so Debug.Log does not hold up the
        // counting threads.
        if (!UnityEngine.Application.isEditor && !UnityEngine.Debug.isDebugBuild)
        {
            return;
        }
        UnityEngine.Debug.Log(line + " " + DescribeMemory());
    }

    public static void LogMessage(string what)
    {
        if (!UnityEngine.Application.isEditor && !UnityEngine.Debug.isDebugBuild)
        {
            return;
        }
        UnityEngine.Debug.Log(what + ". " + DescribeMemory());
    }

    // How much memory the program is using right now, for the log.
    public static string DescribeMemory()
    {
        // Divides by 1048576 bytes per megabyte; passing false reads the managed heap without
        // forcing a collection first.
        return string.Format("Memory: scripts {0:F0} MB, ", GC.GetTotalMemory(false) / 1048576.0) +
            string.Format("Unity {0:F0} MB.", UnityEngine.Profiling.Profiler.GetTotalReservedMemoryLong() / 1048576.0);
    }
}

// Follows one person live. Each frame is handed to a marker tracer on a background task; the latest
// pose it finds is kept and given out for half a second.

// It keeps a copy of each image it is handed: it can still be in use when the answer comes back.

public sealed class LiveBodyTracker : System.IDisposable
{
    private const float cMaximumReadingAgeSeconds = 0.5f;
    private readonly object mLock = new object();
    private MarkerTracer mEstimator;
    private System.Threading.Tasks.Task mWork;
    /// <summary>
    /// Reused between frames; it is only overwritten when no job is running, because SubmitFrame
    /// refuses frames while the previous task is unfinished, so the running job never sees its
    /// pixels change.
    /// </summary>
    private byte[] mImage = System.Array.Empty<byte>();
    private (Skeleton, Skeleton)? mReading;
    private System.DateTime mReadingTime;
    private bool mDisposed;

    public void SubmitFrame(int width, int height, byte[] pixels, Matrix3x4 intrinsics, CameraExtrinsics extrinsics)
    {
        int width_l = width;
        int height_l = height;
        Matrix3x4 intrinsics_l = intrinsics;
        CameraExtrinsics extrinsics_l = extrinsics;
        lock (mLock)
        {
            if (mDisposed)
            {
                return;
            }
            // Only one tracking job runs at a time; a frame arriving during it is dropped and
            // counted rather than queued.
            if (mWork != null && !mWork.IsCompleted)
            {
                PerformanceMonitor.RecordSkippedFrame();
                return;
            }
            // The buffer is reallocated only when the frame size in bytes changes.
            if (mImage.Length != pixels.Length)
            {
                mImage = new byte[pixels.Length];
            }
            System.Buffer.BlockCopy(pixels, 0, mImage, 0, pixels.Length);
            byte[] image = mImage;
            mWork = System.Threading.Tasks.Task.Run(() =>
            {
                Compute(width_l, height_l, image, intrinsics_l, extrinsics_l);
            });
        }
    }

    public (Skeleton, Skeleton)? LatestPose
    {
        get
        {
            lock (mLock)
            {
                // Readings older than half a second read as no pose, so an old pose is not given
                // out once tracking stalls or fails.
                if (mReading == null || (System.DateTime.UtcNow - mReadingTime).TotalSeconds > cMaximumReadingAgeSeconds)
                {
                    return null;
                }
                return mReading;
            }
        }
    }

    private void Compute(int width, int height, byte[] pixels, Matrix3x4 intrinsics, CameraExtrinsics extrinsics)
    {
        try
        {
            // The tracer is built lazily on the worker thread from the first frame's camera; the
            // LIVE_POSE_FOLLOW setting, default 1, picks the live variant.
            if (mEstimator == null)
            {
                mEstimator = ExperimentConfig.ReadIntSetting("LIVE_POSE_FOLLOW", 1) == 1
                    ? MarkerTracer.CreateLive(intrinsics, extrinsics)
                    : MarkerTracer.Create(intrinsics, extrinsics);
            }
            // Calibration is reapplied on every frame, with default distortion, so each frame's
            // size and camera matrices are used as given.
            mEstimator.ApplyState(new CameraCalibration(width, height, intrinsics, default(DistortionState), extrinsics));
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            (Skeleton, Skeleton) pose = mEstimator.TrackPose(width, height, pixels);
            PerformanceMonitor.RecordBodyTracking(stopwatch.Elapsed.TotalMilliseconds);
            lock (mLock)
            {
                // A result whose second skeleton holds no person clears the reading, and the time
                // is stamped either way.
                mReading = pose.Item2.ContainsPerson() ? pose : default((Skeleton, Skeleton)?);
                mReadingTime = System.DateTime.UtcNow;
            }
        }
        catch (System.Exception ex)
        {
            // On failure the previous reading stays until it ages out, and the tracer is thrown
            // away so the next frame builds a fresh one.
            UnityEngine.Debug.LogWarning("Live body tracking failed: " + ex.Message);
            mEstimator?.Dispose();
            mEstimator = null;
        }
    }

    public void Dispose()
    {
        lock (mLock)
        {
            if (mDisposed)
            {
                return;
            }
            // Setting the flag under the lock stops SubmitFrame from starting new jobs; the wait
            // happens outside the lock because Compute needs the lock to store its result.
            mDisposed = true;
        }
        try
        {
            // Waits at most two seconds for the running job before the tracer is released.
            mWork?.Wait(2000);
        }
        catch (System.AggregateException)
        {
            // A finished tracking job that failed is not an error now it is being thrown away.
        }
        mEstimator?.Dispose();
    }
}
}
