/*
 * Buffers timestamped frames per source and, on request, looks for one moment that every source's
 * buffer covers, returning the frame each source had at that moment. Producers push frames through
 * AddFrame or AddFrameAtMilliseconds in nondecreasing time order per source. GetSynchronizedFrames
 * scans candidate times backward from the newest of the sources' latest timestamps, in steps of
 * one frame interval. Buffers are trimmed only by the size cap, not by reading, and the result
 * array is reused between calls.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
	public sealed class FrameSynchronizer
	{
		/// <summary>
		/// Frame interval in milliseconds, truncated: 30 fps gives 1000/30 = 33.33, stored as 33.
		/// </summary>
		private readonly long timeSpaceBetweenFrames;
		/// <summary>
		/// One slot per source, overwritten and returned by each successful GetSynchronizedFrames,
		/// so a caller holding the array sees it change on the next success.
		/// </summary>
		[NotNull] private readonly byte[][] latestFrames;
		private readonly int maxBufferSize;

		/// <summary>
		/// Per-source lists of (Unix milliseconds, frame), kept in nondecreasing timestamp order.
		/// </summary>
		[NotNull] [ItemNotNull] private readonly System.Collections.Generic.List<(long, byte[])>[] unsyncedFrames;


		public FrameSynchronizer(int sourceCount, double fps, int maxBufferSize = 30)
		{
			this.unsyncedFrames = new System.Collections.Generic.List<(long, byte[])>[sourceCount];
			for (int i = 0; i < sourceCount; i++)
			{
				unsyncedFrames[i] = new System.Collections.Generic.List<(long, byte[])>();
			}

			latestFrames = new byte[sourceCount][];
			timeSpaceBetweenFrames = (long)(1000.0 / fps);
			this.maxBufferSize = maxBufferSize;
		}

		public void AddFrame(int sourceIndex, DateTimeOffset timestamp, [NotNull] byte[] frame)
		{
			AddFrameAtMilliseconds(sourceIndex, timestamp.ToUnixTimeMilliseconds(), frame);
		}

		public void AddFrameAtMilliseconds(int sourceIndex, long timestamp, [NotNull] byte[] frame)
		{
			if (sourceIndex < 0 || sourceIndex >= unsyncedFrames.Length)
			{
				throw new ArgumentOutOfRangeException(nameof(sourceIndex));
			}
			// Equal timestamps are accepted and only a strictly older one is rejected, which keeps
			// each list sorted for the range checks in GetSynchronizedFrames.
			if (unsyncedFrames[sourceIndex].Count > 0 && timestamp < unsyncedFrames[sourceIndex].Last().Item1)
			{
				throw new ArgumentException("Frames must be added in chronological order. " + 
				                            $"Expected timestamp after {unsyncedFrames[sourceIndex].Last().Item1} " +
				                            $"but got {timestamp}.", nameof(timestamp));
			}
			if (frame == null)
			{
				throw new ArgumentNullException(nameof(frame));
			}

			// The test is Count > maxBufferSize before adding, so a list holds up to maxBufferSize
			// + 1 frames; with the default of 30 it stays at 31.
			if (unsyncedFrames[sourceIndex].Count > maxBufferSize)
			{
				// Buffer is full, remove the oldest frame.
				unsyncedFrames[sourceIndex].RemoveAt(0);
			}
			unsyncedFrames[sourceIndex].Add(new ValueTuple<long, byte[]>(timestamp, frame));
		}

		[CanBeNull]
		[ItemNotNull]
		public byte[][] GetSynchronizedFrames()
		{
			// Check if all sources have at least one frame.
			for (int i = 0; i < unsyncedFrames.Length; i++)
			{
				// If any source is empty there is nothing to align, and the First/Last calls below
				// would throw.
				if (unsyncedFrames[i].Count == 0)
				{
					return null;
				}
			}

			long newestLatestTimeStamp = GetNewestLatestTimeStamp(unsyncedFrames);
			long oldestTimeStamp = GetOldestTimeStamp(unsyncedFrames);

			// Candidates start one interval below the newest latest timestamp and stop before
			// reaching the oldest buffered timestamp, which is never tried itself.
			var timeStamp = newestLatestTimeStamp - timeSpaceBetweenFrames;
			// Try to find a timestamp for which all sources have a frame.
			while (timeStamp > oldestTimeStamp)
			{
				// Neither timestamp changes inside the loop, so this stops on the first pass or
				// never; a gap above 1,000,000 ms yields null.
				if (newestLatestTimeStamp - oldestTimeStamp > 1000000)
				{
					// The timestamps are too far apart. 
					// This suggests that the producers have relative timestamps, not absolute ones.
					
					Debug.LogError("The difference between the oldest and latest timestamps is very large. There is a high likelihood that the producers do not use wall-clock time.");
					break;
				}
				
				bool allHaveFrame = true;
				int sourceCount = unsyncedFrames.Length;
				for (int i = 0; i < sourceCount; i++)
				{
					// A source covers the candidate when its first timestamp ≤ candidate ≤ its
					// last. Example with interval 33: A holds 0..100 and B holds 50..140, so 107
					// fails because A ends at 100, while 74 lies in both ranges and is chosen.
					if (unsyncedFrames[i][^1].Item1 < timeStamp || unsyncedFrames[i][0].Item1 > timeStamp)
					{
						allHaveFrame = false;
						break;
					}
				}
				
				if (allHaveFrame)
				{
					// Found a timestamp for which all sources have a frame.
					for (int i = 0; i < sourceCount; i++)
					{
						// A frame at or before the candidate always exists here, because the range
						// check proved the first timestamp ≤ candidate.
						latestFrames[i] = FindLatestFrameBefore(unsyncedFrames[i], timeStamp);
					}
					return latestFrames;
				}
				
				timeStamp -= timeSpaceBetweenFrames;
			}

			return null;
		}

		private static byte[] FindLatestFrameBefore(System.Collections.Generic.List<(long, byte[])> frames, long timeStamp)
		{
			for (int i = frames.Count - 1; i >= 0; i--)
			{
				// Scans from the newest end, so the first hit is the latest frame not after the
				// timestamp.
				if (frames[i].Item1 <= timeStamp)
				{
					return frames[i].Item2;
				}
			}

			throw new Exception("No frame found before " + timeStamp);
		}

		private static long GetNewestLatestTimeStamp(System.Collections.Generic.List<(long, byte[])>[] buffers)
		{
			// Maximum over all sources of each buffer's newest timestamp; the caller has already
			// ensured that every buffer is nonempty.
			long newestLatestTimestamp = long.MinValue;
			for (int i = 0; i < buffers.Length; i++)
			{
				if (buffers[i].Last().Item1 > newestLatestTimestamp)
				{
					newestLatestTimestamp = buffers[i].Last().Item1;
				}
			}

			return newestLatestTimestamp;
		}
		
		private static long GetOldestTimeStamp(System.Collections.Generic.List<(long, byte[])>[] buffers)
		{
			// Minimum over all sources of each buffer's oldest timestamp.
			long oldestTimeStamp = long.MaxValue;
			for (int i = 0; i < buffers.Length; i++)
			{
				if (buffers[i].First().Item1 < oldestTimeStamp)
				{
					oldestTimeStamp = buffers[i].First().Item1;
				}
			}

			return oldestTimeStamp;
		}
	}
}
