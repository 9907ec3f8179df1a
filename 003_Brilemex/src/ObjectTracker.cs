/*
 * Tracks one object across a stream of frames, where each frame is packed rows of three bytes per
 * pixel. For each frame it tries three detector passes in order: a window around the last accepted
 * detection, then the whole frame, then, at intervals, overlapping square tiles. If all three
 * fail, it can return the previous result again for a limited number of misses. Every successful
 * path goes through SetLastDetection, which stores the result and resets the miss counter that
 * gates both the tile search and that hold. Each Track call increments exactly one of the five
 * counters that Describe reports.
 */
using System;
using System.Collections.Generic;

namespace Brilemex
{
    /// <summary>
    /// Keep the passed search parameters for the next calls to be more efficient.
    /// </summary>
    internal sealed class ObjectTracker
    {
        /// <summary>
        /// Both selectors ignore candidates that score below this or have a width or height that is
        /// zero or negative.
        /// </summary>
        private const double MinimumDetectionScore = 0.4;
        /// <summary>
        /// The side of the follow window is the larger side of the detection times this, but never
        /// less than 320 pixels.
        /// </summary>
        private const double SearchMarginScale = 2.4;
        /// <summary>
        /// This is the lowest intersection-over-union with the previous detection that still counts
        /// as the same object while following.
        /// </summary>
        private const double MinimumOverlap = 0.1;
        /// <summary>
        /// After a miss, the last detection is returned again for up to this many consecutive
        /// misses before it is dropped.
        /// </summary>
        private const int MaximumFollowMisses = 15;
        /// <summary>
        /// Tiled search runs only when the miss count is a multiple of this: on the first miss
        /// after a success, then every tenth miss.
        /// </summary>
        private const int WholeFrameDetectionInterval = 10;
        private const int ChannelCount = 3;

        private readonly Detector _detector;
        private readonly bool _follow;
        /// <summary>
        /// This is the last accepted detection in full-frame coordinates; it is null before any
        /// detection and after the hold runs out.
        /// </summary>
        private Detector.Detection? _lastDetection;
        /// <summary>
        /// This counts consecutive calls without a new detection and is reset to zero by
        /// SetLastDetection.
        /// </summary>
        private int _missedDetections;
        /// <summary>
        /// The crop buffer is reused across calls and is reallocated only when the window size
        /// changes.
        /// </summary>
        private byte[] _probe = Array.Empty<byte>();

        /// <summary>
        /// Initializes a new detection memory.
        /// </summary>
        public ObjectTracker(Detector detector, bool follow)
        {
            _detector = detector;
            _follow = follow;
        }

        /// <summary>
        /// The amount of frames where we have been following the region window.
        /// </summary>
        public int FollowedCount { get; private set; }

        /// <summary>
        /// The amount of frames where a detection requiring at least threshold 
        /// score has been found whole frame.
        /// </summary>
        public int WholeFrameCount { get; private set; }

        /// <summary>
        /// The amount of frames where the detection requiring at least threshold 
        /// score has been found by searching overlapping tiles of the frame.
        /// </summary>
        public int SearchCount { get; private set; }

        /// <summary>
        /// The amount of frames where no detection has been found and the last 
        /// known detection was kept instead.
        /// </summary>
        public int HeldCount { get; private set; }

        /// <summary>
        /// The amount of frames where no detection has been found and which could not be followed.
        /// </summary>
        public int NobodyCount { get; private set; }
        
