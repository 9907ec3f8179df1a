/*
 * Wraps one action as a loading task: Update runs the action and then sets HasFinished, so an
 * action that throws leaves it false.
 */
using System;

namespace Brilemex
{
   public sealed class LoadingOperation2 : ILoadingTask, IDisposable
   {
      public event Action Finished;

      public LoadingOperation2(Action action, string loadingMessage)
      {
         this.action = action;
         LoadingMessage = loadingMessage;
      }
      private readonly Action action;

      /// <summary>
      /// Finished is raised on disposal, not when Update completes.
      /// </summary>
      public void Dispose() => Finished?.Invoke();

      public string LoadingMessage { get; }

      public bool HasFinished { get; private set; }

      public void Update()
      {
         action();
         HasFinished = true;
      }
   }
}
