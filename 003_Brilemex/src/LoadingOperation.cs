using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brilemex
{
  /// <summary>
  ///   Wraps a task to provide additional things like
  ///   a loading message to give to the visualization and progress tracking
  /// </summary>
  public sealed class LoadingOperation : ILoadingTask, IDisposable
  {
    readonly Task internalTask;

    readonly CancellationTokenSource cancellationTokenSource;

    Action finishedInternal;

    // Loading message to show while the task is running
    readonly string loadingMessage;

    public event Action Finished
    {
      add
      {
        // Lock-free subscribe: retry the combine until no other thread replaced the delegate
        // between the read and the swap.
        Action initial = finishedInternal;
        Action computed;
        do
        {
          computed = initial;
          initial = System.Threading.Interlocked.CompareExchange(ref finishedInternal, (Action)System.Delegate.Combine(computed, value), computed);
        }
        while (initial != computed);
      }

      remove
      {
        Action initial = finishedInternal;
        Action computed;
        do
        {
          computed = initial;
          initial = System.Threading.Interlocked.CompareExchange(ref finishedInternal, (Action)System.Delegate.Remove(computed, value), computed);
        }
        while (initial != computed);
      }
    }


    public LoadingOperation
    (
      Task task,
      string loadingMessage,
      Progress<float>? progress = null,
      CancellationTokenSource? cancellationTokenSource = null,
      bool isBackgroundTask = false
    )
    {
      this.loadingMessage = loadingMessage;
      internalTask = task;
      if (progress != null)
      {
        SupportsProgress = true;
        // Progress raises this through its captured synchronization context, so Progress may
        // update after the task itself reports done.
        progress.ProgressChanged += OnProgressChanged;
      }

      // Null is allowed here; it makes the operation non-cancellable, which SupportsCancellation reports
      // and Cancel enforces.
      this.cancellationTokenSource = cancellationTokenSource!;
      IsBackgroundTask = isBackgroundTask;
    }

    public bool HasFinished => internalTask.IsCompleted;

    public string LoadingMessage => loadingMessage;

    public bool SupportsCancellation => cancellationTokenSource != null;

    public bool SupportsProgress { get; }

    public bool IsBackgroundTask { get; }

    public float Progress
    {
      get => progress;
      private set => progress = value;
    }

    float progress;

    // Signal the task to cancel itself at its next opportunity
    public void Cancel()
    {
      if (cancellationTokenSource == null)
      {
        throw new NotSupportedException();
      }

      cancellationTokenSource.Cancel();

      // Calling cancel means we're probably waiting to be completed, so call
      // update immediately in case we can finish
      Update();
    }

    public void Dispose()
    {
      // Finished fires on disposal, not on completion, so subscribers hear nothing until the owner
      // disposes this.
      finishedInternal?.Invoke();
      cancellationTokenSource?.Dispose();
    }

    // Check if the task is complete, if so rethrow any failure other than a cancellation
    public void Update()
    {
      try
      {
        if (!internalTask.IsCompleted)
        {
          return;
        }

        // The task is already complete, so Wait returns at once and only serves to surface a fault
        // or cancellation as an exception.
        internalTask.Wait();
      }
      catch (AggregateException e)
      {
        // A lone TaskCanceledException counts as a normal end; any other failure, or several at
        // once, is rethrown to the caller.
        if (e.InnerExceptions.Count != 1 || !(e.InnerExceptions[0] is TaskCanceledException))
        {
          throw;
        }
      }
      catch (OperationCanceledException) { }
    }

    void OnProgressChanged(object sender, float value)
    {
      Progress = value;
    }
  }
}
