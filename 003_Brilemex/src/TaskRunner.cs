/*
 * Advances loading tasks one step each time its owner calls Tick. A single foreground task lives
 * in _asyncTask and is shown through a loading overlay, which gets progress reports and can offer
 * cancellation. Background tasks sit in a list and have no overlay. Queued tasks start only from
 * Tick, and only once no foreground task is active. Background tasks are updated only in a Tick
 * where no foreground task exists.
 */
using System;
using System.Collections.Generic;

namespace Brilemex
{
    public sealed class TaskRunner : IDisposable
    {
        LoadingOverlay.ImportProgressHandle _loadingOverlay;
        ILoadingTask _asyncTask;
        bool _pendingOperation;
        public bool IsTaskRunning { get { return _asyncTask != null; } }

        /// <summary>
        /// With no argument, or with the current foreground task, this cancels that task and closes
        /// its overlay, and it throws if none is running; any other task is cancelled, disposed and
        /// dropped from the background list.
        /// </summary>
        public void CancelTask(ILoadingTask asyncTask = null)
        {
            if (asyncTask == null || asyncTask == _asyncTask)
            {
                if (_asyncTask == null)
                {
                    throw new InvalidOperationException("No task is running.");
                }
                _asyncTask.Cancel();
                _asyncTask.Dispose();
                _asyncTask = null;
                ((IDisposable)_loadingOverlay)?.Dispose();
                _loadingOverlay = null;
            }
            else
            {
                asyncTask.Cancel();
                asyncTask.Dispose();
                _backgroundTasks.Remove(asyncTask);
            }
        }

        public void Dispose()
        {
            _asyncTask?.Dispose();
            _asyncTask = null;
            ((IDisposable)_loadingOverlay)?.Dispose();
            _loadingOverlay = null;
            // The loop walks backwards so that RemoveAt does not shift entries still to be
            // visited.
            for (var i = _backgroundTasks.Count - 1; i >= 0; i--)
            {
                _backgroundTasks[i].Dispose();
                _backgroundTasks.RemoveAt(i);
            }
        }

        public void EnqueueTask(ILoadingTask task)
        {
            _taskQueue.Enqueue(task);
        }

        /// <summary>
        /// Background tasks are only recorded here, while a foreground task throws if another one
        /// is already active.
        /// </summary>
        public void StartTask(ILoadingTask task)
        {
            if (task.IsBackgroundTask)
            {
                _backgroundTasks.Add(task);
                return;
            }

            if (_asyncTask != null)
            {
                throw new InvalidOperationException("A task is already running.");
            }
            _asyncTask = task;
            _loadingOverlay = LoadingOverlay.Display(
                task.SupportsProgress,
                task.SupportsCancellation ? () => CancelTask() : (Action)null,
                task.LoadingMessage
            );
            // Because this is reset, the first Tick after a start only sets the flag and Update
            // first runs on the second Tick.
            _pendingOperation = false;
        }

        public void Tick()
        {
            if (_asyncTask != null)
            {
                if (!_asyncTask.HasFinished)
                {
                    if (_pendingOperation)
                    {
                        // On failure the task and overlay are released before rethrowing, so
                        // IsTaskRunning becomes false and a later Tick can start queued work.
                        try
                        {
                            _asyncTask.Update();
                        }
                        catch (Exception)
                        {
                            _asyncTask.Dispose();
                            _asyncTask = null;
                            ((IDisposable)_loadingOverlay)?.Dispose();
                            _loadingOverlay = null;
                            throw;
                        }
                        if (_asyncTask.SupportsProgress)
                        {
                            ((IProgress<float>)_loadingOverlay)?.Report(_asyncTask.Progress);
                        }
                    }
                    else
                    {
                        _pendingOperation = true;
                    }
                }
                else
                {
                    // A finished task is disposed on the Tick after HasFinished turns true, not in
                    // the Tick whose Update finished it.
                    _asyncTask.Dispose();
                    _asyncTask = null;
                    ((IDisposable)_loadingOverlay)?.Dispose();
                    _loadingOverlay = null;
                }
            }
            else
            {
                for (var i = _backgroundTasks.Count - 1; i >= 0; i--)
                {
                    if (!_backgroundTasks[i].HasFinished)
                    {
                        try
                        {
                            _backgroundTasks[i].Update();
                        }
                        catch (Exception)
                        {
                            _backgroundTasks[i].Dispose();
                            _backgroundTasks.RemoveAt(i);
                            throw;
                        }
                    }
                    else
                    {
                        _backgroundTasks[i].Dispose();
                        _backgroundTasks.RemoveAt(i);
                    }
                }
            }

            // At most one queued task is dequeued per Tick, and a background task dequeued here
            // leaves the foreground slot empty.
            if (_asyncTask == null && _taskQueue.Count > 0)
            {
                StartTask(_taskQueue.Dequeue());
            }

        }

        readonly List<ILoadingTask> _backgroundTasks = new List<ILoadingTask>();

        readonly Queue<ILoadingTask> _taskQueue = new Queue<ILoadingTask>();
    }
}
