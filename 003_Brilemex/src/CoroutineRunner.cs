/*
 * Runs an enumerator synchronously to completion, running any yielded IEnumerator fully before its
 * parent resumes, using an explicit stack instead of recursion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex
{
    
    public static class CoroutineRunner
    {
        [ThreadStatic, CanBeNull] private static Stack<IEnumerator> _stack;
        public static void RunNestedEnumerators(this IEnumerator enumerator)
        {
            _stack ??= new Stack<IEnumerator>();
            // Because the stack is shared per thread, a reentrant call pops only down to its own
            // baseline and leaves its caller's entries in place.
            int baseCount = _stack.Count;
            _stack.Push(enumerator);
            while (_stack.Count > baseCount)
            {
                IEnumerator e = _stack.Pop();
                if (!e.MoveNext()) continue;
                _stack.Push(e); // reschedule this coroutine after the child
                if (e.Current is IEnumerator c) // handle nesting
                    _stack.Push(c); // run the child first
            }
        }
    }
}
