/*
 * A path step: its position, its step count from the goal, and the next step toward the goal.
 */
namespace PathFind
{
	public class SearchNode
	{
		public Point3D position;
		public SearchNode next;
		public int cost;

		public SearchNode(Point3D position, int cost, SearchNode next)
		{
			this.position = position;
			this.cost = cost;
			this.next = next;
		}
	}
}
