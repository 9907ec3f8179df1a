/*
 * Lets any thread queue actions that run later on Unity's main thread. One persistent instance is
 * made before the first scene loads, callers append under a lock, and Update swaps lists to run
 * each batch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Brilemex
{
// Runs queued callbacks on Unity's main thread
public sealed class UnityDispatcher : MonoBehaviour
{
	public static void RunOnUnityThread(Action action)
	{
		lock (@lock)
		{
			if (queuedActions.Count > 1024)
			{
				// In case callbacks are registered when the object is destroyed or disabled
				throw new InternalBufferOverflowException();
			}
			queuedActions.Add(action);
			queued = true;
		}
	}

    static readonly object @lock = new();
    static List<Action> currentlyExecutingActions = new(8);
    static List<Action> queuedActions = new(8);

    static UnityDispatcher instance;
    /// <summary>
    /// Being volatile lets Update check for work without taking the lock.
    /// </summary>
    static volatile bool queued;

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Initialize()
	{
		if (instance == null)
		{
			instance = new GameObject(nameof(UnityDispatcher)).AddComponent<UnityDispatcher>();
			DontDestroyOnLoad(instance.gameObject);
		}
	}

	void Update()
	{
		if (queued)
		{
			// Swapping under the lock lets actions run unlocked, so actions queued meanwhile wait
			// for the next frame.
			lock (@lock)
			{
				(currentlyExecutingActions, queuedActions) = (queuedActions, currentlyExecutingActions);
				queued = false;
			}
			try
			{
				foreach (var action in currentlyExecutingActions)
				{
					action();
				}
			}
			finally
			{
				currentlyExecutingActions.Clear();
			}
		}
	}
}
}
