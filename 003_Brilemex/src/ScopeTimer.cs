/*
 * Times a scope: the stopwatch starts at construction, and Dispose, typically ending a using
 * block, logs the elapsed milliseconds, prefixed by any non-empty name.
 */
using System;
using System.Diagnostics;
using UnityEngine;
namespace Brilemex {
    public sealed class ScopeTimer : IDisposable {
        readonly string _name;
        readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        public ScopeTimer(string name = "") { _name = name; }
        public void Dispose() => UnityEngine.Debug.Log(String.IsNullOrEmpty(_name) ? $"{_stopwatch.ElapsedMilliseconds}ms" : $"{_name}: {_stopwatch.ElapsedMilliseconds}ms");
    }
}
