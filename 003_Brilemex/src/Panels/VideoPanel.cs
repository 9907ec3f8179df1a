/*
 * Shows a pooled VideoPlayer's output in a RawImage on a new UI object and keeps the player in
 * step with caller-supplied callbacks for path, target time, play state, mute and transformation.
 * Attach creates the object, rents the player, hooks its prepare, seek and error events, and
 * builds a reaction that prepares a new URL, resizes the render texture, applies mute and plays or
 * pauses. Seeking is a small state machine over IsPreparing, SeekTarget and QueuedSeekTime: one
 * prepare or seek is in flight at a time, and later requests overwrite a single queued time that
 * the completion handlers pick up. The handle's dispose callback undoes all of this and returns
 * the player to the pool. Attach must run before SeekTo, which reads _player.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Brilemex.Components;
using Brilemex.Serialization;

namespace Brilemex.Panels
{
    public sealed class VideoPanel : IPanelBuilder, IDisposable
    {
        /// <summary>
        /// Together these three cells hold the seek state; while _preparing is true or _seekTarget
        /// is set, new seek times go to _queuedSeekTime instead of to the player.
        /// </summary>
        private readonly StateCell<bool> _preparing = new StateCell<bool>(false, default, "Video.Preparing");
        private readonly StateCell<float?> _seekTarget = new StateCell<float?>(default, default, default);
        private readonly StateCell<float?> _queuedSeekTime = new StateCell<float?>(default, default, default);
        /// <summary>
        /// Measures how long the current seek has been pending, so SeekTo can drop one that has
        /// waited over a second.
        /// </summary>
        private readonly Stopwatch _seekStopwatch = new Stopwatch();

        private readonly Func<string> _path;
        private readonly Func<float> _targetTime;
        private readonly Func<bool> _playing;
        private readonly Func<bool> _muted;
        private readonly Action<bool> _bufferingChanged;
        private readonly Func<VideoTransformation> _transformation;
        
        private VideoPlayer _player;
        private RawImage _image;
        private VideoComponent _component;

        public bool IsPreparing { get => _preparing.Value; set => _preparing.Value = value; }
        public float? SeekTarget { get => _seekTarget.Value; set => _seekTarget.Value = value; }
        public float? QueuedSeekTime { get => _queuedSeekTime.Value; set => _queuedSeekTime.Value = value; }

        public VideoPanel(Func<string> path, Func<float> targetTime, Func<bool> playing = null, Func<bool> muted = null, Func<VideoTransformation> transformation = null, Action<bool> bufferingChanged = null)
        {
            _path = path;
            _targetTime = targetTime;
            _playing = playing;
            _muted = muted;
            _transformation = transformation;
            _bufferingChanged = bufferingChanged;
        }

        public PanelHandle Attach(Transform parent, int siblingIndex)
        {
            GameObject go = new GameObject("Video");
            RectTransform rectTransform = go.AddComponent<RectTransform>();
            rectTransform.SetParent(parent, false);
            rectTransform.SetSiblingIndex(siblingIndex);
            // These handlers are removed in the dispose callback before the player goes back to
            // the pool, so a later renter does not call into this panel.
            _player = VideoPlayerPool.Rent();
            _player.prepareCompleted += OnPrepareCompleted;
            _player.seekCompleted += OnSeekCompleted;
            _player.errorReceived += OnErrorReceived;
            _image = go.AddComponent<RawImage>();
            _image.texture = _player.targetTexture;
            _component = go.AddComponent<VideoComponent>();

            Reaction effect = new Reaction(() =>
            {
                // While a prepare or seek is pending the body does nothing, so it neither restarts
                // preparation nor plays or pauses over an in-flight seek.
                if (IsPreparing || SeekTarget != null)
                    return;

                // A changed path or unprepared player starts a fresh prepare, with the image
                // hidden until OnPrepareCompleted shows it. SeekTo then finds IsPreparing already
                // true, so the target time is queued and applied when preparation completes.
                if (_player.url != _path() || !_player.isPrepared) {
                    _image.enabled = false;
                    _player.url = _path();
                    IsPreparing = true;
                    _bufferingChanged?.Invoke(true);
                    _player.Prepare();
                    _player.Pause();
                    if (_targetTime != null)
                        SeekTo(_targetTime());
                    return;
                }

                // Release must come before the size changes; Create then rebuilds the texture at
                // the video's pixel size.
                if (_player.targetTexture.width != (long) _player.width || _player.targetTexture.height != (long) _player.height) {
                    _player.targetTexture.Release();
                    _player.targetTexture.width = (int) _player.width;
                    _player.targetTexture.height = (int) _player.height;
                    _player.targetTexture.Create();
                }

                if (_muted != null)
                    for (ushort i = 0; i < _player.audioTrackCount; i++)
                        _player.SetDirectAudioMute(i, _muted());

                if (SeekTarget == null && _playing != null && _playing() && !_player.isPlaying) {
                    // Play starts only if the time is at least zero and before the last frame
                    // begins, e.g. 30 fps and 10 s length give endTime of about 9.967 s, so a
                    // player parked on its final frame is not restarted.
                    double endTime = _player.length - (1d / _player.frameRate);
                    if (_player.time <= endTime - 1E-06 && _player.time >= 0d)
                        _player.Play();
                } else if (SeekTarget == null && _playing != null && !_playing() && _player.isPlaying) {
                    _player.Pause();
                }
            }, null, "Effect (Video.effect)");

            Reaction transformationEffect = _transformation == null ? null : new Reaction(() =>
                _component.Transformation = _transformation(), null, "Effect (Video.transformationEffect)");

            // Disposing stops both reactions, clears any pending prepare or seek with one
            // buffering-false call, then stops and returns the player.
            return new PanelHandle(rectTransform, () =>
            {
                effect.Dispose();
                transformationEffect?.Dispose();
                if (IsPreparing || SeekTarget != null) {
                    IsPreparing = false;
                    SeekTarget = null;
                    _bufferingChanged?.Invoke(false);
                }
                if (_player != null)
                {
                    _player.Stop();
                    _player.prepareCompleted -= OnPrepareCompleted;
                    _player.seekCompleted -= OnSeekCompleted;
                    _player.errorReceived -= OnErrorReceived;
                    VideoPlayerPool.Return(_player);
                    _player = null;
                }
            });
        }

        private void OnErrorReceived(VideoPlayer source, string message) =>
            UnityEngine.Debug.LogError("VideoPlayback Error: " + message);

        private void OnPrepareCompleted(VideoPlayer source)
        {
            _image.enabled = true;
            // Width over height in pixels, e.g. 1920 by 1080 gives about 1.78.
            _component.AspectRatio = (float) source.width / source.height;

            IsPreparing = false;
            // A time queued during preparation is applied only if more than half a frame away,
            // 0.02 s at 25 fps; otherwise buffering ends here.
            if (QueuedSeekTime is float t) {
                QueuedSeekTime = null;
                if (Math.Abs(source.time - t) > (0.5f / source.frameRate)) {
                    SeekTarget = t;
                    _seekStopwatch.Restart();
                    source.time = t;
                    source.Pause();
                } else
                    _bufferingChanged?.Invoke(false);
            } else
                _bufferingChanged?.Invoke(false);
        }

        private void OnSeekCompleted(VideoPlayer source) {
            // Completions with no pending seek are ignored, such as after SeekTo's timeout cleared
            // SeekTarget. A queued time is chained as a new seek unless within half a frame of the
            // one just finished, so buffering stays true until no seek remains.
            if (SeekTarget is float t) {
                if (QueuedSeekTime is float queued) {
                    QueuedSeekTime = null;
                    if (Math.Abs(t - queued) > (0.5f / source.frameRate)) {
                        SeekTarget = queued;
                        _seekStopwatch.Restart();
                        source.time = queued;
                        source.Pause();
                    } else {
                        SeekTarget = null;
                        _bufferingChanged?.Invoke(false);
                    }
                } else {
                    SeekTarget = null;
                    _bufferingChanged?.Invoke(false);
                }
            }
        }

        public void SeekTo(float time)
        {
            double frameTime = 1d / _player.frameRate;
            // Whole frames between the current and requested time; one to five frames ahead with
            // nothing pending is done by stepping, e.g. 0.1 s ahead at 30 fps gives 3 StepForward
            // calls.
            int colspan = (int) Math.Round((time - _player.time) / frameTime);
            if (colspan > 0 && colspan <= 5 && !IsPreparing && SeekTarget == null) {
                for (int i = 0; i < colspan; i++) {
                    _player.StepForward();
                }
                return;
            }

            // A seek pending over a second is abandoned and buffering cleared, so a completion
            // that never arrives cannot block later seeks.
            if (SeekTarget is not null && _seekStopwatch.ElapsedMilliseconds > 1000) {
                SeekTarget = null;
                _bufferingChanged?.Invoke(false);
            }

            // Only the latest queued time is kept; earlier ones are overwritten.
            if (IsPreparing || SeekTarget != null) {
                QueuedSeekTime = time;
                return;
            }

            // Requests within half a frame of the current time are dropped without touching
            // buffering.
            if (Math.Abs(_player.time - time) > (0.5f / _player.frameRate)) {
                _bufferingChanged?.Invoke(true);
                SeekTarget = time;
                _seekStopwatch.Restart();
                _player.time = time;
                _player.Pause();
            }
        }
    }
}
