/*
 * A* over a hex map kept as an offset grid, with each step costing 1. The returned node is the
 * start's, and its next chain reaches the goal; null comes back when the goal is outside the
 * world, equals the start, or can't be reached. The start may be occupied, while every cell
 * between must be free.
 */
using System.Collections.Generic;

namespace PathFind
{
	public static class PathFinder
	{
		static readonly Vector2i[] offsets = new Vector2i[] { new Vector2i(0, -1), new Vector2i(0, 1), new Vector2i(-1, -1), new Vector2i(-1, 0), new Vector2i(-1, 1), new Vector2i(1, -1), new Vector2i(1, 0), new Vector2i(1, 1) };

		// Steps between two hexes: each changes the column by one, or the height by one row or half of one.
		static float Distance(Vector2i a, Vector2i b)
		{
			float dx = System.Math.Abs(a.x - b.x);
			float dz = System.Math.Abs(a.y + (a.x % 2 == 0 ? 0.5f : 0f) - b.y - (b.x % 2 == 0 ? 0.5f : 0f));
			// E.g. (0,0) to (1,1): dx 1 and dz 0.5, so 1 step; (0,0) to (0,3): dz 3, so 3 steps.
			return dx + System.Math.Max(0, dz - dx / 2);
		}

		public static SearchNode FindPath(World world, Point3D start, Point3D end)
		{
			Vector2i from = new Vector2i(start.X, start.Y), to = new Vector2i(end.X, end.Y);
			if (!world.Contains(to) || from == to)
			{
				return null;
			}
			// Searched from the end back to the start, so that each node's next leads toward the end.
			Dictionary<Vector2i, SearchNode> nodes = new Dictionary<Vector2i, SearchNode>();
			List<Vector2i> open = new List<Vector2i>();
			nodes[to] = new SearchNode(end, 0, null);
			open.Add(to);
			while (open.Count > 0)
			{
				Vector2i current = open[0];
				// Linear scan for the least cost plus estimate; ties keep the earlier entry.
				foreach (Vector2i cell in open)
				{
					if (nodes[cell].cost + Distance(cell, from) < nodes[current].cost + Distance(current, from))
					{
						current = cell;
					}
				}
				open.Remove(current);
				if (current == from)
				{
					return nodes[current];
				}
				foreach (Vector2i offset in offsets)
				{
					Vector2i cell = current + offset;
					if (!world.Contains(cell) || !current.IsHexNeighbor(cell))
					{
						continue;
					}
					if (cell != from && !world.PositionIsFree(cell))
					{
						continue;
					}
					int cost = nodes[current].cost + 1;
					SearchNode known;
					if (nodes.TryGetValue(cell, out known) && known.cost <= cost)
					{
						continue;
					}
					// Path nodes get Z 0; only the goal's node keeps its own Point3D.
					nodes[cell] = new SearchNode(new Point3D(cell.x, cell.y, 0), cost, nodes[current]);
					if (!open.Contains(cell))
					{
						open.Add(cell);
					}
				}
			}
			return null;
		}
	}
}