        /// <summary>
        /// Performs detection in a given frame, trying to keep track 
        /// of the last known location if possible.
        /// </summary>
        public Detector.Detection? Track(byte[] frame, int width, int height)
        {
            if (_follow)
            {
                // The follow step accepts only a candidate that overlaps the previous box, so a
                // different object elsewhere in the window is not taken.
                Detector.Detection? currentDetection = _lastDetection;
                if (currentDetection != null)
                {
                    Detector.Detection localDetection = currentDetection.Value;
                    (int x, int y, int regionWidth, int regionHeight) = SearchMarginFor(
                        localDetection, width, height);
                    Detector.Detection? localResult = SelectInitialOverlap(
                        DetectInWindow(frame, width, x, y, regionWidth, regionHeight),
                        localDetection);
                    if (localResult != null)
                    {
                        Detector.Detection stableLocalResult = localResult.Value;
                        FollowedCount++;
                        return SetLastDetection(stableLocalResult);
                    }
                }
            }

            // The whole frame is searched, taking the largest qualifying candidate, when following
            // is off, no detection is known, or the window had no overlapping match.
            Detector.Detection? wholeFrame = SelectDetection(
                _detector.Detect(width, height, frame));
            if (wholeFrame != null)
            {
                Detector.Detection stableWholeFrame = wholeFrame.Value;
                WholeFrameCount++;
                return SetLastDetection(stableWholeFrame);
            }

            // Since the count is still zero on the first miss after a success, misses 0, 10 and 20
            // trigger tiles while misses 1 to 9 skip them.
            if (_follow && _missedDetections % WholeFrameDetectionInterval == 0)
            {
                Detector.Detection? tiledDetection = DetectInTiles(frame, width, height);
                if (tiledDetection != null)
                {
                    Detector.Detection stableDetection = tiledDetection.Value;
                    SearchCount++;
                    return SetLastDetection(stableDetection);
                }
            }
            // The count is increased after the tile check, so that check sees the count from
            // before this miss.
            _missedDetections++;
            
            // With the limit at 15, the fifteenth consecutive miss still returns the held box and
            // the sixteenth clears it. When following is off, any miss clears the last detection.
            if (_follow && _lastDetection != null && _missedDetections <= MaximumFollowMisses)
            {
                HeldCount++;
                return _lastDetection;
            }

            _lastDetection = null;
            NobodyCount++;
            return null;
        }

        /// <summary>
        /// This is the only place that records a success, so every accepted path also restarts the
        /// miss count.
        /// </summary>
        private Detector.Detection SetLastDetection(
            Detector.Detection result)
        {
            _lastDetection = result;
            _missedDetections = 0;
            return result;
        }

        private static (int X, int Y, int Width, int Height) SearchMarginFor(
            Detector.Detection detection,
            int frameWidth,
            int frameHeight)
        {
            // For example, a 100x150 box gives 150 * 2.4 = 360, above the 320 minimum, so the
            // window is 360x360 unless the frame is smaller.
            int diameter = Math.Max(
                (int)Math.Ceiling(
                    Math.Max(detection.Width, detection.Height) * SearchMarginScale),
                320);
            int width = Math.Min(diameter, frameWidth);
            int height = Math.Min(diameter, frameHeight);
            int centerX = detection.X + detection.Width / 2;
            int centerY = detection.Y + detection.Height / 2;
            // Near an edge the window is shifted inward rather than shrunk. Because the size never
            // exceeds the frame size, the clamp range never inverts: a 100x150 box at (500,200) in
            // a 1280x720 frame gives a window at (370,95).
            int x = Math.Clamp(centerX - width / 2, 0, frameWidth - width);
            int y = Math.Clamp(centerY - height / 2, 0, frameHeight - height);
            return (x, y, width, height);
        }

        private List<Detector.Detection> DetectInWindow(
            byte[] frame,
            int frameWidth,
            int x,
            int y,
            int width,
            int height)
        {
            // The window must lie fully inside the frame, which holds for every caller here.
            int required = width * height * ChannelCount;
            if (_probe.Length != required)
            {
                _probe = new byte[required];
            }

            // Rows are copied one at a time because the window rows are not contiguous in the
            // frame; each source row starts at ((y + row) * frameWidth + x) * 3.
            for (int row = 0; row < height; row++)
            {
                int sourceIndex = ((y + row) * frameWidth + x) * ChannelCount;
                Buffer.BlockCopy(frame, sourceIndex, _probe, row * width * ChannelCount, 
                    width * ChannelCount);
            }

            // The detector sees only the crop, so the coordinates it returns are relative to the
            // window's top-left corner.
            List<Detector.Detection> candidates = _detector.Detect(
                width, height, _probe);
            for (int i = 0; i < candidates.Count; i++)
            {
                // Detection is a value type, so the shifted copy must be written back into the
                // list.
                Detector.Detection candidate = candidates[i];
                candidate.X += x;
                candidate.Y += y;
                candidates[i] = candidate;
            }

            return candidates;
        }

        /// <summary>
        /// Runs the detector on each square tile and returns the largest qualifying result in frame
        /// coordinates, or null if no tile yields one.
        /// </summary>
        private Detector.Detection? DetectInTiles(
            byte[] frame,
            int frameWidth,
            int frameHeight)
        {
            // For a 1280x720 frame, the tile side is 720 * 2 / 3 = 480; it is capped at the
            // shorter frame side, so frames shorter than 320 get one full-height tile row.
            int tileSize = Math.Max(320, Math.Min(frameWidth, frameHeight) * 2 / 3);
            tileSize = Math.Min(tileSize, Math.Min(frameWidth, frameHeight));
            Detector.Detection? bestResult = null;
            foreach (int probeYOffset in TileOffsets(frameHeight, tileSize))
            {
                foreach (int probeXOffset in TileOffsets(frameWidth, tileSize))
                {
                    Detector.Detection? probeResult = SelectDetection(DetectInWindow(
                        frame, frameWidth, probeXOffset, probeYOffset, tileSize, tileSize));
                    if (probeResult != null)
                    {
                        Detector.Detection result = probeResult.Value;
                        // This keeps the largest box over all tiles. On equal areas the earlier
                        // tile wins, with tiles scanned row by row.
                        if (bestResult == null ||
                            DetectionArea(result) > DetectionArea(bestResult.Value))
                        {
                            bestResult = result;
                        }
                    }
                }
            }
            return bestResult;
        }

