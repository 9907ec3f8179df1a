/*
 * Estimates a body pose from one video frame of a take and stores it in that video asset's preview
 * at the frame's time. ProcessSession either reopens the reader at the requested frame, clearing
 * the estimator and loading the asset's calibration, or reads forward frame by frame from the last
 * frame read. Each frame goes through Track, which runs the estimator and the optional smoother.
 * The second skeleton of the last result drives the output rig, whose pose is copied into LastPose
 * and sampled. BeginScope frees the estimator and reader while any scope is open, and the
 * Estimator getter refuses access during that time.
 */
#nullable enable
namespace Brilemex
{
    using System;
    using global::Brilemex.Serialization;
    using UnityEngine;

    public class PreviewMocapProvider : IDisposable
    {
        /// <summary>フラグ</summary>
        private bool _isDisposed = false;

        /// <summary>カウンタ</summary>
        private int _referenceCount = 0;

        /// <summary>最後に推定したポーズ</summary>
        public FullHumanPose LastPose;

        /// <summary>現在読み込んでいる動画アセット</summary>
        private VideoAnimationAsset? _currentAsset = null;

        /// <summary>動画の読み込み</summary>
        private VideoReader? _reader = null;

        /// <summary>カメラ画像</summary>
        private byte[]? _frame = null;

        /// <summary>出力先のリグの取得</summary>
        public PuppetRig Output => _output;

        /// <summary>推定器の取得</summary>
        public MarkerTracer Estimator
        {
            get
            {
                // Disposal is checked before the scope count, so a disposed provider reports
                // ObjectDisposedException even while scopes remain open.
                if (_isDisposed)
                {
                    throw new ObjectDisposedException("PreviewMocap");
                }
                // While any scope from BeginScope is open the estimator has been released, so
                // access is refused rather than building a new one.
                if (_referenceCount > 0)
                {
                    throw new InvalidOperationException();
                }
                return _estimator ??= CreateEstimator();
            }
        }

        /// <summary>
        /// 指定時刻のフレームを解析してプレビューに記録する
        /// </summary>
        public void ProcessSession(PlayableTake take, float time)
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("PreviewMocap");
            }

            VideoAnimationAsset? asset = take.AnimationBundle.Video;
            if (asset == null)
            {
                return;
            }

            // The time is snapped to a whole frame and converted back, so the preview lookup and
            // the sample below use the same key for any time within that frame.
            int frame = asset.FrameRate.FloorToFrames(time);
            time = asset.FrameRate.FramesToSeconds(frame);
            // A frame already sampled is not analysed again.
            if (asset.Preview.Has(time))
            {
                return;
            }

            // Number of frames ahead of the last frame read; zero or a negative value means the
            // same frame or a seek backwards.
            int step = frame - _lastFrame;
            (Skeleton, Skeleton) result;
            // Sequential reading is kept only for the same asset and a forward step of 1 to 5
            // frames; otherwise the reader is reopened at the target. Example: with last frame 10,
            // a target of 13 reads and tracks 11, 12 and 13, while a target of 10 (step 0), 16
            // (step 6) or 7 reopens.
            if (!(ReferenceEquals(_currentAsset, asset) && step >= 1 && step <= 5) || _reader == null)
            {
                // Marks the smoother for reset on the next Track, since the new frame does not
                // continue the previous sequence.
                _needsReset = true;
                _reader?.Dispose();
                _reader = VideoReader.FromVideoInfo(asset, frame);
                _currentAsset = asset;
                // Clears the estimator's accumulated state and loads this video's calibration
                // before the first frame of the new run.
                Estimator.Flush();
                Estimator.ApplyState(asset.Calibration);
                _reader.ReadFrame(ref _frame);
                _lastFrame = frame;
                result = Track(asset, frame);
            }
            else
            {
                result = default;
                // Every skipped frame is tracked in order so the estimator and smoother see a
                // continuous sequence, and only the last result is kept. The loop runs at least
                // once because step is at least 1 on this path.
                for (int i = _lastFrame + 1; i <= frame; i++)
                {
                    _reader.ReadFrame(ref _frame);
                    _lastFrame = i;
                    result = Track(asset, i);
                }
            }

            // No sample is written when no person is found, so a later call for the same time
            // analyses the frame again.
            if (!result.Item2.ContainsPerson())
            {
                Debug.LogWarning("Failed to detect person");
                return;
            }

