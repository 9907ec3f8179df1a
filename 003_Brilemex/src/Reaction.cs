/*
 * Reaction wraps a callback as a node of a ReactiveGraph. The constructor runs the callback
 * between BeginTracking and EndTracking. It records the nodes read during that run as
 * dependencies, along with any node that was being tracked when the reaction was created, and adds
 * itself to each one's dependent list. MarkDirty queues the node in PendingNodes and pushes
 * MarkMaybeDirty down to dependents, while MarkMaybeDirty only flags them. Recompute and Dispose
 * both run the cleanup returned by the callback and unlink from old dependencies. Recompute then
 * re-tracks and queues every dependent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex {
    public sealed class Reaction : ReactiveGraph.INode, IDisposable {
        public string DebugName { get; set; }
        public StackTrace CreationTrace { get; set; }
        public ReactiveGraph.NodeStatus CurrentState { get; set; }
        public bool IsValid { get; private set; }

        /// <summary>
        /// The public names and the INode names cross over. INode.Incoming is Dependencies
        /// (_outgoing, the nodes this reaction read), and INode.Outgoing is Dependents (_incoming,
        /// the nodes that read this one). So effect.Outgoing.Add(this) adds this reaction as that
        /// node's dependent.
        /// </summary>
        public List<ReactiveGraph.INode> Dependents => _incoming;
        public List<ReactiveGraph.INode> Dependencies => _outgoing;
        
        public bool IsDebug { get; set; }

        string ReactiveGraph.INode.Name => DebugName;
        StackTrace ReactiveGraph.INode.StackTrace => CreationTrace;
        List<ReactiveGraph.INode> ReactiveGraph.INode.Incoming => Dependencies;
        List<ReactiveGraph.INode> ReactiveGraph.INode.Outgoing => Dependents;
        ReactiveGraph.NodeStatus ReactiveGraph.INode.Status { get => CurrentState; set => CurrentState = value; }
        bool ReactiveGraph.INode.IsRegistered => IsValid;
        bool ReactiveGraph.INode.Trace { get => IsDebug; set => IsDebug = value; }
        
        /// <summary>
        /// Adapts a plain action to the cleanup-returning form. Returning null means nothing runs
        /// before the next Recompute or on Dispose.
        /// </summary>
        public Reaction(Action action, ReactiveGraph graph = null, string name = null) : this(()=> {
            action();
            return null;
        }, graph, name) {
            
        }
        
        private readonly List<ReactiveGraph.INode> _incoming = new();
        private readonly List<ReactiveGraph.INode> _outgoing = new();
        
        public Reaction(Func<Action> action, ReactiveGraph graph = null, string name = null) {
            CreationTrace = new StackTrace(true);
            // Names the reaction after the first stack frame whose file is not Graph.cs, so the
            // label points at the creating code. First throws InvalidOperationException if every
            // frame comes from Graph.cs.
            var caller = CreationTrace.GetFrames().First(f => Path.GetFileName(f.GetFileName()) != "Graph.cs").GetMethod();
            DebugName = name ?? $"Effect ({caller.DeclaringType.Name}.{caller.Name})";
            _graph = graph ?? ReactiveGraph.Instance;
            _action = action;
            // Captured once, so the node on top of TrackerStack at construction stays the parent
            // for every later Recompute. It is appended as an extra dependency, so invalidating
            // the parent reaches this reaction.
            _parent = _graph.TrackerStack.Count > 0 ? _graph.TrackerStack.Peek() : null;
            
            _graph.BeginTracking(this);
            
            // An exception from the callback is logged, not rethrown, so EndTracking still closes
            // the tracking started above; the reaction then has no cleanup.
            try {
                _dispose = _action();
            }
            catch (Exception e) {
                _dispose = null;
                Debug.LogException(e);
            }
            
            Dependencies.AddRange(_graph.EndTracking());
            
            if(_parent != null)
                Dependencies.Add(_parent);
            
            foreach (var effect in Dependencies) {
                effect.Outgoing.Add(this);
            }
            
            CurrentState = ReactiveGraph.NodeStatus.Clean;
            IsValid = true;
            // A reaction with no edges in either direction is not added to the graph's Nodes.
            if (Dependencies.Count > 0 || Dependents.Count > 0)
                _graph.Nodes.Add(this);
        }

        /// <summary>
        /// Clean becomes Dirty, is queued, and sends MarkMaybeDirty to every dependent. MaybeDirty
        /// becomes Dirty and is queued without propagating again, since its earlier
        /// Clean-to-MaybeDirty step already reached the dependents. Dirty is left alone.
        /// </summary>
        public void MarkDirty() {

            switch (CurrentState) {
                case ReactiveGraph.NodeStatus.Clean:
                    CurrentState = ReactiveGraph.NodeStatus.Dirty;
                    _graph.PendingNodes.Add(this);
                    foreach (var dependent in _incoming)
                        dependent.MarkMaybeDirty();
                    if(IsDebug)
                        Debug.Log($"Marking {DebugName} as clean->dirty");
                    break;
                case ReactiveGraph.NodeStatus.MaybeDirty:
                    CurrentState = ReactiveGraph.NodeStatus.Dirty;
                    _graph.PendingNodes.Add(this);
                    if(IsDebug)
                        Debug.Log($"Marking {DebugName} as maybe dirty->dirty");
                    break;
                case ReactiveGraph.NodeStatus.Dirty:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Only a Clean node changes: it becomes MaybeDirty and passes the call on, without being
        /// queued. The state check stops the walk at nodes already flagged, so a dependent reached
        /// along two paths is handled once.
        /// </summary>
        public void MarkMaybeDirty() {
            switch (CurrentState) {
                case ReactiveGraph.NodeStatus.Clean:
                    CurrentState = ReactiveGraph.NodeStatus.MaybeDirty;
                    foreach (var dependent in _incoming)
                        dependent.MarkMaybeDirty();
                    if(IsDebug)
                        Debug.Log($"Marking {DebugName} as clean->maybe dirty");
                    break;
                case ReactiveGraph.NodeStatus.MaybeDirty:
                    break;
                case ReactiveGraph.NodeStatus.Dirty:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void Recompute() {

            if (IsDebug) {
                Debug.Log($"Recomputing {DebugName} ({CreationTrace})\ndeps\n{string.Join('\n', _outgoing.Select(i => $"{i.Name} {i.Status} ({i.StackTrace})"))}");
            }
            // Runs the previous cleanup before the callback runs again, then drops it so it cannot
            // run twice.
            _dispose?.Invoke();
            _dispose = null;
            
            // Old dependency edges are removed in both directions before re-tracking, because the
            // new run may read different nodes. _incoming is kept, so dependents stay attached.
            foreach (var previousEffect in _outgoing) {
                previousEffect.Outgoing.Remove(this);
            }
            
            _outgoing.Clear();
            
            IsValid = false;
            
            _graph.Nodes.Remove(this);
            _graph.BeginTracking(this);
            
            try {
                _dispose = _action();
            }
            catch (Exception e) {
                _dispose = null;
                Debug.LogException(e);
            }
            
            Dependencies.AddRange(_graph.EndTracking());
            
            if(_parent != null)
                Dependencies.Add(_parent);
            
            foreach (var pendingEffect in Dependencies) {
                pendingEffect.Outgoing.Add(this);
            }
            
            CurrentState = ReactiveGraph.NodeStatus.Clean;
            IsValid = true;

            // Each dependent is set to Dirty and added to PendingNodes so it is recomputed after
            // this node.
            foreach (var effect in _incoming) {
                effect.Status = ReactiveGraph.NodeStatus.Dirty;
                
                bool allDependenciesSucceed = true;
                foreach (var dependency in effect.Incoming) {
                    if (dependency.Status != ReactiveGraph.NodeStatus.Clean) {
                        allDependenciesSucceed = false;
                        break;
                    }
                }
                
                if(allDependenciesSucceed)
                    _graph.PendingNodes.Add(effect);

                _graph.PendingNodes.Add(effect);
            }
            
            if (Dependencies.Count > 0 || Dependents.Count > 0)
                _graph.Nodes.Add(this);
        }
        
        private readonly ReactiveGraph _graph;
        private readonly Func<Action> _action;
        private readonly ReactiveGraph.INode _parent;
        private Action _dispose;

        /// <summary>
        /// Runs the last cleanup and detaches from every dependency so their invalidations no
        /// longer reach this reaction, then removes it from the graph's Nodes.
        /// </summary>
        public void Dispose() {
            _dispose?.Invoke();
            _dispose = null;
            
            foreach (var previousEffect in _outgoing) {
                previousEffect.Outgoing.Remove(this);
            }
            
            _outgoing.Clear();
            
            IsValid = false;
            _graph.Nodes.Remove(this);

        }
    }
}
