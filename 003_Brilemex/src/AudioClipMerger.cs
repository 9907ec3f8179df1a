/*
 * Builds one interleaved float sample buffer from several audio clips laid out on the timeline,
 * then trims it to the timeline's In/Out range, and ExportMerged writes that result as a WAV file.
 * MergeToSamples first checks that every clip shares one frequency and channel count. It then
 * copies each clip's cropped span to its start time in a buffer as long as the whole timeline, and
 * finally copies out the part between the In and Out frames. An empty list passes both equality
 * checks and is rejected by the count check that follows them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brilemex
{
    public static class AudioClipMerger
    {
        /// <summary>
        /// Each clip is placed at its BeginSeconds in a buffer as long as the whole timeline;
        /// then the In/Out frame range is cut out. All clips must share frequency and channel
        /// count.
        /// </summary>
        public static (int frequency, int channels, float[] data) MergeToSamples(TimelineController timeline, List<RuntimeClip> commandAudioClips)
        {
            if (!CheckFrequencyEquality(commandAudioClips))
            {
                LoadingOverlay.Logger.ShowError(
                    "Could not merge audio clips into one file on exporting. Audio clips do not have the same frequency.");
                throw new ArgumentException("Audio clips do not have the same frequency");
            }

            if (!CheckChannelsEquality(commandAudioClips))
            {
                LoadingOverlay.Logger.ShowError(
                    "Could not merge audio clips into one file on exporting. Audio clips do not have the same channel count.");
                throw new ArgumentException("Audio clips do not have the same channel count");
            }

            if (commandAudioClips.Count == 0)
            {
                throw new ArgumentException("No audio clips given to merge");
            }

            // The first clip is the reference; after the checks above every clip shares these
            // values, so they also convert timeline seconds to indices in mergedData.
            int audioClipFrequency = commandAudioClips.First().Take.AnimationBundle.Audio.Clip.frequency;
            int audioClipChannelCount = commandAudioClips.First().Take.AnimationBundle.Audio.Clip.channels;

            // Sized for the whole timeline: for example, 10 s at 48000 Hz stereo gives 480000
            // frames times 2 channels, which is 960000 floats.
            float[] mergedData = new float[
                Mathf.CeilToInt(
                    timeline.DurationSeconds *
                    audioClipFrequency
                ) * audioClipChannelCount
            ];

            // One scratch buffer sized for the longest clip is reused for every clip. GetData
            // fills it from index 0, and the copy below never reads past the current clip's own
            // interleaved length, so leftover data from a longer earlier clip is not copied.
            float[] audioClipData = new float[
                commandAudioClips.Max(
                    c =>
                        c.Take.AnimationBundle.Audio.Clip.samples *
                        c.Take.AnimationBundle.Audio.Clip.channels
                )
            ];

            foreach (var audioClip in commandAudioClips)
            {
                var clip = audioClip.Take.AnimationBundle.Audio.Clip;
                clip.GetData(audioClipData, 0);
                // Indices count interleaved samples, so seconds are rounded to whole sample frames
                // and then multiplied by channels; 0.5 s at 48000 Hz stereo is 48000.
                int audioClipStart = Mathf.RoundToInt(
                    audioClip.CroppedStartSeconds * clip.frequency
                ) * clip.channels; // audioClipStart is the index in a clip at which the desired part of audio starts
                // A negative crop start is clamped to the clip's first sample.
                audioClipStart = Math.Max(audioClipStart, 0);
                // The end is capped just below the clip's total interleaved length. For example, a
                // 2 s stereo clip at 48000 Hz cropped to 0.5–1.5 s gives 144000 − 48000 = 96000
                // indices.
                int audioClipLength = Math.Min(
                                          Mathf.RoundToInt(
                                              audioClip.CroppedEndSeconds * clip.frequency
                                          ) * clip.channels, clip.samples * clip.channels - 1
                                      ) -
                                      audioClipStart; // number of indices to copy

                int indexInMergedSDataForData = Mathf.RoundToInt(
                    audioClip.BeginSeconds * audioClipFrequency
                ) * audioClipChannelCount; // the index in mergedData at which the clip should start
                // Array.Copy overwrites, so where clips overlap on the timeline the later clip in
                // the list replaces the earlier one's samples instead of mixing with them. The
                // destination index plus the length must fit inside mergedData, or Array.Copy
                // throws.
                Array.Copy(
                    audioClipData, audioClipStart, mergedData, indexInMergedSDataForData, audioClipLength
                );
            }

            // A missing In starts at frame 0 and a missing Out ends at timeline.Duration, so
            // without either marker the whole timeline is kept.
            int inFrame = timeline.In.GetValueOrDefault();
            int outFrame = timeline.Out ?? timeline.Duration;
            int frameCount = outFrame - inFrame;

            // The output length comes from the In/Out frame count converted to seconds and rounded
            // up to whole sample frames.
            var shortenedData = new float[
                Mathf.CeilToInt(
                    timeline.FrameRate.FramesToSeconds(frameCount) * audioClipFrequency
                ) * audioClipChannelCount
            ];

            // For example, if inFrame converts to 1 s, at 48000 Hz stereo the copy starts at index
            // 96000.
            int startIndex = Mathf.RoundToInt(
                timeline.FrameRate.FramesToSeconds(inFrame) *
                audioClipFrequency
            ) * audioClipChannelCount;

            int lengthToCopy = Mathf.RoundToInt(
                timeline.FrameRate.FramesToSeconds(outFrame) *
                audioClipFrequency
            ) * audioClipChannelCount - startIndex;
            // If Out lies past the end of mergedData, the copy is shortened to the data that
            // exists, and the rest of shortenedData stays at zero, which is silence.
            if (lengthToCopy > (mergedData.Length - startIndex))
            {
                lengthToCopy = (mergedData.Length - startIndex);
            }

            Array.Copy(
                mergedData,
                startIndex,
                shortenedData,
                0,
                lengthToCopy
            );

            return (audioClipFrequency, audioClipChannelCount, shortenedData);
        }

        public static void ExportMerged(
            TimelineController timeline, List<RuntimeClip> commandAudioClips, string path)
        {
            var (frequency, channels, data) = MergeToSamples(
                timeline, commandAudioClips
            );

            // Any exception from MergeToSamples propagates before WriteWavFile is reached, so no
            // file is written for mismatched or empty input.
            WavAudio.WriteWavFile(frequency, channels, data, path);
        }

        private static bool CheckChannelsEquality(
            IReadOnlyList<RuntimeClip> t)
        {
            // The first clip's channel count becomes the reference that every later clip is
            // compared with; an empty or single-clip list returns true.
            int? channels = null;
            foreach (var e in t)
            {
                if (!channels.HasValue)
                {
                    channels = e.Take.AnimationBundle.Audio.Clip.channels;
                    continue;
                }

                if (e.Take.AnimationBundle.Audio.Clip.channels != channels)
                {
                    return false;
                }
            }

            return true;
        }

        private static bool CheckFrequencyEquality(
            IReadOnlyList<RuntimeClip> t)
        {
            // Same scheme as CheckChannelsEquality, comparing sample rates instead.
            int? frequency = null;
            foreach (var e in t)
            {
                if (!frequency.HasValue)
                {
                    frequency = e.Take.AnimationBundle.Audio.Clip.frequency;
                    continue;
                }

                if (e.Take.AnimationBundle.Audio.Clip.frequency != frequency)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
