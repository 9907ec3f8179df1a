/*
 * Manages a pool of AudioSource components on a host GameObject, handing them out per AudioTrack
 * or per RuntimeClip and taking them back when playback ends. UpdateEmitters samples each timeline
 * track at a time and starts or re-weights clip sources, crossfading when two clips overlap, and
 * then frees those whose span has passed. Play is the shared path: it either only updates the
 * volume of a source already bound to a key or binds a recycled or newly added source. Freed
 * sources are stopped and queued, not destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
    public sealed class AudioSourcePool
    {
        private readonly GameObject _host;

        private readonly List<RuntimeClip> _expiredClips = new();
        private readonly Queue<AudioSource> _freeSources = new();
        private readonly Dictionary<AudioTrack, AudioSource> _trackSources = new();
        private readonly Dictionary<RuntimeClip, AudioSource> _clipSources = new();

        public AudioSourcePool(GameObject gameObject)
        {
            _host = gameObject;
        }

        /// <summary>
        /// Plays the track's clip from the given time at full volume; if the track already owns a
        /// source, only its volume is set back to 1.
        /// </summary>
        public void SetVolume(AudioTrack track, float time)
        {
            Play(_trackSources, track, track.Clip, time, 1);
        }

        public void UpdateEmitters(IReadOnlyList<TimelineTrack> tracks, float time)
        {
            foreach (var sample in tracks)
            {
                // Tracks that are not sampling, or not sampling audio, add no sources here, but
                // their clips can still be freed by the span check below.
                if (!sample.Sampling || !sample.SamplingAudio)
                    continue;

                var pose = sample.GetSampleAtTime(time);

                if (pose.FirstClip is { } start)
                {
                    var node = start.Clip;
                    var clipNode = node.Take.AnimationBundle;
                    if (clipNode.Audio is { } clip)
                    {
                        // When both clips carry audio, the volumes are split by the second blend:
                        // with end.Blend 0.25 the first plays at 0.75 and the second at 0.25.
                        if (pose.SecondBlend is { } end)
                        {
                            var nextNode = end.Clip;
                            var nextClipNode = nextNode.Take.AnimationBundle;
                            if (nextClipNode.Audio is { } nextClip)
                            {
                                Play(_clipSources, node, clip.Clip, start.Time, 1 - end.Blend);
                                Play(_clipSources, nextNode, nextClip.Clip, end.Time, end.Blend);
                                continue;
                            }
                        }
                    }
                }

                // Reached when the crossfade did not apply. If the first clip has audio, it plays
                // at full volume. If it has none, the second clip still plays at its own blend
                // weight.
                if (pose.FirstClip is { } startOnly)
                {
                    var node = startOnly.Clip;
                    var clipNode = node.Take.AnimationBundle;
                    if (clipNode.Audio is { } clip)
                    {
                        Play(_clipSources, node, clip.Clip, startOnly.Time, 1);
                    }
                }

                if (pose.SecondBlend is { } endOnly)
                {
                    var nextNode = endOnly.Clip;
                    var nextClipNode = nextNode.Take.AnimationBundle;
                    if (nextClipNode.Audio is { } nextClip)
                    {
                        Play(_clipSources, nextNode, nextClip.Clip, endOnly.Time, endOnly.Blend);
                    }
                }
            }

            // Keys are gathered and removed after the loop because removing entries from a
            // Dictionary while enumerating it throws.
            _expiredClips.Clear();
            foreach (var pair in _clipSources)
            {
                var node = pair.Key;
                var source = pair.Value;
                // A clip's source is freed once the time leaves its [BeginSeconds, EndSeconds] span; a
                // source still inside the span is kept even if the clip was not sampled this
                // frame.
                if (node.BeginSeconds > time || node.EndSeconds < time)
                {
                    source.Stop();
                    _freeSources.Enqueue(source);
                    _expiredClips.Add(node);
                }
            }

            foreach (var node in _expiredClips)
                _clipSources.Remove(node);
        }

        /// <summary>
        /// Returns every source to the free queue so later Play calls reuse them.
        /// </summary>
        public void StopAll()
        {
            foreach (var pair in _trackSources)
            {
                var source = pair.Value;
                source.Stop();
                _freeSources.Enqueue(source);
            }

            _trackSources.Clear();

            foreach (var pair in _clipSources)
            {
                var source = pair.Value;
                source.Stop();
                _freeSources.Enqueue(source);
            }

            _clipSources.Clear();
        }

        private void Play<T>(IDictionary<T, AudioSource> sources, T key, AudioClip clip, float time, float volume)
        {
            // Clip keys are skipped when their recording settings disable audio or their bundle
            // has video; track keys are not filtered.
            if (key is RuntimeClip clipNode)
            {
                var motionNode = clipNode.RecordingSettings;
                if (!motionNode.Audio)
                    return;
                if (clipNode.Take.AnimationBundle.Video != null)
                    return;
            }

            // An existing source keeps its clip and playback position; only the volume changes.
            if (sources.TryGetValue(key, out var source))
            {
                source.volume = volume;
                return;
            }

            // A new component is added only when no stopped source is waiting.
            var newSource = _freeSources.Count > 0 ? _freeSources.Dequeue() : _host.AddComponent<AudioSource>();
            newSource.playOnAwake = false;
            newSource.clip = clip;
            newSource.time = time;
            newSource.volume = volume;
            newSource.Play();
            sources.Add(key, newSource);
        }
    }
}
