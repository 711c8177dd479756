namespace PathFind
{
	/// <summary>
	/// A step of a found path: its cell and the next step toward the end.
	/// </summary>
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