        /// <summary>
        /// Offsets advance by three quarters of the tile, so neighbouring tiles overlap by a
        /// quarter. The final offset is always length minus tileSize, flush with the far edge; the
        /// loop stops before it and never repeats it. For length 1280 and tile 480 this gives 0,
        /// 360, 720 and 800. When the tile covers the whole length, the only offset is 0.
        /// </summary>
        private static List<int> TileOffsets(int length, int tileSize)
        {
            List<int> offsets = new List<int>();
            int step = Math.Max(1, tileSize * 3 / 4);
            int offset = 0;
            while (offset + tileSize < length)
            {
                offsets.Add(offset);
                offset += step;
            }
            offsets.Add(Math.Max(0, length - tileSize));
            return offsets;
        }

        /// <summary>
        /// Returns the largest-area qualifying candidate, keeping the first one on ties, or null if
        /// the list is empty or every candidate is filtered out.
        /// </summary>
        private static Detector.Detection? SelectDetection(
            List<Detector.Detection> candidates)
        {
            Detector.Detection? bestCandidate = null;
            foreach (Detector.Detection candidate in candidates)
            {
                if (candidate.Score >= MinimumDetectionScore &&
                    candidate.Width > 0 && candidate.Height > 0)
                {
                    if (bestCandidate == null ||
                        DetectionArea(candidate) > DetectionArea(bestCandidate.Value))
                    {
                        bestCandidate = candidate;
                    }
                }
            }

            return bestCandidate;
        }

        private static Detector.Detection? SelectInitialOverlap(
            List<Detector.Detection> candidates,
            Detector.Detection reference)
        {
            Detector.Detection? bestCandidate = null;
            // Starting at the threshold makes it the minimum. Comparing with greater-or-equal lets
            // a later candidate with the same overlap replace an earlier one.
            double bestOverlap = MinimumOverlap;
            foreach (Detector.Detection candidate in candidates)
            {
                if (candidate.Score >= MinimumDetectionScore &&
                    candidate.Width > 0 && candidate.Height > 0)
                {
                    double overlap = IntersectionOverUnion(candidate, reference);
                    if (overlap >= bestOverlap)
                    {
                        bestOverlap = overlap;
                        bestCandidate = candidate;
                    }
                }
            }

            return bestCandidate;
        }

        /// <summary>
        /// The product is taken in long so that large sides cannot overflow int.
        /// </summary>
        private static long DetectionArea(Detector.Detection detection)
        {
            return (long)detection.Width * detection.Height;
        }

        /// <summary>
        /// For example, two 100x100 boxes at (0,0) and (50,0) intersect in 5000 and have a union of
        /// 15000, giving about 0.33.
        /// </summary>
        private static double IntersectionOverUnion(Detector.Detection a,
            Detector.Detection b)
        {
            int overlapLeft = Math.Max(a.X, b.X);
            int overlapTop = Math.Max(a.Y, b.Y);
            int overlapRight = Math.Min(a.X + a.Width, b.X + b.Width);
            int overlapBottom = Math.Min(a.Y + a.Height, b.Y + b.Height);
            // Boxes that only touch or do not meet give zero rather than a negative area.
            if (overlapRight <= overlapLeft || overlapBottom <= overlapTop)
            {
                return 0d;
            }
            double intersectionArea = (double)(overlapRight - overlapLeft) *
                (overlapBottom - overlapTop);
            // The union is positive here because callers pass only boxes with positive sides.
            return intersectionArea / (DetectionArea(a) + DetectionArea(b) - intersectionArea);
        }

        /// <summary>
        /// Describes how the frames tracked so far were resolved.
        /// </summary>
        public string Describe()
        {
            // The five counters reported here sum to the number of Track calls made so far.
            return $"followed {FollowedCount}, found in the whole frame {WholeFrameCount}, found by searching" +
                   $" {SearchCount}, held {HeldCount}, nobody {NobodyCount}";
        }
    }
}
