using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brilemex
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Waits until the task is completed or cancellation is requested.
        /// </summary>
        /// <param name="task">The task to wait for.</param>
        /// <param name="cancellationToken">The cancellation token to observe.</param>
        public static async Task WithCancellation2(this Task task, CancellationToken cancellationToken)
        {
            // An already finished task is awaited directly, skipping registration, and its result,
            // fault or cancellation passes through unchanged.
            if (task.IsCompleted)
            {
                await task.ConfigureAwait(false);
                return;
            }

            TaskCompletionSource<bool> tcs = null;

            // The following code simply uses a task to wait for cancellation
            // and doesn't actually cause cancellation to occur; it just
            // allows us to stop waiting when it does.
            using (cancellationToken.Register(s => ((TaskCompletionSource<bool>) s).TrySetCanceled(), tcs = new TaskCompletionSource<bool>()))
            {
                // Wait for either original task or cancellation
                if (task != await Task.WhenAny(task, tcs.Task).ConfigureAwait(false))
                {
                    // The original task keeps running unobserved; a later fault in it is not
                    // reported to this caller.
                    throw new OperationCanceledException(cancellationToken);
                }
            }

            // Await the original task to ensure proper
            // propagation of exceptions.
            await task.ConfigureAwait(false);
        }

        /// <summary>
        /// Waits until the task is completed or cancellation is requested.
        /// </summary>
        /// <param name="task">The task to wait for.</param>
        /// <param name="cancellationToken">A cancellation token to observe.</param>
        public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken)
        {
            if (task.IsCompleted)
            {
                return await task.ConfigureAwait(false);
            }

            TaskCompletionSource<T> tcs = null;

            // The following code simply uses a task to wait for cancellation
            // and doesn't actually cause cancellation to occur; it just
            // allows us to stop waiting when it does.
            using (cancellationToken.Register(s => ((TaskCompletionSource<T>) s).TrySetCanceled(), tcs = new TaskCompletionSource<T>()))
            {
                // Wait for either original task or cancellation
                if (task != await Task.WhenAny(task, tcs.Task).ConfigureAwait(false))
                {
                    throw new OperationCanceledException(cancellationToken);
                }
            }

            // Await the original task to ensure proper
            // propagation of exceptions.
            return await task.ConfigureAwait(false);
        }

        /// <summary>
        /// Makes the task cancellable.Does not cancel the actual task; only the waiting for it.
        /// </summary>
        /// <param name="task">The task to wait until completed.</param>
        /// <param name="timeout">Max time to wait.</param>
        public static Task WithTimeout2(this Task task, TimeSpan timeout)
        {
            // Waits with no cancellation, so only completion or the timeout ends the wait.
            return task.WithTimeout(timeout, CancellationToken.None);
        }

        /// <summary>
        /// Makes the task cancellable.Does not cancel the actual task; only the waiting for it.
        /// </summary>
        /// <param name="task">The task to wait until completed.</param>
        /// <param name="timeout">Max time to wait.</param>
        public static async Task WithTimeout(this Task task, TimeSpan timeout, CancellationToken cancellationToken)
        {
            if (task.IsCompleted)
            {
                await task.ConfigureAwait(false);
                return;
            }

            // Task.Delay throws ArgumentOutOfRangeException for a negative timeout other than
            // Timeout.InfiniteTimeSpan (-1 ms); infinite makes only the token or the task end the
            // wait.
            Task timeoutTask = Task.Delay(timeout, cancellationToken);
            // WhenAny never throws for a faulted task; the await below rethrows its exception.
            if (task == await Task.WhenAny(task, timeoutTask).ConfigureAwait(false))
            {
                await task.ConfigureAwait(false);
                return;
            }

            // Awaiting the delay rethrows its cancellation, so a cancelled token surfaces as
            // OperationCanceledException rather than TimeoutException; the throw below is reached
            // only when the full timeout elapsed.
            await timeoutTask.ConfigureAwait(false);
            throw new TimeoutException($"The operation timed out after {timeout}.");
        }


        /// <summary>
        /// Makes the task cancellable.Does not cancel the actual task; only the waiting for it.
        /// </summary>
        /// <param name="task">The task to wait until completed.</param>
        /// <param name="timeout">Max time to wait.</param>
        public static Task<T> WithTimeout<T>(this Task<T> task, TimeSpan timeout)
        {
            return task.WithTimeout2(timeout, CancellationToken.None);
        }

        /// <summary>
        /// Makes the task cancellable.Does not cancel the actual task; only the waiting for it.
        /// </summary>
        /// <param name="task">The task to wait until completed.</param>
        /// <param name="timeout">Max time to wait.</param>
        public static async Task<T> WithTimeout2<T>(this Task<T> task, TimeSpan timeout, CancellationToken cancellationToken)
        {
            // An already finished task returns or throws at once, even with a zero timeout or a
            // cancelled token.
            if (task.IsCompleted)
            {
                return await task.ConfigureAwait(false);
            }

            Task timeoutTask = Task.Delay(timeout, cancellationToken);
            if (task == await Task.WhenAny(task, timeoutTask).ConfigureAwait(false))
            {
                return await task.ConfigureAwait(false);
            }

            // A cancelled token makes this await throw OperationCanceledException; only an elapsed
            // delay falls through to the TimeoutException.
            await timeoutTask.ConfigureAwait(false);
            throw new TimeoutException($"The operation timed out after {timeout}.");
        }
    }
}
