/*
 * Implements the nodes of a reactive dependency graph: mutable source cells and derived cells
 * whose value comes from a getter. Reading a node through Get records it as a dependency of
 * whatever node the graph is currently tracking. DerivedCell runs its getter between BeginTracking
 * and EndTracking to learn its Incoming nodes, and adds itself to each one's Outgoing list.
 * Writing a StateCell marks it Dirty and queues it in the graph's PendingNodes. When Recompute is
 * called, dirtiness is pushed to dependents, which requeue their own dependents only if their
 * value changed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex
{
    /// <summary>
    /// The implicit conversion goes through Get, so using a node where a T is expected still
    /// records the read as a dependency.
    /// </summary>
    public abstract class ReactiveNode<T> : ReactiveGraph.INode
    {
        protected ReactiveNode(string name)
        {
            StackTrace = new StackTrace(true);
            // When no name is given, the label comes from the first stack frame outside Graph.cs;
            // a cell built in Player.Start would be named "Ref (Player.Start)".
            Name = name ?? $"Ref ({StackTrace.GetFrames().First(f => Path.GetFileName(f.GetFileName()) != "Graph.cs").GetMethod().DeclaringType.Name}.{StackTrace.GetFrames().First(f => Path.GetFileName(f.GetFileName()) != "Graph.cs").GetMethod().Name})";
        }

        public abstract List<ReactiveGraph.INode> Incoming { get; }
        public abstract List<ReactiveGraph.INode> Outgoing { get; }
        public abstract bool IsRegistered { get; protected set; }

        public string Name { get; }
        public StackTrace StackTrace { get; }
        public ReactiveGraph.NodeStatus Status { get; set; }
        public bool Trace { get; set; }
        public abstract void MarkMaybeDirty();
        public abstract void MarkDirty();
        public abstract void Recompute();
        /// <summary>
        /// Subclasses hide this with their own Value to add tracing or a setter; code holding the
        /// base type still reaches Get.
        /// </summary>
        public T Value => Get();
        protected abstract T Get();

        public static implicit operator T(ReactiveNode<T> o) => o.Get();
    }

    /// <summary>
    /// A source node with no inputs, whose value changes only through its Value setter.
    /// </summary>
    public sealed class StateCell<T> : ReactiveNode<T>
    {
        private readonly ReactiveGraph graph;
        private T value;

        public StateCell(T initialValue = default, ReactiveGraph graph = null, string name = null) : base(name)
        {
            // Falls back to the shared graph instance when none is passed.
            this.graph = graph ?? ReactiveGraph.Instance;
            value = initialValue;
        }

        public override bool IsRegistered
        {
            get => true;
            // A source cell is always registered, so assigning the flag is not supported.
            protected set => throw new NotSupportedException();
        }

        public override void MarkDirty()
        {
            // Only the first call after a recompute queues the cell; repeated sets before
            // processing queue it once.
            if (!(Status == ReactiveGraph.NodeStatus.Dirty))
            {
                if (Trace) Debug.Log($"Marking {Name} as dirty and adding to pending nodes.");
                Status = ReactiveGraph.NodeStatus.Dirty;
                graph.PendingNodes.Add(this);
            }
        }

        /// <summary>
        /// A node without inputs can never be uncertain about its state, so the maybe-dirty path
        /// does not apply.
        /// </summary>
        public override void MarkMaybeDirty() => throw new NotSupportedException();

        /// <summary>
        /// The first pass dirties every dependent before this cell turns Clean. The second pass
        /// queues a dependent only if all its inputs are Clean. Example: a dependent that reads
        /// this cell and a still-dirty cell B is not queued here.
        /// </summary>
        public override void Recompute()
        {
            if (Trace) Debug.Log($"Recomputing {Name} ({StackTrace})\ndeps\n{string.Join('\n', Incoming.Select(i => $"{i.Name} ({i.StackTrace})"))}");
            foreach (var c in Outgoing)
            {
                if (c.Trace) Debug.Log($"{Name} is marking {c.Name} dirty");
                c.MarkDirty();
            }

            Status = ReactiveGraph.NodeStatus.Clean;

            foreach (var refr in Outgoing)
            {
                refr.MarkDirty();
                bool addToPendingNodes = true;
                foreach (var changed in refr.Incoming)
                {
                    if (changed.Status != ReactiveGraph.NodeStatus.Clean)
                    {
                        addToPendingNodes = false; // at least one of the things that changed is already dirty, will be recomputed by something else
                        break;
                    }
                }

                if (addToPendingNodes) graph.PendingNodes.Add(refr);
            }
        }

        /// <summary>
        /// Capacity zero because a state cell never reads other nodes.
        /// </summary>
        public override List<ReactiveGraph.INode> Incoming { get; } = new List<ReactiveGraph.INode>(0);
        public override List<ReactiveGraph.INode> Outgoing { get; } = new List<ReactiveGraph.INode>();

        public new T Value
        {
            get
            {
                if (Trace && graph.IsTracking) Debug.Log(Name + ".Get()");
                return Get();
            }
            set
            {
                if (Trace) Debug.Log(Name + ".Set()");
                // The default equality comparer filters out no-op writes, so assigning the current
                // value neither dirties nor queues anything.
                if (!EqualityComparer<T>.Default.Equals(value, this.value))
                {
                    if (graph.TrackerStack.Count > 0)
                    {
                        // Runs only while some node is being tracked, visiting every transitive
                        // dependent against the node on top of the tracker stack.
                        foreach (var o in Outgoing) Check(o, graph.TrackerStack.Peek());
                    }

                    this.value = value;
                    MarkDirty();
                }

                return;

                static void Check(ReactiveGraph.INode node, ReactiveGraph.INode parent)
                {
                    foreach (var c in node.Outgoing) Check(c, parent);
                }
            }
        }

        protected override T Get()
        {
            // Registers the read with the current tracker before returning the stored value.
            graph.RecordDependency(this);
            return value;
        }

        public static implicit operator T(StateCell<T> r) => r.Value;

        /// <summary>
        /// Lets a tracked getter depend on this cell without reading its value.
        /// </summary>
        public void RecordAccess()
        {
            graph.RecordDependency(this);
        }
    }

    /// <summary>
    /// A computed node whose getter is rerun on Recompute; an optional setter forwards writes
    /// elsewhere.
    /// </summary>
    public sealed class DerivedCell<T> : ReactiveNode<T>, IDisposable
    {
        private readonly ReactiveGraph graph;
        private readonly ReactiveGraph.INode parent;
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private T value;
        private bool isRecomputing;

        public DerivedCell(Func<T> getter, Action<T> setter = null, ReactiveGraph graph = null, string name = null) : base(name)
        {
            this.graph = graph ?? ReactiveGraph.Instance;
            this.getter = getter;
            this.setter = setter;
            // The node being tracked when this cell is created becomes a permanent extra input, so
            // this cell is dirtied whenever that enclosing node changes.
            parent = this.graph.TrackerStack.Count > 0 ? this.graph.TrackerStack.Peek() : null;
            this.graph.BeginTracking(this);
            // The finally block ensures the tracker is popped even when the getter throws; the
            // exception then leaves the constructor.
            try { value = this.getter(); }
            finally { Incoming.AddRange(this.graph.EndTracking()); }
            if (parent != null) Incoming.Add(parent);
            foreach (var c in Incoming) c.Outgoing.Add(this);
            Status = ReactiveGraph.NodeStatus.Clean;
            IsRegistered = true;
            // Only cells with at least one edge are kept in graph.Nodes; a getter that reads
            // nothing and has no parent is never stored.
            if (Incoming.Count > 0 || Outgoing.Count > 0) this.graph.Nodes.Add(this);
        }

        public override void MarkDirty()
        {
            // Clean to Dirty flags dependents MaybeDirty and queues this cell. MaybeDirty to Dirty
            // only queues, because its dependents were already flagged. Any other status throws.
            switch (Status)
            {
                case ReactiveGraph.NodeStatus.Clean:
                    Status = ReactiveGraph.NodeStatus.Dirty;
                    foreach (var c in Outgoing) c.MarkMaybeDirty();
                    graph.PendingNodes.Add(this);
                    if (Trace) Debug.Log($"Marking {Name} as clean->dirty");

                    break;
                case ReactiveGraph.NodeStatus.MaybeDirty:
                    Status = ReactiveGraph.NodeStatus.Dirty;
                    graph.PendingNodes.Add(this);
                    if (Trace) Debug.Log($"Marking {Name} as maybe dirty->dirty");
                    break;
                case ReactiveGraph.NodeStatus.Dirty:
                    // nothing
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void MarkMaybeDirty()
        {
            // Spreads only from Clean, so each node forwards MaybeDirty once per wave; maybe-dirty
            // nodes are not queued themselves.
            switch (Status)
            {
                case ReactiveGraph.NodeStatus.Clean:
                    Status = ReactiveGraph.NodeStatus.MaybeDirty;
                    foreach (var c in Outgoing) c.MarkMaybeDirty();
                    break;
                case ReactiveGraph.NodeStatus.MaybeDirty:
                case ReactiveGraph.NodeStatus.Dirty:
                    // nothing
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override T Get()
        {
            graph.RecordDependency(this);
            // Each read reruns the getter instead of returning the cached field, which serves only
            // for change detection in Recompute.
            return getter();
        }

        public new T Value
        {
            get => Get();
            // Without a setter, assignment throws NotSupportedException.
            set => (setter ?? throw new NotSupportedException())(value);
        }

        /// <summary>
        /// Unlinks from every input and rebuilds the input list from scratch by rerunning the
        /// getter under tracking. Example: with a getter of flag ? a : b, flipping flag to false
        /// drops a and links b.
        /// </summary>
        public override void Recompute()
        {
            var old = value;
            isRecomputing = true;
            
            if (Trace) Debug.Log($"Recomputing {Name} ({StackTrace})\ndeps\n{string.Join('\n', Incoming.Select(i => $"{i.Name} ({i.StackTrace})"))}");
            foreach (var c in Incoming) c.Outgoing.Remove(this);
            Incoming.Clear();
            IsRegistered = false;
            graph.Nodes.Remove(this);
            
            graph.BeginTracking(this);
            // A throwing getter is logged and leaves value at its old contents, so the equality
            // check below takes the unchanged branch.
            try { value = getter(); }
            catch (Exception e) { Debug.LogException(e); }
            Incoming.AddRange(graph.EndTracking());
            if (parent != null) Incoming.Add(parent);
            foreach (var c in Incoming) c.Outgoing.Add(this);
            Status = ReactiveGraph.NodeStatus.Clean;
            IsRegistered = true;
            // A changed value queues dependents by the same all-inputs-clean rule as StateCell; an
            // unchanged one calls CheckIfActuallyClean on them instead of dirtying them.
            if (!EqualityComparer<T>.Default.Equals(old, value))
            {
                // we need to let the outgoing nodes check if any of their inputs are dirty
                foreach (var refr in Outgoing)
                {
                    refr.MarkDirty();
                    bool addToPendingNodes = true;
                    foreach (var changed in refr.Incoming)
                    {
                        if (changed.Status != ReactiveGraph.NodeStatus.Clean)
                        {
                            addToPendingNodes = false; // at least one of the things that changed is already dirty, will be recomputed by something else
                            break;
                        }
                    }

                    if (addToPendingNodes) graph.PendingNodes.Add(refr);
                }
            }
            else
            {
                foreach (var c in Outgoing)
                {
                    c.CheckIfActuallyClean();
                }
            }
    
            // keep in the graph's nodes while connected to anything
            if (Incoming.Count > 0 || Outgoing.Count > 0) graph.Nodes.Add(this);
            isRecomputing = false;
        }
        
        /// <summary>
        /// Detaches from every input and leaves graph.Nodes, so input changes no longer reach this
        /// cell.
        /// </summary>
        public void Dispose()
        {
            foreach (var c in Incoming) c.Outgoing.Remove(this);
            Incoming.Clear();
            IsRegistered = false;
            graph.Nodes.Remove(this);
        }

        public override List<ReactiveGraph.INode> Outgoing { get; } = new List<ReactiveGraph.INode>();
        public override List<ReactiveGraph.INode> Incoming { get; } = new List<ReactiveGraph.INode>();

        public override bool IsRegistered { get; protected set; }

        public static implicit operator T(DerivedCell<T> r) => r.Value;
    }
}
