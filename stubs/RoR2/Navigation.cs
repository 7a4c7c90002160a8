// Stand-in for the game's navigation graph (RoR2.Navigation.NodeGraph): nodes with their links
// and a path search between two of them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RoR2.Navigation
{
	public partial class NodeGraph : ScriptableObject
	{
		public struct NodeIndex
		{
			public static readonly NodeIndex invalid = new NodeIndex(-1);
			public int nodeIndex;

			public NodeIndex(int nodeIndex)
			{
				this.nodeIndex = nodeIndex;
			}
		}

		public struct Node
		{
			public Vector3 position;
			public NodeIndex[] links;
		}

		// A path's end, given as a node of the graph.
		public struct PathRequestPosition
		{
			public NodeIndex? nodeIndex;

			public static implicit operator PathRequestPosition(NodeIndex nodeIndex) => new PathRequestPosition { nodeIndex = nodeIndex };
		}

		public partial class PathRequest
		{
			public PathRequestPosition startPos;
			public PathRequestPosition endPos;
		}

		public Node[] nodes = Array.Empty<Node>();

		public bool GetNodePosition(NodeIndex nodeIndex, out Vector3 position)
		{
			bool inGraph = nodeIndex.nodeIndex >= 0 && nodeIndex.nodeIndex < nodes.Length;
			position = inGraph ? nodes[nodeIndex.nodeIndex].position : Vector3.zero;
			return inGraph;
		}

		// Best-first search along the links, the open node nearest the goal first. Gives the nodes
		// from start to end, or null when the search fails (from or to the invalid node).
		public List<NodeIndex> ComputePath(PathRequest pathRequest)
		{
			int start = (pathRequest.startPos.nodeIndex ?? NodeIndex.invalid).nodeIndex;
			int end = (pathRequest.endPos.nodeIndex ?? NodeIndex.invalid).nodeIndex;
			if (start == NodeIndex.invalid.nodeIndex || end == NodeIndex.invalid.nodeIndex)
				return null;
			Vector3 goal = nodes[end].position;
			var cameFrom = new Dictionary<int, int> { [start] = -1 };
			var open = new List<int> { start };
			while (open.Count > 0)
			{
				int current = open.OrderBy(i => Vector3.Distance(nodes[i].position, goal)).First();
				open.Remove(current);
				if (current == end)
				{
					var path = new List<NodeIndex>();
					for (int i = current; i >= 0; i = cameFrom[i])
						path.Insert(0, new NodeIndex(i));
					return path;
				}
				foreach (var link in nodes[current].links)
				{
					if (cameFrom.ContainsKey(link.nodeIndex)) continue;
					cameFrom[link.nodeIndex] = current;
					open.Add(link.nodeIndex);
				}
			}
			return null;
		}
	}
}
