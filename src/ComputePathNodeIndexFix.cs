using HarmonyLib;
using RoR2.Navigation;

namespace BaseGameFixes.Patches
{
	// NodeGraph.ComputePath indexes its nodes array with the request's start and end node indices.
	// A request carrying an index from another graph can be out of range and throw.
	// Treating an out-of-range index as an invalid node makes the search fail gracefully instead.
	[HarmonyPatch(typeof(NodeGraph), nameof(NodeGraph.ComputePath))]
	static class ComputePathNodeIndexFix
	{
		static void Prefix(NodeGraph.PathRequest pathRequest, NodeGraph.Node[] ___nodes)
		{
			if (pathRequest == null || ___nodes == null)
			{
				return;
			}

			int nodeCount = ___nodes.Length;
			// A missing index value is treated like the invalid index.
			bool IsOutOfRange(NodeGraph.NodeIndex? nodeIndex)
			{
				int index = nodeIndex.HasValue ? nodeIndex.Value.nodeIndex : NodeGraph.NodeIndex.invalid.nodeIndex;
				// The invalid index itself is left alone. With 100 nodes, -5 and 100 are out of
				// range and 99 is not.
				return index != NodeGraph.NodeIndex.invalid.nodeIndex && (index < 0 || index >= nodeCount);
			}

			if (IsOutOfRange(pathRequest.startPos.nodeIndex))
			{
				// The request object is changed in place, so the caller's request keeps the
				// invalid position after the call.
				pathRequest.startPos = NodeGraph.NodeIndex.invalid;
			}
			if (IsOutOfRange(pathRequest.endPos.nodeIndex))
			{
				pathRequest.endPos = NodeGraph.NodeIndex.invalid;
			}
		}
	}
}