            // Only the second skeleton of the pair drives the rig.
            Output.ApplyTargets(result.Item2);
            Output.ReadPose(ref LastPose);
            asset.Preview.Sample(time, LastPose);
        }

        /// <summary>
        /// 読み込み済みのフレームからポーズを推定し、必要なら平滑化する
        /// </summary>
        private (Skeleton, Skeleton) Track(VideoAnimationAsset asset, int frame)
        {
            float time = asset.FrameRate.FramesToSeconds(frame);
            (Skeleton, Skeleton) result = Estimator.TrackPoseAtTime(_reader!.Width, _reader.Height, _frame!, time, false);
            // The flag is cleared after the first tracked frame of a run, so later frames in the
            // same run keep the smoother's history.
            if (_needsReset)
            {
                _smoother?.Reset();
            }
            _needsReset = false;

            // Frames without a person are returned unsmoothed and are not fed to the smoother.
            if (_smoother != null && result.Item2.ContainsPerson())
            {
                result.Item2 = _smoother.Smooth(result.Item2, time);
            }
            return result;
        }

        /// <summary>
        /// 新しいデフォルトの推定器を生成して返す
        /// </summary>
        private static MarkerTracer CreateEstimator()
        {
            // PREVIEW_FOLLOW, default 1, selects the live estimator, and any other value selects
            // the plain one; both are built from a 1920 by 1080 frame size.
            return ExperimentConfig.ReadIntSetting("PREVIEW_FOLLOW", 1) == 1
                ? MarkerTracer.CreateLive(Matrix3x4.FromFrameSize(1920d, 1080d), CameraExtrinsics.Default)
                : MarkerTracer.Create(Matrix3x4.FromFrameSize(1920d, 1080d), CameraExtrinsics.Default);
        }

        /// <summary>
        /// 使用を終了する
        /// </summary>
        public void Dispose()
        {
            // The flag is set first so that a scope closed after this call does not rebuild the
            // estimator; the scope count is left unchanged.
            _isDisposed = true;
            _estimator?.Dispose();
            _estimator = null;
            _reader?.Dispose();
            _reader = null;
            _currentAsset = null;
            _lastFrame = -1;
        }

        /// <summary>
        /// 推定器を解放し、スコープの終了時に作り直すための参照を返す
        /// </summary>
        public IDisposable BeginScope()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("PreviewMocap");
            }
            return new PreviewScope(this);
        }

        /// <summary>推定器</summary>
        private MarkerTracer? _estimator = CreateEstimator();

        /// <summary>出力先のリグ</summary>
        private readonly PuppetRig _output = new PuppetRig();

        /// <summary>前回実行時のフレーム</summary>
        private int _lastFrame = -1;

        /// <summary>平滑化</summary>
        private readonly LandmarkSmoother? _smoother =
            ExperimentConfig.ReadIntSetting("PREVIEW_SMOOTH", 1) == 1 ? new LandmarkSmoother() : null;

        /// <summary>次の推定で状態をリセットするなら true</summary>
        private bool _needsReset = true;

        /// <summary>
        /// Reference-counted token returned by BeginScope; nested scopes share a single release of
        /// the estimator and reader.
        /// </summary>
        private sealed class PreviewScope : IDisposable
        {
            private readonly PreviewMocapProvider owner;

            public PreviewScope(PreviewMocapProvider container)
            {
                owner = container;

                // Only the first scope, opened at count 0, releases resources; later scopes just
                // increment the count.
                if (container is {_referenceCount: 0, _estimator: not null})
                {
                    container._estimator.Dispose();
                    container._estimator = null;
                }
                // Clearing the asset and last frame along with the reader makes the first
                // ProcessSession after the scope reopen from scratch.
                if (container is {_referenceCount: 0, _reader: not null})
                {
                    container._reader.Dispose();
                    container._reader = null;
                    container._currentAsset = null;
                    container._lastFrame = -1;
                }

                container._referenceCount++;
            }

            public void Dispose()
            {
                // Closing more scopes than were opened throws rather than letting the count go
                // negative.
                if (owner._referenceCount <= 0)
                {
                    throw new InvalidOperationException("Value has already been released.");
                }
                owner._referenceCount--;

                // The last scope to close rebuilds the estimator unless the provider was disposed
                // meanwhile; the reader is recreated later by ProcessSession.
                if (owner is {_referenceCount: 0, _isDisposed: false})
                {
                    owner._estimator = CreateEstimator();
                }
            }
        }
    }
}
