/*
 * Tracks which reactive nodes read which, and recomputes stale nodes in dependency order. While a
 * node computes, BeginTracking pairs it with a dependency set. Each RecordDependency call adds a
 * node to the innermost set unless it runs inside RunUntracked, and EndTracking returns that set.
 * Nodes carry a Clean, MaybeDirty or Dirty status, and stale ones are listed in PendingNodes.
 * FlushRecompute drains that list, recomputing a node only once none of its registered incoming
 * nodes resolve as unclean.
 */
namespace Brilemex;

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

public sealed class ReactiveGraph {
	public static ReactiveGraph Instance { get => instance; set => instance = value; }
	static ReactiveGraph instance = new ReactiveGraph();

	public interface INode {
		string Name { get; }
		StackTrace StackTrace { get; }
		List<INode> Incoming { get; }
		List<INode> Outgoing { get; }
		NodeStatus Status { get; set; }
		bool IsRegistered { get; }
		bool Trace { get; set; }
		void Recompute();
		void MarkMaybeDirty();
		void MarkDirty();
		/// <summary>
		/// A MaybeDirty node whose incoming nodes are all Clean becomes Clean. The check then
		/// spreads to its outgoing nodes and stops at Clean ones. Dirty nodes keep their status.
		/// </summary>
		void CheckIfActuallyClean() {
			if (Status != NodeStatus.Clean) {
				bool isClean = true;
				foreach (var node in Incoming) {
					if (node.Status != NodeStatus.Clean) {
						isClean = false;
						break;
					}
				}
				if (Status == NodeStatus.MaybeDirty && isClean) {
					Status = NodeStatus.Clean;
				}
				foreach (var node in Outgoing) {
					node.CheckIfActuallyClean();
				}
			}
		}
	}

	public enum NodeStatus {
		Clean,
		MaybeDirty,
		Dirty,
	}

	private readonly ObjectPool<HashSet<INode>> dependencySets = new(1024, () => new());
	private readonly Stack<INode> trackerStack = new();
	private readonly List<INode> pendingNodes = new();
	private readonly List<INode> nodes = new();
	private bool isUntracked;
	public bool IsRecomputing = false;
	public bool IsTracking => dependencySets.Count > 0;
	public Stack<INode> TrackerStack => trackerStack;
	public List<INode> PendingNodes => pendingNodes;
	public List<INode> Nodes => nodes;

	/// <summary>
	/// Calls must nest. Each EndTracking pops both the innermost node and its set.
	/// </summary>
	public void BeginTracking(INode node) {
		dependencySets.Push(new Action<HashSet<INode>>(set => set.Clear()));
		TrackerStack.Push(node);
	}
	public void RecordDependency(INode node) {
		if (dependencySets.Count > 0 && !isUntracked) {
			dependencySets.Peek().Add(node);
		}
	}
	public T RunUntracked<T>(Func<T> block) {
		// The previous flag is restored afterwards, even if the block throws.
		var wasUntracked = isUntracked;
		isUntracked = true;
		try {
			return block();
		} finally {
			isUntracked = wasUntracked;
		}
	}
	public IReadOnlyCollection<INode> EndTracking() {
		TrackerStack.Pop();
		return dependencySets.Pop();
	}
	/// <summary>
	/// Dirty anywhere upstream wins at once. Otherwise any MaybeDirty ancestor makes the result
	/// MaybeDirty, so a Clean node fed by a MaybeDirty one resolves to MaybeDirty.
	/// </summary>
	private NodeStatus ResolveStatus(INode node) { // Recursively check if any incoming nodes are dirty

		var status = node.Status;
		if (status == NodeStatus.Dirty) return NodeStatus.Dirty;

		foreach (var incoming in node.Incoming) {
			var incomingStatus = ResolveStatus(incoming);
			if (incomingStatus == NodeStatus.Dirty) {
				return NodeStatus.Dirty;
			}
			if (incomingStatus == NodeStatus.MaybeDirty) {
				status = NodeStatus.MaybeDirty;
			}
		}
		return status;
	}
	// Recomputes dirty nodes in dependency order, processing each node once all its incoming nodes are fully recomputed
	public void FlushRecompute() { // Recompute
		IsRecomputing = true;
		// The 10000 cap ends the loop even if nodes keep requeueing each other.
		for (int _ = 0; PendingNodes.Count > 0 && _ < 10000; _++) {
			var stack = PendingNodes;
			var node = stack[stack.Count - 1];
			PendingNodes.RemoveAt(PendingNodes.Count - 1);
			if (node.IsRegistered) {
				if (node.Status != NodeStatus.Dirty && node.Trace) {
					UnityEngine.Debug.LogWarning($"{node.Status}");
				}
				if (node.Status != NodeStatus.Clean) {
					var found = false;
					foreach (var incoming in node.Incoming) {
						if (incoming.IsRegistered) {
							// Unclean inputs move to the end of the list so they pop next. This
							// node goes to the front, so it is retried after them.
							if (ResolveStatus(incoming) != NodeStatus.Clean) {
								PendingNodes.Remove(incoming);
								PendingNodes.Add(incoming);
								found = true;
							}
						}
					}
					if (found) PendingNodes.Insert(0, node);
					else node.Recompute();
				}
			}
		}
		IsRecomputing = false;
		// Any node still not Clean after the flush is logged as an error.
		foreach (var l in Nodes) {
			if (l.Status != NodeStatus.Clean) UnityEngine.Debug.LogError($"{l.Name} {l.Status} after recompute");
			var status = l.Status;
		}
	}
}
