/*
 * Returns a runner for a lip sync job whose routine only shows a notification that the feature is
 * unavailable and then ends. IsSupported is fixed to false.
 */
using System;
using System.Collections;
using System.Threading;
using JetBrains.Annotations;

namespace Brilemex
{
    public static class LipSync
    {
        public static readonly bool IsSupported = false;

        public static CoroutineRunner2 CreateLipSyncOperation(
            [NotNull] PlayableTake take)
        {
            var progress = new Progress<float>();
            var cancellationTokenSource = new CancellationTokenSource();
            // Each call gets its own new progress reporter and cancellation source.
            return new CoroutineRunner2(AddLipSyncBySpeechFile(), "Adding lip sync...",
                progress, cancellationTokenSource, false);
        }

        [NotNull]
        private static IEnumerator AddLipSyncBySpeechFile()
        {
            UI.Notification("Lip sync from audio is not available in this version.");

            // The first MoveNext shows the notice and returns false, so the routine finishes at
            // once.
            yield break;
        }
    }
}
