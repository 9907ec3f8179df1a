/*
 * Steps a tree of nested IEnumerator coroutines by hand as a loading task, outside Unity's
 * scheduler. A stack holds the root and every enumerator it yields. Each Update advances the top
 * for about 30 ms, running yielded enumerators to completion before their parent resumes. A
 * pending WaitUntil ends the frame. Cancel fires the token source and steps with no time limit. A
 * cancellation exception disposes and clears the stack. Dispose raises Finished and releases what
 * remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Brilemex
{
    public sealed class CoroutineRunner2 : ILoadingTask, IDisposable
    {
        private readonly CancellationTokenSource p_cancellationTokenSource;
        /// <summary>
        /// The top is the innermost running enumerator and the root sits at the bottom.
        /// </summary>
        private readonly Stack<IEnumerator> p_coroutines = new Stack<IEnumerator>();
        private readonly Stopwatch p_stopwatch = new Stopwatch();

        private readonly string p_loadingMessage;
        private readonly bool p_useProgress;
        private readonly bool p_isBackgroundTask;
        private float p_progress;
        
        public CoroutineRunner2(
            IEnumerator coroutine,
            string loadingMessage,
            Progress<float> progress = null,
            CancellationTokenSource cancellationTokenSource = null,
            bool isBackgroundTask = false)
        {
            p_loadingMessage = loadingMessage;
            p_coroutines.Push(coroutine);

            // Without a Progress<float>, SupportsProgress stays false and Progress stays 0.
            // Progress<T> raises ProgressChanged through the synchronization context captured at
            // its creation, so Progress may change after Report returns.
            if (progress != null)
            {
                p_useProgress = true;
                progress.ProgressChanged += OnProgressChanged;
            }

            p_cancellationTokenSource = cancellationTokenSource;
            p_isBackgroundTask = isBackgroundTask;
        }

        public event Action Finished;

        public bool HasFinished => p_coroutines.Count == 0;
        public string LoadingMessage => p_loadingMessage;
        public bool SupportsCancellation => p_cancellationTokenSource != null;
        public bool SupportsProgress => p_useProgress;
        public bool IsBackgroundTask => p_isBackgroundTask;

        public float Progress
        {
            get => p_progress;
            private set => p_progress = value;
        }

        public void Cancel()
        {
            if (p_cancellationTokenSource == null)
                throw new NotSupportedException();

            p_cancellationTokenSource.Cancel();
            // No duration is passed, so this tick keeps stepping until the stack empties or a
            // cancellation exception clears it.
            OnUpdateTick();
        }

        public void Dispose()
        {
            Finished?.Invoke();

            foreach (IEnumerator coroutine in p_coroutines)
                if (coroutine is IDisposable disposable)
                    disposable.Dispose();

            p_cancellationTokenSource?.Dispose();
        }

        public void Update()
        {
            OnUpdateTick(TimeSpan.FromMilliseconds(30));
        }

        private void OnUpdateTick(in TimeSpan? maxAllowedDuration = null)
        {
            try
            {
                p_stopwatch.Restart();
                // Elapsed is checked only before each step, so one long MoveNext can overrun 30
                // ms; leftover work resumes next Update.
                while ((maxAllowedDuration is null ||
                        p_stopwatch.Elapsed < maxAllowedDuration) &&
                       p_coroutines.Count > 0)
                {
                    IEnumerator coroutine = p_coroutines.Pop();
                    if (coroutine.MoveNext())
                    {
                        p_coroutines.Push(coroutine);
                        // WaitUntil returns true from MoveNext while its condition is false, so it
                        // is pushed back and the tick ends; once it returns false its parent
                        // continues.
                        if (coroutine is WaitUntil)
                            break;

                        object current = coroutine.Current;
                        // A yielded null does not wait a frame: the same coroutine is advanced
                        // again while time remains.
                        if (current is IEnumerator c)
                            p_coroutines.Push(c);
                        else if (current != null)
                            Debug.LogError(string.Format(
                                "Received unsupported value from coroutine: {0}.",
                                current));
                    }
                    else
                        (coroutine as IDisposable)?.Dispose();
                }
            }
            catch(AggregateException e)
            {
                // Only a single TaskCanceledException counts as cancellation; other aggregates are
                // rethrown to the caller of Update or Cancel.
                if (e.InnerExceptions.Count == 1 && e.InnerExceptions[0] is 
                    System.Threading.Tasks.TaskCanceledException)
                {
                    foreach (IEnumerator coroutine in p_coroutines)
                        if (coroutine is IDisposable disposable)
                            disposable.Dispose();

                    // Clearing the stack makes HasFinished true, so a cancelled task ends the same
                    // way as a completed one.
                    p_coroutines.Clear();
                }
                else
                    throw;
            }
            catch(OperationCanceledException)
            {
                foreach (IEnumerator coroutine in p_coroutines)
                    if (coroutine is IDisposable disposable)
                        disposable.Dispose();

                p_coroutines.Clear();
            }
        }

        private void OnProgressChanged(object sender, float e)
        {
            Progress = e;
        }
    }
}
